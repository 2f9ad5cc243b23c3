/*
 * Holds one leaderboard column's settings (alignment, data type, user-facing name, visibility) and
 * moves them between memory, a binary HPStream and XML. The binary Serialize writes a packed
 * version/length header and a class hash code, then the four fields, then base class data. It then
 * patches the header with the real byte count. Loading runs the same steps and fails when the
 * version, hash or length disagree. The XML pair writes a "base" element first and then one
 * element per field.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace DRARORO
{
    public class HPLeaderboardColumnDescription : HPSerializable
    {
        private HPLeaderboardColumnAlignment _mAlignmentType;
        private HPLeaderboardColumnType _mColumnType;
        /// <summary>
        /// Starts null. SerializeToXml writes null as an empty element, so an XML round trip turns
        /// a null name into an empty string.
        /// </summary>
        private string _mFriendlyName;
        private bool _mVisible;
        [Browsable(false)]
        override public int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
        [Browsable(false)]
        override public uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
        [Browsable(false)]
        override public string FileExtension
        {
            get { return StaticFileExtension; }
        }
        [Browsable(false)]
        override public string DisplayName
        {
            get { return StaticDisplayName; }
        }
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            // Stored right after the header on save and compared on load, where any other value
            // fails the record.
            get { return -976830533; }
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
        [Description("Alignment of text in the column.")]
        [DisplayName("Column Alignment")]
        [PropertySortOrder(3)]
        public HPLeaderboardColumnAlignment mAlignmentType { get { return _mAlignmentType; } set { _mAlignmentType = value; } }
        [DisplayName("Type")]
        [Description("The type of data we are storing in this column")]
        [PropertySortOrder(1)]
        public HPLeaderboardColumnType mColumnType { get { return _mColumnType; } set { _mColumnType = value; } }
        [DisplayName("Friendly Name")]
        [Description("The name users see for this column")]
        [PropertySortOrder(0)]
        public string mFriendlyName { get { return _mFriendlyName; } set { _mFriendlyName = value; } }
        [DisplayName("Visible")]
        [Description("Determines if we show this column to users")]
        [PropertySortOrder(2)]
        public bool mVisible { get { return _mVisible; } set { _mVisible = value; } }
        /// <summary>
        /// One body serves both directions: with save true each ref argument is written, and with
        /// save false it is filled from the stream. The order of calls here is therefore the binary
        /// layout and must be identical for both.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long startOffset = stream.GetOffset();
            int serializeClassHashCode = StaticClassHashCode;
            uint versionAndLengthInBytes = (StaticClassVersion << 24);
            if (success)
            {
                // On save this writes a placeholder whose low 24 bits are zero. On load it
                // replaces versionAndLengthInBytes with the stored header.
                success = Serialize(context, stream, save, ref versionAndLengthInBytes);
            }
            uint serializeClassVersion = versionAndLengthInBytes >> 24;
            // The low 24 bits hold the record length, up to 16,777,215 bytes, and the top 8 bits
            // hold the version.
            uint lengthInBytes = versionAndLengthInBytes & 0xffffff;
            if (success)
            {
                success = Serialize(context, stream, save, ref serializeClassHashCode);
            }
            if (!save)
            {
                // A failed check leaves success false, so every field read below is skipped and
                // only the length check at the end still runs.
                if (serializeClassVersion != StaticClassVersion || serializeClassHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }
            if (success) { success = Serialize(context, stream, save, ref _mAlignmentType); }
            if (success) { success = Serialize(context, stream, save, ref _mColumnType); }
            if (success) { success = Serialize(context, stream, save, ref _mFriendlyName); }
            if (success) { success = Serialize(context, stream, save, ref _mVisible); }
            // Base class data follows this class's fields in the binary layout, while XML puts it
            // first.
            if (success) { success = base.Serialize(context, stream, save); }
            long endOffset = stream.GetOffset();
            // Counts the header and hash code too, because startOffset was taken before the
            // header.
            long calculatedLengthInBytes = endOffset - startOffset;
            if (save)
            {
                // Overwrites the placeholder with the real length, then returns to endOffset so
                // the next record is written after this one.
                versionAndLengthInBytes = (ClassVersion << 24) | (uint)(calculatedLengthInBytes);
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref versionAndLengthInBytes);
                stream.SeekAbsolute(endOffset);
            }
            if (!save && lengthInBytes != calculatedLengthInBytes)
            {
                // Also taken after a rejected version or hash, since then only the header and hash
                // were read. The seek lands on the end recorded in the header.
                stream.SeekAbsolute(startOffset + lengthInBytes);
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Serializes one field chosen by its exact, case-sensitive property name. Names this class
        /// does not own go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mAlignmentType") { return Serialize(context, stream, save, ref _mAlignmentType); }
            if (memberName == "mColumnType") { return Serialize(context, stream, save, ref _mColumnType); }
            if (memberName == "mFriendlyName") { return Serialize(context, stream, save, ref _mFriendlyName); }
            if (memberName == "mVisible") { return Serialize(context, stream, save, ref _mVisible); }
            return base.SerializeMember(context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
            case "base":
            {
                bool success = true;
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    // &= keeps processing every child after a failure, and the result is false if
                    // any child failed.
                    success &= base.SerializeMemberFromXml(context, subNode);
                }
                return success;
            }
            case "mAlignmentType":
                // Enum.Parse needs the name of an existing member, as written by ToString, and
                // throws otherwise.
                mAlignmentType = (HPLeaderboardColumnAlignment)Enum.Parse(typeof(HPLeaderboardColumnAlignment), node.InnerXml);
                return true;
            case "mColumnType":
                mColumnType = (HPLeaderboardColumnType)Enum.Parse(typeof(HPLeaderboardColumnType), node.InnerXml);
                return true;
            case "mFriendlyName":
                // InnerText decodes escaped characters, so a name containing & or < reads back as
                // written.
                mFriendlyName = node.InnerText;
                return true;
            case "mVisible":
                mVisible = Boolean.Parse(node.InnerXml);
                return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
            // The base class writes its members inside a nested "base" element, which
            // SerializeMemberFromXml unpacks child by child.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mAlignmentType", mAlignmentType.ToString());
            context.XmlWriter.WriteElementString("mColumnType", mColumnType.ToString());
            context.XmlWriter.WriteElementString("mFriendlyName", mFriendlyName == null ? "" : mFriendlyName);
            context.XmlWriter.WriteElementString("mVisible", mVisible.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
