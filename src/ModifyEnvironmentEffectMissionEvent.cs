/*
 * Describes an immediate mission event that turns a named effect on or off, and carries its two
 * settings through a binary stream and XML. The binary Serialize writes a header word that packs
 * the version and the block size, then the class hash, mEnabled, mName and the
 * ImmediateMissionEvent data. The size is patched into the header afterwards. On load the header
 * is checked against this class's version and hash, and a wrong block length makes the stream skip
 * to the stored end. The XML methods write base data first under "base", then one element per
 * field.
 */
using System.ComponentModel;

namespace DRARORO
{
    public class ModifyEnvironmentEffectMissionEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// Defaults to true, so XML that has no mEnabled element leaves the effect enabled.
        /// </summary>
        bool _mEnabled = true;
        [PropertySortOrder(1)]
        [Description("Whether to enable or disable effect.")]
        [DisplayName("Enabled")]
        public bool mEnabled
        {
            get { return _mEnabled; }
            set { _mEnabled = value; }
        }

        /// <summary>
        /// Null until it is set. XML saving writes null as an empty element, so a null name reads
        /// back as an empty string.
        /// </summary>
        string _mName;
        [PropertySortOrder(0)]
        [Description("Name of the effect to be modified.")]
        [DisplayName("EffectName")]
        public string mName
        {
            get { return _mName; }
            set { _mName = value; }
        }

        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
        [Browsable(false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }
        [Browsable(false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return 1608858466; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // On load the stored version must equal this value. Because it sits in the top 8 bits
            // of the header, only 0 to 255 can be stored.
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
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serialized = true;
            // Taken before the header is written, so the stored size includes the header word
            // itself.
            long offset = stream.GetOffset();
            int classHash = StaticClassHashCode;
            uint classVersion = StaticClassVersion << 24;
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classVersion);
            }
            // For version 0 the top byte is 0, so the whole header word is the byte count. For
            // example, a 20-byte block stores 20.
            uint version = (classVersion >> 24);
            uint backupSize = classVersion & ((1u << 24) - 1);
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classHash);
            }
            if (!save)
            {
                if (version != StaticClassVersion || classHash != StaticClassHashCode)
                {
                    serialized = false;
                }
            }
            // The binary order is mEnabled then mName, alphabetical by field name and independent
            // of PropertySortOrder. Changing it would misread data that was already saved.
            if (serialized) serialized = Serialize(context, stream, save, ref _mEnabled);
            if (serialized) serialized = Serialize(context, stream, save, ref _mName);
            if (serialized) serialized = base.Serialize(context, stream, save);
            long nextOffset = stream.GetOffset();
            long size = nextOffset - offset;
            if (save)
            {
                // The rewritten header uses the virtual ClassVersion, while the load check
                // compares against StaticClassVersion.
                classVersion = (ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(offset);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(nextOffset);
            }
            // On a length mismatch the stream is moved to offset plus the stored size, and the
            // method reports failure.
            if (!save && (long)backupSize != size) 
            {
                stream.SeekAbsolute(offset + backupSize); 
                serialized = false;
            }
            return serialized;
        }
        public override bool SerializeMember(HPSerializationContext context,
            string memberName, HPStream stream, bool save)
        {
            // Reads or writes one field by exact member name. Unknown names fall through to the
            // base class.
            if (memberName == "mEnabled")
            {
                return Serialize(context, stream, save, ref _mEnabled);
            }
            else if (memberName == "mName")
            {
                return Serialize(context, stream, save, ref _mName);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context,
            System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, child);
                        }
                        return success;
                    }
                case "mEnabled":
                    {
                        // bool.Parse accepts the "True" or "False" text that bool.ToString writes,
                        // in any letter case, and throws FormatException on any other text.
                        this.mEnabled = bool.Parse(node.InnerXml);
                        break;
                    }
                case "mName":
                    {
                        // Uses InnerText rather than InnerXml, so escaped characters in the name
                        // come back unescaped.
                        this.mName = node.InnerText;
                        break;
                    }
                default:
                    {
                        return base.SerializeMemberFromXml(context, node);
                    }
            }
            return true;
        }
        protected override bool SerializeToXml(HPSerializationContext context,
            string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only for an object with more than one holder, as
            // counted by RefCount.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());
            // A null name is written as an empty string, because WriteElementString is given "" in
            // its place.
            context.XmlWriter.WriteElementString("mName", (mName == null) ? "" : mName);
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
