/*
 * Maps a font key to a system font name with bold and italic flags, and moves these four values
 * between the object, a binary stream and XML. Serialize brackets them with a type hash and a
 * header word whose top byte is the version and whose low 24 bits are the record length. On save,
 * the length is patched in after the fields and base data are written. On load, version, hash and
 * length must all match. SerializeMember addresses each field by name, and the XML pair writes the
 * base element first and then one element per field.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public class HPUIFontMapping : HPSerializable
	{
		///////////////////////////////////////////////////////////////////////////
       	// Member variables
        private string _mFontKey;
        private string _mFontName;
        private bool _mIsBold;
        private bool _mIsItalic;
						
		///////////////////////////////////////////////////////////////////////////
       	// Auto-generated properties
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1965785719; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
        }
                    
        [Browsable(false)]
        public override string FileExtension
        {
            get { return ""; }
        }
                    
        [Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }

        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return -1965785719; }
        }

        [Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 0; }
        }
                    
        [Browsable(false)]
        public static string StaticFileExtension
        {
            get { return ""; }
        }
                    
        [Browsable(false)]
        public static string StaticDisplayName
        {
            get { return ""; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom-generated properties
        [Description("The exported name of the font symbol as it appears in gfxfontlib.fla.")]
        [DisplayName("Font Key")]
        [PropertySortOrder(0)]
        public string mFontKey
        {
            get { return _mFontKey; }
            set { _mFontKey = value; }
        }
        [Description("The actual name of the font as reported by the system.  Eg. Times New Roman")]
        [DisplayName("Font Name")]
        [PropertySortOrder(1)]
        public string mFontName
        {
            get { return _mFontName; }
            set { _mFontName = value; }
        }
        [Description("Is this font a bold typeface?")]
        [DisplayName("Bold")]
        [PropertySortOrder(2)]
        public bool mIsBold
        {
            get { return _mIsBold; }
            set { _mIsBold = value; }
        }
        [Description("Is this font an italic typeface?")]
        [DisplayName("Italic")]
        [PropertySortOrder(3)]
        public bool mIsItalic
        {
            get { return _mIsItalic; }
            set { _mIsItalic = value; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Serialization
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            Int64 startPosition = stream.GetOffset();
            // Start as the static identity values. On load they are overwritten by what the stream
            // holds, which is then compared against the statics.
            int classHashCode = StaticClassHashCode;
            uint classVersion = StaticClassVersion << 24;
            if (result)
                result = Serialize(context, stream, save, ref classVersion);
            uint origVersion = (classVersion >> 24);
            uint origSize = (uint)(classVersion & 0x00FFFFFF);
            if (result)
                result = Serialize(context, stream, save, ref classHashCode);
            if (!save)
            {
                if (origVersion != (uint)StaticClassVersion || 
                    classHashCode != StaticClassHashCode)
                {
                    // This is the wrong version / type
                    result = false;
                }
            }
            // Order is key, name, bold, italic, then base data. Each step runs only if every
            // earlier one succeeded, so the first failure stops the reads that follow.
            if (result)
                result = Serialize(context, stream, save, ref _mFontKey);
            if (result)
                result = Serialize(context, stream, save, ref _mFontName);
            if (result)
                result = Serialize(context, stream, save, ref _mIsBold);
            if (result)
                result = Serialize(context, stream, save, ref _mIsItalic);
            if (result)
                result = base.Serialize(context, stream, save);
            Int64 endPosition = stream.GetOffset();
            // Counts every byte since startPosition, header and hash included, matching how the
            // stored size was measured on save.
            ulong bytesWritten = (ulong)(endPosition - startPosition);
            if (save)
            {
                // For example, a 64-byte record at version 0 stores the header word 0x00000040.
                classVersion = ((uint)ClassVersion << 24) | ((uint)bytesWritten);
                stream.SeekAbsolute(startPosition);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(endPosition);
            }
            if (!save && ((ulong)origSize != bytesWritten))
            {
                // origSize comes from a 24-bit field, so it stays within int range when added to
                // startPosition.
                stream.SeekAbsolute(startPosition + (int)origSize);
                result = false;
            }
            return result;
        }

        public override bool SerializeMember(HPSerializationContext context, 
                                             string memberName, 
                                             HPStream stream, 
                                             bool save)
        {
			// Names are compared exactly and case-sensitively. The first match handles the request
			// and the rest are not checked.
			if (memberName == "mFontKey")
                return Serialize(context, stream, save, ref _mFontKey);
            if (memberName == "mFontName")
                return Serialize(context, stream, save, ref _mFontName);
            if (memberName == "mIsBold")
                return Serialize(context, stream, save, ref _mIsBold);
            if (memberName == "mIsItalic")
                return Serialize(context, stream, save, ref _mIsItalic);

            // Ok, couldn't find a local member, so call the parent
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
			switch (node.Name)
            {
                case "base":
                    {
                        bool result = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return result;
                    }
                case "mFontKey":
                    // InnerText decodes XML escapes, so a key containing & or < that
                    // WriteElementString escaped comes back unchanged.
                    mFontKey = node.InnerText;
                    return true;
                case "mFontName":
                    mFontName = node.InnerText;
                    return true;
                case "mIsBold":
                    // Accepts the True or False text written below. Any other text throws
                    // FormatException rather than returning false.
                    mIsBold = Boolean.Parse (node.InnerXml);
                    return true;
                case "mIsItalic":
                    mIsItalic = Boolean.Parse (node.InnerXml);
                    return true;
            };
            // Ok, not found, try the base class
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			    context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			result = result && base.SerializeToXml(context, "base");
			// A null string is written as an empty element, which reads back as an empty string,
			// not null.
			context.XmlWriter.WriteElementString("mFontKey", mFontKey == null ? "" : mFontKey);
			context.XmlWriter.WriteElementString("mFontName", mFontName == null ? "" : mFontName);
			context.XmlWriter.WriteElementString("mIsBold", mIsBold.ToString());
			context.XmlWriter.WriteElementString("mIsItalic", mIsItalic.ToString());
            context.XmlWriter.WriteEndElement();
            return result;
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom segment
	}
}
