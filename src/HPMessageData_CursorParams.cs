/*
 * Defines two serializable types that each save or load themselves in a binary stream and in XML.
 * Each binary Serialize call writes or reads, depending on save, a 32-bit header packing an 8-bit
 * version over a 24-bit byte size, then the class hash, then its own fields, then the base class
 * data. On save it seeks back to patch the real size into the header. On load a wrong version or
 * hash stops further reads, and the size check then skips the stream past the stored block.
 * HPMessageData_CursorParams carries no fields of its own, while HPCursorParams holds cursor flags
 * and a clip rectangle that SerializeMember and the XML methods reach by member name.
 */
using System;
using IXVEVO = DRARORO;
using System.ComponentModel;

namespace DRARORO
{
    /// <summary>
    /// Has no data of its own, so its binary block is only the header, the class hash and the base
    /// class data, and its XML element only wraps the base element.
    /// </summary>
    public class HPMessageData_CursorParams : HPSerializable
    {
        #region IClass implementation

        /// <summary>The value used to uniquely identify this type of class.</summary>
        [System.ComponentModel.Browsable(false)]
        override public int ClassHashCode { get { return StaticClassHashCode; } }
        /// <summary>An 8-bit version number for this type of class. Increment when the format of the data is altered.</summary>
        [System.ComponentModel.Browsable(false)]
        override public UInt32 ClassVersion { get { return StaticClassVersion; } }
        /// <summary>The default file extension for instances of this class, if saving individually.</summary>
        [System.ComponentModel.Browsable(false)]
        override public string FileExtension { get { return StaticFileExtension; } }
        /// <summary>The visible name for this type of class, to avoid displaying the raw type.</summary>
        [System.ComponentModel.Browsable(false)]
        override public string DisplayName { get { return StaticDisplayName; } }

        /// <summary>The value used to uniquely identify this type of class.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static int StaticClassHashCode { get { return 1208354670; } }
        /// <summary>An 8-bit version number for this type of class. Increment when the format of the data is altered.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static UInt32 StaticClassVersion { get { return 0; } }
        /// <summary>The default file extension for instances of this class, if saving individually.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static string StaticFileExtension { get { return ""; } }
        /// <summary>The visible name for this type of class, to avoid displaying the raw type.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static string StaticDisplayName { get { return ""; } }
        #endregion

        #region Serialize implementation
        //////////////////////////////////////////////////////////////////////////
        // SERIALIZATION /////////////////////////////////////////////////////////

        protected override bool Serialize(IXVEVO.HPSerializationContext context, IXVEVO.HPStream stream, bool save)
        {
            // Each step below runs only while success is still true, so the first failure skips
            // all later reads and writes.
            bool success = true;
            // Checking we can re-load
            long currOffset = stream.GetOffset();
            // Seeded with this class's hash so that a save writes it; on load the same call
            // overwrites it with the stored value for the check below.
            int invalidClassHashCode = StaticClassHashCode;
            // On save this is a placeholder with the version in the top 8 bits and a size of zero,
            // reserving header space that is patched once the size is known.
            UInt32 mClassHashCodeClassSize = StaticClassVersion << 24;
            if (success)
            {
                success = Serialize(context, stream, save, ref mClassHashCodeClassSize);
            }
            // On load these split the header just read: for a stored header of 40 the version is
            // 40 >> 24 = 0 and the size is 40 & 0xffffff = 40. On save they are not used.
            UInt32 loadedClassVersion = (mClassHashCodeClassSize >> 24);
            UInt32 loadedClassSize = (mClassHashCodeClassSize & 0x00ffffff);
            if (success)
            {
                success = Serialize(context, stream, save, ref invalidClassHashCode);
            }
            if (save == false)
            {
                // Rejects a block written by another class or with another version, leaving the
                // base data unread.
                if ((loadedClassVersion != HPMessageData_CursorParams.StaticClassVersion) ||
                    (invalidClassHashCode != HPMessageData_CursorParams.StaticClassHashCode))
                {
                    success = false;
                }

            }
            if (success)
            {
                success = base.Serialize(context, stream, save);
            }

            long endOffset = stream.GetOffset();
            // Counts the header and hash as well, since currOffset was taken before either of
            // them, which keeps it equal to the stored size on a matching load.
            long size = endOffset - currOffset;
            if (save)
            {
                // Go back and write the size with the correct size that we just calculated
                mClassHashCodeClassSize = ((UInt32)ClassVersion << 24) | (UInt32)size;
                // The size field has 24 bits, so it holds at most 16,777,215; with version 0 and
                // 40 bytes the packed value is 40. The header is rewritten in place at the block
                // start, then the stream returns to the end so the next object follows.
                stream.SeekAbsolute(currOffset);
                Serialize(context, stream, save, ref mClassHashCodeClassSize);
                stream.SeekAbsolute(endOffset);
            }

            if (save == false)
            {
                // This also covers an early failure: if the hash or version was wrong, only the
                // header and hash were read, so size is smaller than the stored size and the seek
                // jumps past the whole stored block.
                if (loadedClassSize != size)
                {
                    stream.SeekAbsolute(currOffset + loadedClassSize);
                    success = false;
                }
            }

            return success;
        }

        public override bool SerializeMember(IXVEVO.HPSerializationContext context, string memberName, IXVEVO.HPStream stream, bool save)
        {
            // There are no members of its own to match, so every name goes to the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(IXVEVO.HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                // The base element written by SerializeToXml holds the base class members as
                // children; each child goes to the base parser, and one failure makes the result
                // false while the rest are still tried.
                case "base":
                    {
                        bool success = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(IXVEVO.HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only for an instance referenced more than once.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            // Base class data is nested under a child named base, which SerializeMemberFromXml
            // unwraps on load.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();

            return success;
        }

        #endregion
    }
    /// <summary>
    /// Holds cursor settings: show, capture and clip flags plus a custom clip rectangle. The binary
    /// field order is fixed by Serialize and differs from the PropertySortOrder used for display,
    /// so reordering the calls in Serialize stops saved data from loading into the right fields.
    /// </summary>
    public class HPCursorParams : HPSerializable
    {
        #region Variables

        bool _mCaptureMouse;
        bool _mClipToWindowBounds;
        bool _mClipToCustomBounds;
        DRARORO.HPRectInt<int> _mCustomClipRect;
        bool _mShow;
        #endregion
        #region Properties

        [DisplayName("Capture Mouse"),
         Description("Should we capture the mouse."),
         PropertySortOrder(1)]
        public bool mCaptureMouse { get { return _mCaptureMouse; } set { _mCaptureMouse = value; } }
        [DisplayName("Clip To Window Bounds"),
         Description("Clip to window bounds."),
         PropertySortOrder(2)]
        public bool mClipToWindowBounds { get { return _mClipToWindowBounds; } set { _mClipToWindowBounds = value; } }
        [DisplayName("Clip To Custom Bounds"),
         Description("Clip to custom bounds."),
         PropertySortOrder(3)]
        public bool mClipToCustomBounds { get { return _mClipToCustomBounds; } set { _mClipToCustomBounds = value; } }
        /// <summary>
        /// The getter creates an empty rect when the field is null, so readers of this property
        /// never get null, although the setter can still store null.
        /// </summary>
        [DisplayName("Custom Clip Bounds"),
         Description("Custom clip bounds."),
         PropertySortOrder(4)]
        public DRARORO.HPRectInt<int> mCustomClipRect { get { if (_mCustomClipRect == null) _mCustomClipRect = new HPRectInt<int>(); return _mCustomClipRect; } set { _mCustomClipRect = value; } }
        [DisplayName("Show Cursor"),
         Description("Show the cursor."),
         PropertySortOrder(0)]
        public bool mShow { get { return _mShow; } set { _mShow = value; } }

        #endregion
        #region IClass implementation

        /// <summary>The value used to uniquely identify this type of class.</summary>
        [System.ComponentModel.Browsable(false)]
        override public int ClassHashCode { get { return StaticClassHashCode; } }
        /// <summary>An 8-bit version number for this type of class. Increment when the format of the data is altered.</summary>
        [System.ComponentModel.Browsable(false)]
        override public UInt32 ClassVersion { get { return StaticClassVersion; } }
        /// <summary>The default file extension for instances of this class, if saving individually.</summary>
        [System.ComponentModel.Browsable(false)]
        override public string FileExtension { get { return StaticFileExtension; } }
        /// <summary>The visible name for this type of class, to avoid displaying the raw type.</summary>
        [System.ComponentModel.Browsable(false)]
        override public string DisplayName { get { return StaticDisplayName; } }

        /// <summary>The value used to uniquely identify this type of class.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static int StaticClassHashCode { get { return -634486752; } }
        /// <summary>An 8-bit version number for this type of class. Increment when the format of the data is altered.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static UInt32 StaticClassVersion { get { return 0; } }
        /// <summary>The default file extension for instances of this class, if saving individually.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static string StaticFileExtension { get { return ""; } }
        /// <summary>The visible name for this type of class, to avoid displaying the raw type.</summary>
        [System.ComponentModel.Browsable(false)]
        public new static string StaticDisplayName { get { return ""; } }
        #endregion

        #region Serialize implementation
        //////////////////////////////////////////////////////////////////////////
        // SERIALIZATION /////////////////////////////////////////////////////////

        protected override bool Serialize(IXVEVO.HPSerializationContext context, IXVEVO.HPStream stream, bool save)
        {
            bool success = true;
            // Checking we can re-load
            long currOffset = stream.GetOffset();
            int invalidClassHashCode = StaticClassHashCode;
            UInt32 mClassHashCodeClassSize = StaticClassVersion << 24;
            if (success)
            {
                success = Serialize(context, stream, save, ref mClassHashCodeClassSize);
            }
            UInt32 loadedClassVersion = (mClassHashCodeClassSize >> 24);
            UInt32 loadedClassSize = (mClassHashCodeClassSize & 0x00ffffff);
            if (success)
            {
                success = Serialize(context, stream, save, ref invalidClassHashCode);
            }
            if (save == false)
            {
                if ((loadedClassVersion != HPCursorParams.StaticClassVersion) ||
                    (invalidClassHashCode != HPCursorParams.StaticClassHashCode))
                {
                    success = false;
                }

            }
            // Makes sure a rect exists before the fields are processed, so a save never passes
            // null and a load has an object to read into.
            if (_mCustomClipRect == null)
                _mCustomClipRect = new DRARORO.HPRectInt<int>();            
            if (success)
            {
                // Stream order is mCaptureMouse, mClipToCustomBounds, mClipToWindowBounds,
                // mCustomClipRect, mShow, then base data; save and load must use the identical
                // order for each value to land in the right field.
                success = Serialize(context, stream, save, ref _mCaptureMouse);
            }
            if (success)
            {
                success = Serialize(context, stream, save, ref _mClipToCustomBounds);
            }
            if (success)
            {
                success = Serialize(context, stream, save, ref _mClipToWindowBounds);
            }
            if (success)
            {
                success = Serialize(context, stream, save, ref _mCustomClipRect);
            }
            if (success)
            {
                success = Serialize(context, stream, save, ref _mShow);
            }
            if (success)
            {
                // Base data comes after this class's fields, the reverse of the XML layout, where
                // base is written first.
                success = base.Serialize(context, stream, save);
            }

            long endOffset = stream.GetOffset();
            long size = endOffset - currOffset;
            if (save)
            {
                // Go back and write the size with the correct size that we just calculated
                mClassHashCodeClassSize = ((UInt32)ClassVersion << 24) | (UInt32)size;
                stream.SeekAbsolute(currOffset);
                Serialize(context, stream, save, ref mClassHashCodeClassSize);
                stream.SeekAbsolute(endOffset);
            }

            if (save == false)
            {
                if (loadedClassSize != size)
                {
                    stream.SeekAbsolute(currOffset + loadedClassSize);
                    success = false;
                }
            }

            return success;
        }

        public override bool SerializeMember(IXVEVO.HPSerializationContext context, string memberName, IXVEVO.HPStream stream, bool save)
        {
            // Maps one member name to the same read or write call Serialize uses for that field,
            // so a single field can be handled without the rest of the block; names are matched
            // exactly and case-sensitively.
            if (memberName == "mCaptureMouse")
            {
                return Serialize(context, stream, save, ref _mCaptureMouse);
            }
            if (memberName == "mClipToCustomBounds")
            {
                return Serialize(context, stream, save, ref _mClipToCustomBounds);
            }
            if (memberName == "mClipToWindowBounds")
            {
                return Serialize(context, stream, save, ref _mClipToWindowBounds);
            }
            if (memberName == "mCustomClipRect")
            {
                return Serialize(context, stream, save, ref _mCustomClipRect);
            }
            // A dotted name reaches inside the rect: for "mCustomClipRect.abc" the rect receives
            // "abc". Going through the property creates the rect first if the field is null.
            if (memberName.StartsWith("mCustomClipRect."))
            {
                return mCustomClipRect.SerializeMember(context, memberName.Substring(16), stream, save); // 16=="mCustomClipRect.".Length
            }
            if (memberName == "mShow")
            {
                return Serialize(context, stream, save, ref _mShow);
            }
            // Any name not listed, including an unknown one, is left to the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(IXVEVO.HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
                // Boolean.Parse accepts the True or False text that bool.ToString writes, ignoring
                // case and surrounding white space, and throws FormatException on anything else
                // instead of returning false.
                case "mCaptureMouse":
                    {
                        mCaptureMouse = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mClipToCustomBounds":
                    {
                        mClipToCustomBounds = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mClipToWindowBounds":
                    {
                        mClipToWindowBounds = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mCustomClipRect":
                    {
                        // The rect is rebuilt by the shared object reader with the type name
                        // HPRectInt<int> and assigned through the setter, replacing any existing
                        // rect.
                        mCustomClipRect = (DRARORO.HPRectInt<int>)SerializeObjectFromXml(context, node, "HPRectInt<int>");
                        return true;
                    }
                case "mShow":
                    {
                        mShow = Boolean.Parse(node.InnerXml);
                        return true;
                    }
            }
            // Node names not handled above fall through to the base class parser.
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(IXVEVO.HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            // Element order on save is base, mCaptureMouse, mClipToCustomBounds,
            // mClipToWindowBounds, mCustomClipRect, mShow; the reader matches by name, so order
            // does not affect loading. A failed base write clears success, but the remaining
            // elements are still written.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mCaptureMouse", mCaptureMouse.ToString());
            context.XmlWriter.WriteElementString("mClipToCustomBounds", mClipToCustomBounds.ToString());
            context.XmlWriter.WriteElementString("mClipToWindowBounds", mClipToWindowBounds.ToString());
            // This reads through the property, whose getter creates a rect when the field is null,
            // so the element is written in every case.
            if (mCustomClipRect != null)
            {
                SerializeObjectToXml(context, mCustomClipRect, "mCustomClipRect");
            }
            context.XmlWriter.WriteElementString("mShow", mShow.ToString());
            context.XmlWriter.WriteEndElement();

            return success;
        }

        #endregion
    }
}
