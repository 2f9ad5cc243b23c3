/*
 * Wraps the base class's stored content in a binary header carrying a version, a byte size and a
 * class hash, and in an XML element. Serialize handles a 32-bit word holding the version in its
 * top 8 bits and the size in its low 24 bits, then the hash, then the base body. On save it seeks
 * back after the body to write the true size into that word. On load it checks the header against
 * the static values and, on a size mismatch, seeks past the stored span and reports failure.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRARORO;
using System.Drawing.Imaging;

namespace DRARORO
{
    #region CheckpointPreload
    /// <summary>
    /// Holds no fields of its own, so apart from the header every stored byte and every XML member
    /// comes from the HPSerializable base.
    /// </summary>
    public class HPMessageData_CheckpointPreLoad : HPSerializable
    {
        public HPMessageData_CheckpointPreLoad() : base() { }

        #region Common
        #region Static
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension { get { return StaticFileExtension; } }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName { get { return StaticDisplayName; } }

        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode { get { return -1753612039; } }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion { get { return 0x00000000; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion
        #region Serialize
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serializeOk = true;

            //==========================================
            // Get stream offset before serializing header
            //==========================================
            long streamStart = stream.GetOffset();


            //==========================================
            // Serialize header
            //==========================================
            int tempClassHashCode = StaticClassHashCode;
            // The version goes in the top 8 bits, and the low 24 bits start at zero as a size
            // placeholder that the save path overwrites once the body length is known.
            uint tempClassVersion = StaticClassVersion << 24;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);

            // Splits the word just handled into its version byte and its 24-bit size, so the size
            // field can record at most 0xFFFFFF (16,777,215) bytes.
            uint expectedClassVersion = tempClassVersion >> 24;
            uint compiledSize = tempClassVersion & 0xFFFFFF;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<Int32>(context, stream, save, ref tempClassHashCode);

            // A version or hash that differs from this class's static values marks the load
            // failed, so the base body is not read with the wrong layout.
            if (!save)
            {
                // Ensure class versions are the same
                if ((expectedClassVersion != StaticClassVersion)
                    || ((Int32)tempClassHashCode != StaticClassHashCode))
                    serializeOk = false;
            }


            //==========================================
            // Serialize class body
            //==========================================
            if (serializeOk)
                serializeOk &= base.Serialize(context, stream, save);


            //==========================================
            // Verify class body serialized the expected number of bytes.
            // If size is incorrect, update header so that
            // loading only deserializes as much data as was
            // stored and saving contains the correct size.
            //==========================================
            long streamEnd = stream.GetOffset();
            // The span is measured from before the header, so it counts the header as well as the
            // body. The stored size is measured the same way, which lets the load path compare the
            // two directly.
            long streamSize = streamEnd - streamStart;

            if (save)
            {
                // Update size in saved file.
                tempClassVersion = (ClassVersion << 24) | (uint)streamSize;

                // Rewinds to overwrite the placeholder word, then returns to the end so the next
                // object follows this one. For example, version 0 and a 20-byte span give the word
                // 0x00000014.
                stream.SeekAbsolute(streamStart);
                HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);
                stream.SeekAbsolute(streamEnd);
            }

            // A mismatch also arises when a failed header check skipped the body. Seeking to
            // streamStart plus the stored size puts the caller's next read just after this
            // object's data.
            if (save == false && ((long)compiledSize != streamSize))
            {
                // Skip to the end of the stored data and
                // return a failure code from serialization.
                stream.SeekAbsolute(streamStart + (long)compiledSize);
                serializeOk = false;
            }

            return serializeOk;
        }
        #endregion
        #region SerializeMember
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion
        #region SerializeMemberFromXml
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            bool serializeOk = true;
            switch (node.Name)
            {
                case "base":
                    {
                        serializeOk       = true;
                        // Each child of the "base" element goes to the base class, and any failing
                        // child clears the result. An empty element leaves it true.
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                            serializeOk &= base.SerializeMemberFromXml(context, childNode);
                        break;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }

            return serializeOk;
        }
        #endregion
        #region SerializeToXml
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool serializeOk = true;
            context.XmlWriter.WriteStartElement(nodeName);

            // The Xref attribute is written only when the object has more than one reference.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            serializeOk &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return serializeOk;
        }
        #endregion
        #endregion
    }
    #endregion
}
