/*
 * Serializes a message-data type that has no fields of its own. Its binary record is just the
 * version-and-size header word, the type hash and the base class data, and its XML form is an
 * element holding only a base child. The binary method writes the header as a placeholder, patches
 * it with the measured length after the base data, and on load checks the version, hash and
 * length. Member lookups by name, in binary and in XML, go to the base class, apart from the base
 * wrapper element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPMessageData_ExecuteBlockGroupParticleEffect : HPSerializable
    {
        public HPMessageData_ExecuteBlockGroupParticleEffect()
        {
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
            get { return ""; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }

        #region Class static members

        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            // This hash is written into each binary record and compared on load, so a record with
            // a different hash fails.
            get { return -565990820; }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get { return ""; }
        }

        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// Even with no fields of its own, the record keeps the header and hash so the loader can
        /// identify it and know its size.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            long headerOffset = stream.GetOffset();

            int hash = StaticClassHashCode;
            uint found = (StaticClassVersion << 24);
            ret = ret && Serialize(context, stream, save, ref found);

            UInt32 actualVersion = found >> 24;
            UInt32 actualSizeInFile = found & 0x00FFFFFF;

            ret = ret && Serialize(context, stream, save, ref hash);

            if (!save)
            {
                if (actualVersion != StaticClassVersion || hash != StaticClassHashCode)
                    ret = false;
            }

            // The base data is the only body of this record.
            ret = ret && base.Serialize(context, stream, save);

            long trailerOffset = stream.GetOffset();
            long sizeInFile = trailerOffset - headerOffset;

            if (save)
            {
                // For example, if the header, hash and base data take 20 bytes together, the word
                // written is (0 << 24) | 20 = 20.
                found = (ClassVersion << 24) | (uint)sizeInFile;
                stream.SeekAbsolute(headerOffset);
                Serialize(context, stream, save, ref found);

                stream.SeekAbsolute(trailerOffset);
            }

            // A mismatched length moves the stream to the recorded end and reports failure.
            if (!save && actualSizeInFile != sizeInFile)
            {
                stream.SeekAbsolute(headerOffset + actualSizeInFile);
                ret = false;
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // This type has no members of its own, so every name is resolved by the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            string memberName = node.Name;
            bool ret;

            switch (memberName)
            {
                // Each child of the base element is forwarded to the base class, and any single
                // failure makes the result false.
                case "base":
                    ret = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, child);
                    }
                    return ret;

                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            // The element contains only the Xref attribute, when the object is shared, and the
            // base child.
            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret = ret && base.SerializeToXml(context, "base");


            context.XmlWriter.WriteEndElement();
            return ret;
        }
    }
}
