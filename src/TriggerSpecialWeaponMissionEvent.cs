/*
 * Holds the settings of an immediate mission event: X and Y coordinates, a target mob type and two
 * cooldown flags. It serializes these five settings to a binary stream and to XML. Serialize
 * writes a header word with the version in its top 8 bits and the block size in its low 24 bits,
 * then the class hash, the five fields and the ImmediateMissionEvent base data. It then patches
 * the size back into the header. On load the version and hash must match this class and the bytes
 * read must equal the stored size. Otherwise the method returns false after seeking to the block's
 * stored end. The XML methods write base data under base and one element per field.
 */
using System.ComponentModel;

namespace DRARORO
{
    public class TriggerSpecialWeaponMissionEvent : ImmediateMissionEvent
    {
        /// <summary>
        /// Defaults to true, unlike mTriggerCooldown, which defaults to false. XML that lacks
        /// either element keeps these defaults.
        /// </summary>
        bool _mIgnoreCooldown = true;
        [DisplayName("IgnoreCooldown")]
        [Description("IgnoreCooldown")]
        [PropertySortOrderAttribute(2)]
        public bool mIgnoreCooldown
        {
            get { return _mIgnoreCooldown; }
            set { _mIgnoreCooldown = value; }
        }

        /// <summary>
        /// Null until set. XML saving writes null as an empty element, so it reads back as an empty
        /// string.
        /// </summary>
        string _mTargetMobType;
        [PropertySortOrder(4)]
        [Description("The target mob type to fire upon.")]
        [DisplayName("TargetMobType")]
        public string mTargetMobType
        {
            get { return _mTargetMobType; }
            set { _mTargetMobType = value; }
        }

        bool _mTriggerCooldown;
        [DisplayName("TriggerCooldown")]
        [Description("TriggerCooldown")]
        [PropertySortOrder(3)]
        public bool mTriggerCooldown
        {
            get { return _mTriggerCooldown; }
            set { _mTriggerCooldown = value; }
        }

        /// <summary>
        /// A plain int with no range check here, so any int value is stored and read back
        /// unchanged.
        /// </summary>
        int _mX;
        [Description("X Coordinate")]
        [DisplayName("X")]
        [PropertySortOrder(0)]
        public int mX
        {
            get { return _mX; }
            set { _mX = value; }
        }

        int _mY;
        [Description("Y Coordinate")]
        [DisplayName("Y")]
        [PropertySortOrder(1)]
        public int mY
        {
            get { return _mY; }
            set { _mY = value; }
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
            // On load the stored hash must equal this value exactly, or no fields are read.
            get { return 575151918; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // Stored in the header's top byte, so only 0 to 255 fit. A block with any other
            // version is rejected.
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
            // Recorded before the header, so the size patched in later includes the header word.
            long offset = stream.GetOffset();
            int classHash = StaticClassHashCode;
            // On save this writes a placeholder with a zero size. On load the ref receives the
            // stored header word.
            uint classVersion = StaticClassVersion << 24;
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classVersion);
            }
            // For example, a 36-byte block at version 0 stores 36, which splits into version 0 and
            // backupSize 36.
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
            // The binary order is mIgnoreCooldown, mTargetMobType, mTriggerCooldown, mX, mY,
            // alphabetical by field name rather than the PropertySortOrder order (X, Y, ignore,
            // trigger, target). Saved data depends on this order.
            if (serialized) serialized = Serialize(context, stream, save, ref _mIgnoreCooldown);
            if (serialized) serialized = Serialize(context, stream, save, ref _mTargetMobType);
            if (serialized) serialized = Serialize(context, stream, save, ref _mTriggerCooldown);
            if (serialized) serialized = Serialize(context, stream, save, ref _mX);
            if (serialized) serialized = Serialize(context, stream, save, ref _mY);
            // Base event data is written last in the binary block, although XML writes it first.
            if (serialized) serialized = base.Serialize(context, stream, save);
            long nextOffset = stream.GetOffset();
            long size = nextOffset - offset;
            if (save)
            {
                // For a 36-byte block the patched word is (0 << 24) | 36 = 36, written back at the
                // starting offset before the stream returns to the end.
                classVersion = (ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(offset);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(nextOffset);
            }
            // When the bytes read differ from the stored size, the stream jumps to offset +
            // backupSize and the method fails.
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
            // Serializes just the named field. A name that matches none of the five goes to
            // ImmediateMissionEvent.
            if (memberName == "mIgnoreCooldown")
            {
                return Serialize(context, stream, save, ref _mIgnoreCooldown);
            }
            else if (memberName == "mTargetMobType")
            {
                return Serialize(context, stream, save, ref _mTargetMobType);
            }
            else if (memberName == "mTriggerCooldown")
            {
                return Serialize(context, stream, save, ref _mTriggerCooldown);
            }
            else if (memberName == "mX")
            {
                return Serialize(context, stream, save, ref _mX);
            }
            else if (memberName == "mY")
            {
                return Serialize(context, stream, save, ref _mY);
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
                        // Each child of base goes to the base class, and the success flags are
                        // combined with &=.
                        bool success = true;
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, child);
                        }
                        return success;
                    }
                case "mIgnoreCooldown":
                    {
                        // bool.Parse accepts the "True" or "False" text that ToString writes, in
                        // any letter case, and throws FormatException on other text.
                        this.mIgnoreCooldown = bool.Parse(node.InnerXml);
                        break;
                    }
                case "mTargetMobType":
                    {
                        // InnerText gives the mob type with XML escapes undone. An empty element
                        // gives an empty string.
                        this.mTargetMobType = node.InnerText;
                        break;
                    }
                case "mTriggerCooldown":
                    {
                        this.mTriggerCooldown = bool.Parse(node.InnerXml);
                        break;
                    }
                case "mX":
                    {
                        // int.Parse throws FormatException or OverflowException on text that is
                        // not a valid int.
                        this.mX = int.Parse(node.InnerXml);
                        break;
                    }
                case "mY":
                    {
                        this.mY = int.Parse(node.InnerXml);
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
            // The Xref attribute appears only when RefCount shows more than one holder.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mIgnoreCooldown", mIgnoreCooldown.ToString());
            // A null target type is written as an empty element instead of being left out.
            context.XmlWriter.WriteElementString("mTargetMobType", (mTargetMobType == null) ? "" : mTargetMobType);
            context.XmlWriter.WriteElementString("mTriggerCooldown", mTriggerCooldown.ToString());
            // int.ToString uses the current culture, the same culture int.Parse uses when reading.
            context.XmlWriter.WriteElementString("mX", mX.ToString());
            context.XmlWriter.WriteElementString("mY", mY.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
