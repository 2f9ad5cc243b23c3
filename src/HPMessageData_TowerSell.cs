/*
 * A message type adding nothing to HPMessageData_PropagatedMessage. Its binary record carries a
 * header word, this class's hash and the base data. Its XML element contains only a "base" child.
 * A load succeeds only when the stored version, hash and size all agree with this class and the
 * bytes actually read.
 */
namespace DRARORO
{
    using System;
    using System.Xml;
    using System.Windows.Forms;
    using DRARORO;
    using System.ComponentModel;

    public class HPMessageData_TowerSell : HPMessageData_PropagatedMessage
    {
        /// <summary>
        /// Instance and static values must agree: load checks StaticClassHashCode and
        /// StaticClassVersion, save patches the header with ClassVersion.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 379277299; }
        }
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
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

        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return 379277299; }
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

        #region Constructors
        #endregion
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool lRetVal = true;

            long lStartOffset = stream.GetOffset();
            int lClassHash = StaticClassHashCode;
            // The placeholder holds the version in the top 8 bits and size 0 in the low 24, and is
            // replaced after the body is written.
            UInt32 lVersionAndSize = (StaticClassVersion << 24);

            long lPosition;
            long lSize;
            UInt32 lOldVersion;
            UInt32 lOldSize;

            if (lRetVal) lRetVal = Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
            // For instance, a stored 0x00000014 gives version 0 and size 20.
            lOldVersion = ((lVersionAndSize >> 24));
            lOldSize = ((lVersionAndSize & 0x00FFFFFF));

            if (lRetVal) lRetVal = Serialize<int>(context, stream, save, ref lClassHash);
            // A version or hash mismatch fails the load, so base data is skipped and the size
            // check moves past the record.
            if (!save)
            {
                if (lOldVersion != StaticClassVersion ||
                    lClassHash != StaticClassHashCode)
                {
                    lRetVal = false;
                }
            }

            // This record's whole body is the base class data.
            if (lRetVal) lRetVal = base.Serialize(context, stream, save);

            lPosition = stream.GetOffset();
            lSize = (lPosition - lStartOffset);

            if (save)
            {
                // Write the measured size, header included, over the placeholder, then seek back
                // to where writing ended.
                lVersionAndSize = ((ClassVersion << 24) | ((UInt32)lSize));
                stream.SeekAbsolute(lStartOffset);
                Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
                stream.SeekAbsolute(lPosition);
            }

            // If the bytes read disagree with the stored size, the stream jumps to start plus that
            // size and false is returned.
            if (!save &&
                (lOldSize != (UInt32)lSize))
            {
                stream.SeekAbsolute(lStartOffset + lOldSize);
                lRetVal = false;
            }

            return lRetVal;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
                // Every member name goes to the base class, since this class declares none.
                return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            bool lRetVal;
            switch (node.Name)
            {

                case "base":
                    lRetVal = true;
                    foreach (XmlNode lNode in node.ChildNodes)
                    {
                        // &= keeps going through all children after one fails and still returns
                        // false.
                        lRetVal &= base.SerializeMemberFromXml(context, lNode);
                    }
                    return lRetVal;
            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool lRetVal = true;
            context.XmlWriter.WriteStartElement(nodeName);

            // Only an object with more than one reference gets an Xref attribute.
            if (this.RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            lRetVal = lRetVal && base.SerializeToXml(context, "base");

            context.XmlWriter.WriteEndElement();

            return lRetVal;
        }
    }
}
