/*
 * Extends CircleTargetControllerDescription with three tuning values and serializes them to a
 * binary stream and XML. The values are a flag for phase-shifting weapon fire times from
 * neighbors, a full-damage range and a pulse growth rate. Serialize writes a header word (class
 * version in the top 8 bits, block size in the low 24), the class hash, the three fields and then
 * the base controller data, and returns to fill in the size. Loading repeats those steps, rejects
 * a block whose version or hash differ, and seeks past the block on a length mismatch. The XML
 * pair writes base data first, then each field as its own element.
 */
using System.Linq;
using System.ComponentModel;

namespace DRARORO
{
    public class TemporalControllerDescription : CircleTargetControllerDescription
    {
        bool _mApplyWeaponFireTimePhaseShift;
        [PropertySortOrder(0)]
        [Description("Tower will offset it's fire times from neighbor(s).")]
        [DisplayName("Offset weapon fire times from neighbors.")]
        public bool mApplyWeaponFireTimePhaseShift
        {
            get { return _mApplyWeaponFireTimePhaseShift; }
            set { _mApplyWeaponFireTimePhaseShift = value; }
        }

        /// <summary>
        /// This default applies to a newly built description and is kept when XML has no
        /// mFullWeaponDamageRange element.
        /// </summary>
        float _mFullWeaponDamageRange = 215;
        [PropertySortOrder(2)]
        [Description("Damage is scaled down between this range and MaximumRange.")]
        [DisplayName("Full weapon damage range.")]
        public float mFullWeaponDamageRange
        {
            get { return _mFullWeaponDamageRange; }
            set { _mFullWeaponDamageRange = value; }
        }

        /// <summary>
        /// The default of 240 applies to new objects and is kept when XML input has no
        /// mPulseRadiusRate element.
        /// </summary>
        float _mPulseRadiusRate = 240;
        [PropertySortOrder(1)]
        [Description("Speed of pulse radius growth in db units per second.")]
        [DisplayName("Speed of pulse radius growth.")]
        public float mPulseRadiusRate
        {
            get { return _mPulseRadiusRate; }
            set { _mPulseRadiusRate = value; }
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
            // The sum, 1918697028, fits in an int, so the addition does not overflow. The load
            // check compares the stored hash against exactly that value.
            get { return 1170962902 + 747734126; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // Version 6 is stored as 6 << 24 = 100663296 in the header's top byte. A block with
            // any other version fails to load.
            get { return 6; }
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
            // Recorded before the header, so the patched size covers the header word, the hash,
            // the fields and the base data.
            long offset = stream.GetOffset();
            int classHash = StaticClassHashCode;
            // On save this placeholder carries the version with a zero size. On load the ref is
            // overwritten with the stored word.
            uint classVersion = StaticClassVersion << 24;
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classVersion);
            }
            // For example, a stored word of 0x06000030 splits into version 6 and backupSize 48.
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
            // The binary order is the phase-shift flag, the full-damage range, the pulse rate,
            // then base data. That is alphabetical by field name, and this method never reads the
            // PropertySortOrder numbers (0, 2, 1). Reordering these lines would misread saved
            // data.
            if (serialized) serialized = Serialize(context, stream, save, ref _mApplyWeaponFireTimePhaseShift);
            if (serialized) serialized = Serialize(context, stream, save, ref _mFullWeaponDamageRange);
            if (serialized) serialized = Serialize(context, stream, save, ref _mPulseRadiusRate);
            if (serialized) serialized = base.Serialize(context, stream, save);
            long nextOffset = stream.GetOffset();
            long size = nextOffset - offset;
            if (save)
            {
                // For a 48-byte block the patched header is (6 << 24) | 48 = 0x06000030, written
                // back at the starting offset.
                classVersion = (ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(offset);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(nextOffset);
            }
            // On a mismatch the stream moves to offset + backupSize, where the stored header says
            // the block ends, and the method reports failure.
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
            // Handles one field chosen by exact name. Any other name goes to
            // CircleTargetControllerDescription.
            if (memberName == "mApplyWeaponFireTimePhaseShift")
            {
                return Serialize(context, stream, save, ref _mApplyWeaponFireTimePhaseShift);
            }
            else if (memberName == "mFullWeaponDamageRange")
            {
                return Serialize(context, stream, save, ref _mFullWeaponDamageRange);
            }
            else if (memberName == "mPulseRadiusRate")
            {
                return Serialize(context, stream, save, ref _mPulseRadiusRate);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context,
            System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                // Each child of base is passed to the base class, and any child failure makes the
                // result false.
                case "base":
                    {
                        bool success = true;
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, child);
                        }
                        return success;
                    }
                case "mApplyWeaponFireTimePhaseShift":
                    {
                        // bool.Parse throws FormatException if the text is neither "True" nor
                        // "False", ignoring letter case.
                        this.mApplyWeaponFireTimePhaseShift = bool.Parse(node.InnerXml);
                        break;
                    }
                case "mFullWeaponDamageRange":
                    {
                        // Parses with the current culture, which matches the float.ToString call
                        // used when writing.
                        this.mFullWeaponDamageRange = float.Parse(node.InnerXml);
                        break;
                    }
                case "mPulseRadiusRate":
                    {
                        this.mPulseRadiusRate = float.Parse(node.InnerXml);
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
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            // Base data goes into a nested base element before this class's own fields, which
            // matches the "base" case in SerializeMemberFromXml.
            success &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mApplyWeaponFireTimePhaseShift", mApplyWeaponFireTimePhaseShift.ToString());
            context.XmlWriter.WriteElementString("mFullWeaponDamageRange", mFullWeaponDamageRange.ToString());
            context.XmlWriter.WriteElementString("mPulseRadiusRate", mPulseRadiusRate.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
