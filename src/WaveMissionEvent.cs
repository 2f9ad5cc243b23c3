/*
 * Reads and writes a mission event that holds one unsigned wave bonus, in both binary and XML
 * form, and passes the remaining data to ImmediateMissionEvent. The binary record has a header
 * word, then a class hash, then the bonus, then the base data. The header's top 8 bits hold the
 * version and its low 24 bits hold the record size. Because the size is known only after
 * everything is written, saving goes back and rewrites the header; loading checks the version,
 * hash and size. The XML form nests the base members inside a "base" element, ahead of mWaveBonus.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Drawing.Design;

namespace DRARORO
{
    public class WaveMissionEvent : ImmediateMissionEvent
    {
        private UInt32 _mWaveBonus;

        [Browsable(false)]
        public override Int32 ClassHashCode { get { return (-2061608567); } }
        [Browsable(false)]
        public override UInt32 ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override String FileExtension { get { return ""; } }
        [Browsable(false)]
        public override String DisplayName { get { return ""; } }
        [Browsable(false)]
        public static Int32 StaticClassHashCode { get { return (-2061608567); } }
        [Browsable(false)]
        public static UInt32 StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static String StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static String StaticDisplayName { get { return ""; } }

        [Description("")]
        [DisplayName("")]
        [PropertySortOrder(0)]
        public UInt32 mWaveBonus
        {
            get { return _mWaveBonus; }
            set { _mWaveBonus = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, Boolean save)
        {
            Boolean result = true;

            Int64 startOffset = stream.GetOffset();
            Int32 classHashCode = StaticClassHashCode;
            // The version goes in the top byte and the low 24 size bits start at zero until the
            // size is known; version 0 gives 0x00000000.
            UInt32 versionAndSize = StaticClassVersion << 24;

            if (result)
            {
                result = HPSerializable.Serialize<UInt32>(context, stream, save, ref versionAndSize);
            }

            // On load these values are decoded from the header just read; on save they only echo
            // the placeholder.
            UInt32 expectedClassVersion = versionAndSize >> 24;
            UInt32 expectedEndOffset = versionAndSize & 0x00FFFFFF;
            if (result)
            {
                result = HPSerializable.Serialize<Int32>(context, stream, save, ref classHashCode);
            }

            if (!save)
            {
                // A mismatch makes result false, so every later step guarded by result is skipped.
                if ((expectedClassVersion != StaticClassVersion) || (classHashCode != StaticClassHashCode))
                    result = false;
            }

            if (result) result = HPSerializable.Serialize<UInt32>(context, stream, save, ref _mWaveBonus);
            if (result) result = base.Serialize(context, stream, save); // ImmediateMissionEvent

            Int64 endOffset = stream.GetOffset();
            // The size counts from before the header, so it includes the header itself: 4 header
            // bytes plus 4 hash bytes plus 4 bonus bytes plus the base bytes.
            Int64 classSize = endOffset - startOffset;
            if (save)
            {
                // For example, version 0 with a 20-byte record writes the header 0x00000014.
                versionAndSize = ClassVersion << 24 | (UInt32)classSize;
                // The header is rewritten in place, and the stream then returns to the end so that
                // later writes follow this record.
                stream.SeekAbsolute(startOffset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref versionAndSize);
                stream.SeekAbsolute(endOffset);
            }

            // On a size mismatch, loading still moves to the declared end of the record, so the
            // caller's position moves past it, but the call reports failure.
            if (!save && (expectedEndOffset != classSize))
            {
                stream.SeekAbsolute(startOffset + (Int64)expectedEndOffset);
                result = false;
            }

            return result;
        }
        public override Boolean SerializeMember(HPSerializationContext context, String memberName, HPStream stream, Boolean save)
        {
            // Only the bonus is handled here; any other member name is passed to the base class.
            if (memberName == "mWaveBonus") return HPSerializable.Serialize<UInt32>(context, stream, save, ref _mWaveBonus);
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
                            // Every child is handed to the base class even after one fails, and
                            // the results are combined with AND.
                            result &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return result;
                    }
                case "mWaveBonus":
                    // UInt32.Parse throws on text that is not numeric or is out of range, rather
                    // than returning false.
                    mWaveBonus = UInt32.Parse(node.InnerXml);
                    return true;
            }

            return base.SerializeMemberFromXml(context, node);
        }
        protected override bool SerializeToXml(HPSerializationContext context, String nodeName)
        {
            bool result = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // The Xref attribute is written only when RefCount is greater than one.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());

            // The base members are written inside a "base" element, which matches the reader's
            // "base" case.
            result &= base.SerializeToXml(context, "base");

            context.XmlWriter.WriteElementString("mWaveBonus", mWaveBonus.ToString());

            context.XmlWriter.WriteEndElement();

            return result;
        }
    }
}
