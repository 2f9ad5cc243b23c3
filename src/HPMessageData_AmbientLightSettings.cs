/*
 * Message data with no fields of its own. Its binary record holds only a packed version/length
 * header, the class hash code and whatever HPSerializable writes, and its XML holds only a "base"
 * element. Saving writes a placeholder header and patches it with the final length. Loading checks
 * version, hash and length, and on a length mismatch moves the stream past the record.
 */
using System.ComponentModel;
using System.Xml;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace DRARORO
{
    public class HPMessageData_AmbientLightSettings : HPSerializable
    {
        [Browsable(false)]
        override public int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
        [Browsable(false)]
        override public uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
        [Browsable(false)]
        override public string FileExtension
        {
            get { return StaticFileExtension; }
        }
        [Browsable(false)]
        override public string DisplayName
        {
            get { return StaticDisplayName; }
        }
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            // Compared on load with the value read from the stream, where any difference fails the
            // record.
            get { return -311324014; }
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
            bool success = true;
            long startOffset = stream.GetOffset();
            int serializeClassHashCode = StaticClassHashCode;
            // The version goes in bits 24 to 31, and the low 24 bits stay zero until the length is
            // known.
            uint versionAndLengthInBytes = (StaticClassVersion << 24);
            if (success)
            {
                // Writes the placeholder when save is true, and reads the stored header when save
                // is false.
                success = Serialize(context, stream, save, ref versionAndLengthInBytes);
            }
            uint serializeClassVersion = versionAndLengthInBytes >> 24;
            uint lengthInBytes = versionAndLengthInBytes & 0xffffff;
            if (success)
            {
                success = Serialize(context, stream, save, ref serializeClassHashCode);
            }
            if (!save)
            {
                if (serializeClassVersion != StaticClassVersion || serializeClassHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }
            // Runs only if the header and hash were accepted, so a rejected record reads nothing
            // further.
            if (success) { success = base.Serialize(context, stream, save); }
            long endOffset = stream.GetOffset();
            long calculatedLengthInBytes = endOffset - startOffset;
            if (save)
            {
                // Example: a 12-byte record saves as (0 << 24) | 12 = 12. The stream then returns
                // to endOffset so later writes follow this record.
                versionAndLengthInBytes = (ClassVersion << 24) | (uint)(calculatedLengthInBytes);
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref versionAndLengthInBytes);
                stream.SeekAbsolute(endOffset);
            }
            if (!save && lengthInBytes != calculatedLengthInBytes)
            {
                // Moves to the end the header claims, so a mismatched or rejected record does not
                // leave the stream partway through it.
                stream.SeekAbsolute(startOffset + lengthInBytes);
                success = false;
            }
            return success;
        }
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // This class has no members, so every name is handled by the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
            case "base":
            {
                bool success = true;
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    // Each child of the "base" element is one base-class member. &= visits all of
                    // them and reports false if any failed.
                    success &= base.SerializeMemberFromXml(context, subNode);
                }
                return success;
            }
            }
            return base.SerializeMemberFromXml(context, node);
        }
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // RefCount and Xref come from the base class, and the attribute appears only when
            // RefCount exceeds one.
            if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }

}
