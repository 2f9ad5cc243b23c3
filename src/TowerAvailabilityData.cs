/*
 * Pairs a tower type name with the highest upgrade level allowed for it, and carries the pair
 * through a binary stream and XML. The binary Serialize writes a header word packing version and
 * block size, the class hash, the upgrade level, the name and then the HPSerializable base data.
 * It rewrites the header once the size is known. Reading checks the stored version and hash
 * against this class. If the block length differs from the stored size, it seeks to the stored end
 * and fails. The XML methods nest base data in a base element and write each field as its own
 * element.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class TowerAvailabilityData : HPSerializable
    {
        /// <summary>
        /// Null until assigned. Writing XML turns null into an empty element, which reads back as
        /// an empty string.
        /// </summary>
        string _mTowerTypeName;
        [PropertySortOrder(0)]
        [Description("Name of the tower type to be updated.")]
        [DisplayName("TowerTypeName")]
        public string mTowerTypeName
        {
            get { return _mTowerTypeName; }
            set { _mTowerTypeName = value; }
        }

        /// <summary>
        /// Defaults to 0, which is also the value kept when XML has no mMaxUpgradeAvailable
        /// element.
        /// </summary>
        int _mMaxUpgradeAvailable;
        [PropertySortOrder(1)]
        [DisplayName("Max Upgrade Available")]
        [Description("The level of upgrade allowed.")]
        public int mMaxUpgradeAvailable
        {
            get { return _mMaxUpgradeAvailable; }
            set { _mMaxUpgradeAvailable = value; }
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
            // A negative int is a valid value here. On load, the stored hash must equal it
            // exactly.
            get { return -1908752245; }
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
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serialized = true;
            // Taken before the header so that the stored size counts the header word as well.
            long offset = stream.GetOffset();
            int classHash = StaticClassHashCode;
            // The shift puts the version in the top byte and leaves the low 24 bits, the size, at
            // zero until the header is patched.
            uint classVersion = StaticClassVersion << 24;
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classVersion);
            }
            // With version 0 the header word is just the size. For example, a 30-byte block stores
            // 30, which splits into version 0 and backupSize 30.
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
            // The upgrade level is written before the name, alphabetical by field name and the
            // reverse of the PropertySortOrder numbers. Reading depends on this exact order, so
            // swapping the two lines would misread saved data.
            if (serialized) serialized = Serialize(context, stream, save, ref _mMaxUpgradeAvailable);
            if (serialized) serialized = Serialize(context, stream, save, ref _mTowerTypeName);
            // Base data comes after this class's own fields in the binary block.
            if (serialized) serialized = base.Serialize(context, stream, save);
            long nextOffset = stream.GetOffset();
            long size = nextOffset - offset;
            if (save)
            {
                // Back-patches the header with the real size, then returns to the block end so
                // writing continues after it.
                classVersion = (ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(offset);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(nextOffset);
            }
            // A length mismatch leaves the stream at offset plus the stored size and returns
            // false.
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
            // Single-field access by exact name. Unknown names go to the base class.
            if (memberName == "mMaxUpgradeAvailable")
            {
                return Serialize(context, stream, save, ref _mMaxUpgradeAvailable);
            }
            else if (memberName == "mTowerTypeName")
            {
                return Serialize(context, stream, save, ref _mTowerTypeName);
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
                        // Every child of base is routed to the base class, and one failure makes
                        // the whole result false.
                        bool success = true;
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, child);
                        }
                        return success;
                    }
                case "mMaxUpgradeAvailable":
                    {
                        // int.Parse throws FormatException or OverflowException on text that is
                        // not a valid int, rather than returning false.
                        this.mMaxUpgradeAvailable = int.Parse(node.InnerXml);
                        break;
                    }
                case "mTowerTypeName":
                    {
                        // InnerText returns the name with XML escapes undone.
                        this.mTowerTypeName = node.InnerText;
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
            // Xref is written only when RefCount is above 1.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mMaxUpgradeAvailable", mMaxUpgradeAvailable.ToString());
            // A null name is written as an empty element, so it never becomes a missing element.
            context.XmlWriter.WriteElementString("mTowerTypeName", (mTowerTypeName == null) ? "" : mTowerTypeName);
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
