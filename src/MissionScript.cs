/*
 * Defines mission script events that make a script wait: WaitMissionEvent, with no fields of its
 * own, and WaitForTowerBuildMissionEvent, which carries a tower count. Each class saves itself in
 * binary as a nested record of header word, class hash, own fields and then the parent's record.
 * In XML, each class nests its parent's fields inside a "base" element. Each override calls its
 * base, so a tower event's record wraps the wait event's record, which in turn wraps
 * MissionScriptEvent's.
 */
using System.ComponentModel;
using System.Xml;
using DRARORO;

namespace DRARORO
{
    /// <summary>
    /// Adds no data of its own, so its binary record is only the header and hash around the base
    /// record.
    /// </summary>
    public class WaitMissionEvent : MissionScriptEvent
    {
        [Browsable(false)]
        public override int ClassHashCode => 0x4289B551;
        [Browsable(false)]
        public override uint ClassVersion => 0;
        [Browsable(false)]
        public override string FileExtension => "";
        [Browsable(false)]
        public override string DisplayName => "";

        [Browsable(false)]
        public static int StaticClassHashCode => 0x4289B551;
        [Browsable(false)]
        public static uint StaticClassVersion => 0;
        [Browsable(false)]
        public static string StaticFileExtension => "";
        [Browsable(false)]
        public static string StaticDisplayName => "";

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;
            long classStart = stream.GetOffset();
            int hashCode = StaticClassHashCode;
            // The version goes in the top 8 bits and the length in the low 24. The length stays
            // zero until it is patched after the fields are written.
            uint versionAndLen = StaticClassVersion << 24;
            if (ret) ret &= Serialize(context, stream, save, ref versionAndLen);
            uint versionSave = versionAndLen >> 24;
            uint lenSave = versionAndLen & 0x00FFFFFF;
            if (ret) ret &= Serialize(context, stream, save, ref hashCode);
            // On load, a version or hash mismatch clears ret so the base record is not read. The
            // length check then moves to the stored end of the record.
            if (!save && (versionSave != StaticClassVersion || hashCode != StaticClassHashCode)) ret = false;
            if (ret) ret &= base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classLen = classEnd - classStart;
            if (save)
            {
                // Example: version 0 and a 20-byte record give 0x00000014.
                versionAndLen = ((ClassVersion << 24) | (uint)classLen);

                stream.SeekAbsolute(classStart);
                Serialize(context, stream, save, ref versionAndLen);
                stream.SeekAbsolute(classEnd);
            }

            // A consumed length that differs from the stored one means the record was not read as
            // written. Seeking to classStart + lenSave keeps the stream aligned for whatever
            // follows.
            if (!save && lenSave != classLen)
            {
                stream.SeekAbsolute(classStart + lenSave);
                ret = false;
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // It has no members of its own, so every name is resolved by the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool ret = true;
                    foreach (XmlNode fieldNode in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, fieldNode);
                    }
                    return ret;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Xref is emitted only for objects counted as referenced more than once.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            // The base element is written even though this class has no fields, so the parent's
            // fields keep the nesting that SerializeMemberFromXml expects.
            ret &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return ret;
        } 
    }

    // wait for Tower build Event
    public class WaitForTowerBuildMissionEvent : WaitMissionEvent
    {
        /// <summary>
        /// Each class has its own hash value. On load, a tower event's outer record is checked
        /// against this value, and the nested wait record against WaitMissionEvent's.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode => -0x6A7A54C1;
        [Browsable(false)]
        public override uint ClassVersion => 0;
        [Browsable(false)]
        public override string FileExtension => "";
        [Browsable(false)]
        public override string DisplayName => "";

        [Browsable(false)]
        public static int StaticClassHashCode => -0x6A7A54C1;
        [Browsable(false)]
        public static uint StaticClassVersion => 0;
        [Browsable(false)]
        public static string StaticFileExtension => "";
        [Browsable(false)]
        public static string StaticDisplayName => "";

        [DisplayName("WaitForTowerCount")]
        [PropertySortOrder(0)]
        [Description("Number of towers to wait for.")]
        public uint mTowerCount
        {
            get => _mTowerCount;
            set => _mTowerCount = value;
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;
            long classStart = stream.GetOffset();
            int hashCode = StaticClassHashCode;
            uint versionAndLen = StaticClassVersion << 24;
            if (ret) ret &= Serialize(context, stream, save, ref versionAndLen);
            uint versionSave = versionAndLen >> 24;
            uint lenSave = versionAndLen & 0x00FFFFFF;
            if (ret) ret &= Serialize(context, stream, save, ref hashCode);
            if (!save && (versionSave != StaticClassVersion || hashCode != StaticClassHashCode)) ret = false;
            // The tower count precedes the base record, and save and load must keep this same
            // order.
            if (ret) ret &= Serialize(context, stream, save, ref _mTowerCount);
            // A failure inside the nested base record reaches ret here through &=.
            if (ret) ret &= base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classLen = classEnd - classStart;
            if (save)
            {
                versionAndLen = ((ClassVersion << 24) | (uint)classLen);

                stream.SeekAbsolute(classStart);
                Serialize(context, stream, save, ref versionAndLen);
                stream.SeekAbsolute(classEnd);
            }

            if (!save && lenSave != classLen)
            {
                stream.SeekAbsolute(classStart + lenSave);
                ret = false;
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Only mTowerCount is handled here. Other names, including any WaitMissionEvent
            // resolves, go to the base.
            if (memberName == "mTowerCount") return Serialize(context, stream, save, ref _mTowerCount);
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool ret = true;
                    foreach (XmlNode fieldNode in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, fieldNode);
                    }
                    return ret;
                case "mTowerCount":
                    // uint.Parse throws, rather than returning false, on text that is not a
                    // non-negative whole number within range.
                    mTowerCount = uint.Parse(node.InnerXml);
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret &= base.SerializeToXml(context, "base");
            // Written after the base element, whereas binary output puts the count before the base
            // record.
            context.XmlWriter.WriteElementString("mTowerCount", mTowerCount.ToString());
            context.XmlWriter.WriteEndElement();
            return ret;
        }

        /// <summary>
        /// A new event waits for one tower unless loading assigns another count.
        /// </summary>
        private uint _mTowerCount = 1;
    }
}
