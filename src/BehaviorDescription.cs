/*
 * Adds no data of its own. It wraps the base HPSerializable content in a size-prefixed binary
 * block and a "base" XML element. Serialize writes a 32-bit header (version in the top 8 bits,
 * block size in the low 24) and the class hash, then the base data, then back-patches the header
 * with the measured size. Loading checks the version, the hash and the size, and SerializeToXml
 * and SerializeMemberFromXml mirror each other through the "base" element.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace DRARORO
{
    public  class BehaviorDescription : HPSerializable
    {
        #region DRARORO Inherited Class Implementation

        /// <summary>
        /// Hidden from the property grid. Serialize compares what it reads against the static form,
        /// and uses the instance form when it rewrites the header.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 366468699; } }
        [Browsable(false)]
        public override int ClassHashCode { get { return 366468699; } }

        [Browsable(false)]
        public static uint StaticClassVersion { get { return 2; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 2; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            long offset = stream.GetOffset();

            int hashCode = StaticClassHashCode;
            // Placeholder header with the version in the top byte and a size of zero. For version
            // 2 it starts as 0x02000000.
            UInt32 classVersion = StaticClassVersion << 24;

            if (ret)
                ret = Serialize<UInt32>(context, stream, save, ref classVersion);
            // On load these split the header just read; on save they only echo the placeholder.
            UInt32 versionRead = classVersion >> 24;
            UInt32 sizeRead = (classVersion & 0x00ffffff);

            if (ret)
                ret = Serialize<int>(context, stream, save, ref hashCode);

            if (!save)
            {
                // A wrong version or hash skips the base data. The size check below then moves the
                // stream to the recorded block end if the lengths differ.
                if (versionRead != StaticClassVersion || hashCode != StaticClassHashCode)
                    ret = false;
            }

            if (ret)
                ret = base.Serialize(context, stream, save);

            long currentOffset = stream.GetOffset();
            long size = currentOffset - offset;

            if (save)
            {
                // Back-patch: a 0x40-byte block at version 2 is rewritten as 0x02000040, and the
                // stream returns to the block's end.
                classVersion = ClassVersion << 24 | (UInt32)(size);
                stream.SeekAbsolute(offset);
                Serialize<UInt32>(context, stream, save, ref classVersion);
                stream.SeekAbsolute(currentOffset);
            }

            // Jumping to the recorded end keeps whatever follows aligned, even though this block
            // failed.
            if (!save && sizeRead != (UInt32)size)
            {
                stream.SeekAbsolute(offset + sizeRead);
                ret = false;	
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // Unpacks the wrapper written by SerializeToXml. A failing child makes the result
                // false, but the later children are still read.
                case "base":
                    bool ret = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return ret;
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;
            context.XmlWriter.WriteStartElement(nodeName);

            // Only objects whose RefCount exceeds 1 get an Xref attribute.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            ret = ret && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return ret;
        }

        #endregion
    }
}
