/*
 * Adds an optional name for a group of audio emitters to the point-of-interest settings, and reads
 * and writes it in binary and XML. The binary form is a header word (version in the top 8 bits,
 * block size in the low 24), the class hash, the name, then the base fields. The header is
 * rewritten after saving, once the size is known. XML nests the base fields under a "base" element
 * and writes the name as its own element. SerializeMember reaches the single field by its property
 * name.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
    public class HPPlacedAudioCueSettings : HPPointOfInterestSettings
    {
        #region Overridables
        [Browsable(false)]
        public override int ClassHashCode { get { return -529296139; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        #endregion

        #region Statics
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -529296139; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion

        [Description("An optional name to help identify this collection of audio emitters."), DisplayName("Name"), PropertySortOrder(0)]
        public String mName { get { return (_mName); } set { _mName = value; } }
        /// <summary>
        /// Defaults to null, but SerializeToXml writes null as an empty string, so a round trip
        /// through XML turns null into an empty name.
        /// </summary>
        private String _mName;

        protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
        {
            Boolean wPass = true;

            Int64 wClassStart = stream.GetOffset();
            Int32 wClassHashCode = StaticClassHashCode;
            UInt32 wVersion = StaticClassVersion << 24;
            if (wPass)
                wPass = Serialize(context, stream, save, ref wVersion);
            UInt32 wVersion8bits = (wVersion >> 24);
            UInt32 wOriginalSize24bits = (wVersion & 0x00FFFFFF);
            if (wPass)
                wPass = Serialize(context, stream, save, ref wClassHashCode);
            if (!save)
            {
                // On load, a stored version or hash that differs from this class's fails the read
                // and skips the name and the base fields.
                if (wVersion8bits != StaticClassVersion || wClassHashCode != StaticClassHashCode)
                    wPass = false;
            }

            if (wPass)
                wPass = Serialize(context, stream, save, ref _mName);
            if (wPass)
                wPass = base.Serialize(context, stream, save);

            Int64 wClassEnd = stream.GetOffset();
            Int64 wClassBytes = (wClassEnd - wClassStart);
            if (save)
            {
                // update the version
                wVersion = (ClassVersion << 24) | ((UInt32)wClassBytes);
                stream.SeekAbsolute(wClassStart);
                Serialize(context, stream, save, ref wVersion);
                stream.SeekAbsolute(wClassEnd);
            }
            if (!save && (Int64)wOriginalSize24bits != wClassBytes)
            {
                // On a size mismatch the stream moves to where the stored size says the block
                // ends, and the read still reports failure.
                stream.SeekAbsolute(wClassStart + wOriginalSize24bits);
                wPass = false;
            }
            return (wPass);
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // The key is the public property name, not the name of the backing field.
            if (memberName == "mName")
            {
                return Serialize(context, stream, save, ref _mName);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override Boolean SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    Boolean wPass = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // &= does not short-circuit, so each child of "base" is handed to the base
                        // class even after an earlier one fails.
                        wPass &= base.SerializeMemberFromXml(context, child);
                    }
                    return (wPass);
                case "mName":
                    // InnerText decodes XML entities, so a name that contains characters such as &
                    // reads back as it was written.
                    mName = node.InnerText;
                    return (true);
                default:
                    break;
            }
            return (base.SerializeMemberFromXml(context, node));
        }

        protected override Boolean SerializeToXml(HPSerializationContext context, String nodeName)
        {
            Boolean wPass = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            wPass = wPass && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mName", (this.mName == null ? "" : this.mName));

            context.XmlWriter.WriteEndElement();
            return (wPass);
        }
    }
}
