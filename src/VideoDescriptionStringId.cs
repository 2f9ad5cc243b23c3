/*
 * Holds a string table id and a flag for adding a paragraph after the text. Both are shown in a
 * property grid, where PropertySortOrder puts the id first. They are serialized in binary and in
 * XML. The binary record starts with a uint packing the version (top 8 bits) and record size (low
 * 24 bits), followed by the class hash, the two fields and then the base data. On save the size is
 * patched in afterwards. On load any version, hash or size mismatch fails the read.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class VideoDescriptionStringId : HPSerializable
    {
        #region Properties
        /// <summary>
        /// Browsable(false) keeps these identity values out of the property grid. The static pair
        /// used by Serialize must match them.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1868156903; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 1; }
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
        static public new int StaticClassHashCode
        {
            get { return -1868156903; }
        }

        
        [Browsable(false)]
        static public new uint StaticClassVersion
        {
            get { return 1; }
        }

        [Browsable(false)]
        static public new string StaticFileExtension
        {
            get { return ""; }
        }

        [Browsable(false)]
        static public new string StaticDisplayName
        {
            get { return ""; }
        }

        /// <summary>
        /// Defaults to true, so new instances insert a paragraph unless told otherwise.
        /// </summary>
        private bool _mInsertParagraphAfter = true;
        [global::System.ComponentModel.DisplayName("Insert Paragraph After")]
        [global::System.ComponentModel.Description("Inserts a paragraph (two new lines) after this line.")]
        [PropertySortOrder(1)]
        public bool mInsertParagraphAfter
        {
            get { return _mInsertParagraphAfter; }
            set { _mInsertParagraphAfter = value; }
        }
        private string _mStringIdDesc = "";
        /// <summary>
        /// Order 0 lists this property above the flag, which has order 1, when properties are
        /// sorted by GetSortedProperties.
        /// </summary>
        [PropertySortOrder(0)]
        [global::System.ComponentModel.Description("String table id for this video's description.")]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [global::System.ComponentModel.DisplayName("Description String Id")]
        public string mStringIdDesc
        {
            get { return _mStringIdDesc; }
            set { _mStringIdDesc = value; }
        }

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Serialization

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long offsetForSize = stream.GetOffset();

            // Store version & calculated hash with signature
            int localClassHash = StaticClassHashCode;
            // Version 1 becomes 0x01000000, with the size bits left as a zero placeholder.
            uint packedVersionHash = StaticClassVersion << 24;

            if (success)
                success = Serialize(context, stream, save, ref packedVersionHash);
            // On load these split the header that was read. On save they only split the
            // placeholder.
            uint fileVersion = (packedVersionHash >> 24);
            uint fileSize = (packedVersionHash & 0x0FFFFFF);
            if (success)
                success = Serialize(context, stream, save, ref localClassHash);

            // A mismatch makes every later step skip, so none of the fields below are read.
            if(!save)
            {
                if (fileVersion != StaticClassVersion || localClassHash != StaticClassHashCode)
                    success = false;
            }

            // Save and load must use the same field order: the flag, then the string id, then the
            // base data.
            if (success)
                success = Serialize(context, stream, save, ref _mInsertParagraphAfter);
            
            if (success)
                success = Serialize(context, stream, save, ref _mStringIdDesc);
            
            // Do header
            if (success)
                success = base.Serialize(context, stream, save);

            // The size counts every byte from the start of the header, including the header
            // itself.
            long eofOffset = stream.GetOffset();
            long actualFileSize = eofOffset - offsetForSize;
            if (save)
            {
                // For example, a 24-byte record packs to 0x01000018. The header is rewritten in
                // place, then the stream returns to the end.
                packedVersionHash = ClassVersion << 24 | (uint)(actualFileSize);
                stream.SeekAbsolute(offsetForSize);
                Serialize(context, stream, save, ref packedVersionHash);
                stream.SeekAbsolute(eofOffset);
            }

            // On a mismatch the stream moves to the stored end of the record so the caller can
            // continue after it, and the load is reported as failed.
            if (!save && (long)fileSize != actualFileSize)
            {
                stream.SeekAbsolute(offsetForSize + fileSize);
                success = false;
            }

            return (success);
        }

        /// <summary>
        /// Reads or writes a single field chosen by its property name. Unknown names go to the
        /// base.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mInsertParagraphAfter":
                    return Serialize(context, stream, save, ref _mInsertParagraphAfter);
                case "mStringIdDesc":
                    return Serialize(context, stream, save, ref _mStringIdDesc);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
                case "mInsertParagraphAfter":
                    // bool.Parse accepts the "True"/"False" text that bool.ToString writes, in any
                    // letter case. Other text throws.
                    mInsertParagraphAfter = bool.Parse(node.InnerXml);
                    return true;
                case "mStringIdDesc":
                    // InnerText returns the unescaped text, so characters that WriteElementString
                    // escaped read back unchanged.
                    mStringIdDesc = node.InnerText;
                    return true;
            }
return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes the element, an Xref attribute when RefCount is above 1, and the base data under
        /// "base". It then writes both fields as child elements named as in SerializeMemberFromXml.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
                                    

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            success = success && base.SerializeToXml(context, "base");

                                
            context.XmlWriter.WriteElementString("mInsertParagraphAfter", mInsertParagraphAfter.ToString());

            
            // A null id is written as an empty element, so it reads back as "" rather than null.
            context.XmlWriter.WriteElementString("mStringIdDesc", mStringIdDesc == null ? "" : mStringIdDesc);

            
            context.XmlWriter.WriteEndElement();
            return (success);
        }

        #endregion Serialization
    }
}
