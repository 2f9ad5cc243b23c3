using System;
using IXVEVO = DRARORO;

namespace DRARORO
{
    public class HPMessageData_MobDamaged : HPSerializable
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
        public new static int StaticClassHashCode { get { return -1273178409; } }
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
                if ((loadedClassVersion != HPMessageData_MobDamaged.StaticClassVersion) ||
                    (invalidClassHashCode != HPMessageData_MobDamaged.StaticClassHashCode))
                {
                    success = false;
                }

            }
            if (success)
            {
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
            }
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
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();

            return success;
        }

        #endregion
    }
}
