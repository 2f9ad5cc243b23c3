/*
 * Holds two settings for an immediate mission event: a tower type name chosen from a list and a
 * highest allowed upgrade level, defaulting to 2. Serialize stores them in binary as a packed
 * version/size header and class hash, the two fields, then the base class's data. When loading, it
 * checks the version and hash and, if the consumed size differs from the stored one, moves the
 * stream to the stored record's end. The XML methods write and read one element per field plus a
 * "base" element for the inherited data.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DRARORO
{
    public class ModifyTowerAvailabilityMissionEvent : ImmediateMissionEvent
    {
        private int _mMaxUpgrade = 2;
        /// <summary>
        /// The empty default means the writers never get null unless null is assigned.
        /// SerializeToXml writes a null as an empty element.
        /// </summary>
        private string _mTowerTypeName = "";

        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return unchecked((int)0xC8BED642); }
        }
        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
        }

        [System.ComponentModel.Description("Highest level of upgrade to allow.")]
        [PropertySortOrder(1)]
        [System.ComponentModel.DisplayName("MaxUpgrade")]
        public int mMaxUpgrade
        {
            get { return _mMaxUpgrade; }
            set { _mMaxUpgrade = value; }
        }

        /// <summary>
        /// The setter accepts any string; nothing here checks it against the drop-down list.
        /// </summary>
        [System.ComponentModel.Description("Select tower type.")]
        [DropDownListFunction("AMP.FormMain", "GetTowerTypeNames")]
        [PropertySortOrder(0)]
        [System.ComponentModel.DisplayName("TowerTypeName")]
        public string mTowerTypeName
        {
            get { return _mTowerTypeName; }
            set { _mTowerTypeName = value; }
        }

        /// <summary>
        /// The stored layout is header, hash, mMaxUpgrade, mTowerTypeName, then base data, read
        /// back in the same order. Swapping the two field lines would change the format.
        /// </summary>
        protected override bool Serialize(
            HPSerializationContext context,
            HPStream stream,
            bool save)
        {
            bool success = true;

            long initialOffset = stream.GetOffset();

            int classHashCode = StaticClassHashCode;

            // The top 8 bits hold the version and the low 24 bits the size; on save this is a
            // placeholder rewritten at the end.
            uint classEntry = (uint)(StaticClassVersion << 24);
            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classEntry);

            uint classVersion = (uint)((classEntry >> 24) & 0xff);
            uint classSize = ((classEntry & 0x00FFFFFF));

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classHashCode);

            if (!save)
            {
                if (classVersion != StaticClassVersion ||
                    classHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mMaxUpgrade);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);

            if (success)
                success = base.Serialize(context, stream, save);

            long finalOffset = stream.GetOffset();
            long size = (finalOffset - initialOffset);
            // Rewrites the placeholder header with the real size, then restores the position to
            // the record's end so the next object follows it.
            if (save)
            {
                classEntry = (uint)(ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(initialOffset);
                HPSerializable.Serialize(context, stream, save, ref classEntry);

                stream.SeekAbsolute(finalOffset);
            }

            if (!save)
            {
                // A size mismatch on load moves the stream to the stored record's end and reports
                // failure.
                if ((long)classSize != size)
                {
                    stream.SeekAbsolute(initialOffset + classSize);
                    success = false;
                }

            }
            return success;
        }
        /// <summary>
        /// Only exact names match; neither field has nested members.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mMaxUpgrade")
                return HPSerializable.Serialize(context, stream, save, ref _mMaxUpgrade);
            else if (memberName == "mTowerTypeName")
                return HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        success &= base.SerializeMemberFromXml(context, childNode);
                    return success;

                case "mMaxUpgrade":
                    // int.Parse throws on text that is not an integer.
                    mMaxUpgrade = int.Parse(node.InnerXml);
                    return true;

                case "mTowerTypeName":
                    // InnerText is used rather than InnerXml, so characters that
                    // WriteElementString escaped come back unescaped.
                    mTowerTypeName = node.InnerText;
                    return true;


            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool returnValue = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            returnValue = returnValue && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mMaxUpgrade", mMaxUpgrade.ToString());
            // A null name is written as an empty element, which reads back as an empty string.
            context.XmlWriter.WriteElementString("mTowerTypeName", mTowerTypeName == null ? "" : mTowerTypeName);
            context.XmlWriter.WriteEndElement();
            return returnValue;
        }
        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return ""; }
        }
        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }


        [System.ComponentModel.Browsable(false)]
        public static new int StaticClassHashCode
        {
            get { return unchecked((int)0xC8BED642); }
        }
        [System.ComponentModel.Browsable(false)]
        public static new uint StaticClassVersion
        {
            get { return 0; }
        }
        [System.ComponentModel.Browsable(false)]
        public static new string StaticFileExtension
        {
            get { return ""; }
        }
        [System.ComponentModel.Browsable(false)]
        public static new string StaticDisplayName
        {
            get { return ""; }
        }
    }
}
