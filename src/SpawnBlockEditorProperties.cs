/*
 * Holds editor settings for a spawn block: a name, whether it is an entry point and/or an exit
 * point, and which players may kill what spawns from it. These are stored as a binary chunk or as
 * XML. Serialize writes a header word packing version and chunk size, a type hash, the four fields
 * in a fixed order and then the base class's data, and back-fills the size once it is known; on
 * load any mismatch returns false. SerializeMember handles one named field and defers every other
 * name to the base class. The XML methods write base data in a "base" element ahead of the fields,
 * as text that the reader parses back.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO

{
    public class SpawnBlockEditorProperties : BlockEditorProperties
    {
        //member variable declarations
        private bool _mIsEntry = true;
        /// <summary>
        /// Like _mIsEntry this starts true, so a new block is both an entry and an exit until
        /// edited or loaded.
        /// </summary>
        private bool _mIsExit = true;
        private string _mName;
        /// <summary>
        /// Permissions start as Host until changed in the editor or loaded.
        /// </summary>
        private HPPlayerId _mPlayerPermissions = HPPlayerId.Host;

        /// <summary>
        /// Fixed type hash that follows the header in the binary chunk; a loaded value must match
        /// or Serialize returns false.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -1056514915; } }

        [Browsable(false)]
        public override UInt32 ClassVersion { get { return (UInt32)0; } }

        [Browsable(false)]
        public override string FileExtension { get { return (string)(""); } }

        [Browsable(false)]
        public override string DisplayName { get { return (string)(""); } }

        /// <summary>
        /// Hides the base class's static; Serialize checks against these static values, not the
        /// virtual ones.
        /// </summary>
        [Browsable(false)]
        public static new int StaticClassHashCode { get { return -1056514915; } }

        [Browsable(false)]
        public static new UInt32 StaticClassVersion { get { return (UInt32)0; } }

        [Browsable(false)]
        public static new string StaticFileExtension { get { return (string)(""); } }

        [Browsable(false)]
        public static new string StaticDisplayName { get { return (string)(""); } }


        [DisplayName("IsEntry"),
        Description("Is this spawn an entry point?"),
        PropertySortOrder(1)]
        public bool mIsEntry
        {
            get { return _mIsEntry; }
            set { _mIsEntry = value; }
        }

        [Description("Is this spawn an exit point?"),
        DisplayName("IsExit"),
        PropertySortOrder(2)]
        public bool mIsExit
        {
            get { return _mIsExit; }
            set { _mIsExit = value; }
        }

        [DisplayName("Name"),
        Description("Name of this block."),
        PropertySortOrder(0)]
        public string mName
        {
            get { return _mName; }
            set { _mName = value; }
        }

        [DisplayName("Player Ownership"),
        PropertySortOrder(3),
        EditAsFlags,
        Description("Players that have permission to kill mobs that spawn from here.")]
        public HPPlayerId mPlayerPermissions
        {
            get { return _mPlayerPermissions; }
            set { _mPlayerPermissions = value; }
        }

        /// <summary>
        /// Writes or reads one self-describing chunk. The top 8 header bits hold the version and
        /// the low 24 hold the chunk's total byte count. Any failed step stops the field steps that
        /// follow, but the size check at the end still runs.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long offset = stream.GetOffset();

            Int32 thisTypeHashCode = StaticClassHashCode;
            // Starts with the size bits at zero; on save they are filled in after every field is
            // written.
            UInt32 chunkSizeAndVersion = StaticClassVersion << 24;

            // Serialize in the chunk size and version
            if (success) success = HPSerializable.Serialize<UInt32>(context, stream, save, ref chunkSizeAndVersion);
            // Example: a read header of 0x00000050 yields version 0 and a chunk size of 80.
            UInt32 iReadVersion = chunkSizeAndVersion >> 24;
            UInt32 iReadChunkSize = chunkSizeAndVersion & 0x00FFFFFF;

            // Serialize in the hash code
            if (success) success = HPSerializable.Serialize<Int32>(context, stream, save, ref thisTypeHashCode);

            // If we read the chunk, and both the version and the hash code match the expected values, then we can continue
            if (!save)
            {
                // Both the version and the hash must match; otherwise no field is read and the
                // chunk is skipped below.
                if (iReadVersion != StaticClassVersion || thisTypeHashCode != StaticClassHashCode)
                {
                    // Fail
                    success = false;
                }
            }

            // On-disk order is mIsEntry, mIsExit, mName, mPlayerPermissions, then the base data.
            // Changing it without a new version makes old chunks read into the wrong fields.
            if (success) success = HPSerializable.Serialize<bool>(context, stream, save, ref _mIsEntry);
            if (success) success = HPSerializable.Serialize<bool>(context, stream, save, ref _mIsExit);
            if (success) success = HPSerializable.Serialize(context, stream, save, ref _mName);
            if (success) success = HPSerializable.Serialize<HPPlayerId>(context, stream, save, ref _mPlayerPermissions);
            if (success) success = base.Serialize(context, stream, save);


            // Go back and fill in the chunk size
            long currentOffset = stream.GetOffset();
            // Counted from before the header, so the size includes the header and hash words
            // themselves.
            Int64 byteCount = currentOffset - offset;
            if (save)
            {
                // Example: 80 bytes with version 0 gives 0x00000050. The stream is then returned
                // to the end so writing continues after the chunk.
                chunkSizeAndVersion = (ClassVersion << 24) | (UInt32)byteCount;
                stream.SeekAbsolute(offset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref chunkSizeAndVersion);
                stream.SeekAbsolute(currentOffset);
            }
            // If we read the chunk, and the chunk size was different from what we have consumed, then we need to seek to the end of the chunk
            if (!save && (Int64)iReadChunkSize != byteCount)
            {
                // Moves to the end recorded in the header, so the reader stays aligned with the
                // next chunk even when this one did not match.
                stream.SeekAbsolute(offset + iReadChunkSize);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Names must match the property names exactly. Any other name goes to the base class,
        /// which decides the result.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mIsEntry":
                    return HPSerializable.Serialize<bool>(context, stream, save, ref _mIsEntry);
                case "mIsExit":
                    return HPSerializable.Serialize<bool>(context, stream, save, ref _mIsExit);
                case "mName":
                    return HPSerializable.Serialize(context, stream, save, ref _mName);
                case "mPlayerPermissions":
                    return HPSerializable.Serialize<HPPlayerId>(context, stream, save, ref _mPlayerPermissions);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                {
                    // Feeds every child of "base" to the base class. With &= a failed child does
                    // not stop the rest, but it makes the result false.
                    bool instanceSuccess = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        instanceSuccess &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return instanceSuccess;
                }
                case "mIsEntry":
                    // Boolean.Parse accepts "True" or "False" in any case, which is what
                    // bool.ToString writes in SerializeToXml. Any other text throws
                    // FormatException instead of returning false.
                    this.mIsEntry = Boolean.Parse(node.InnerXml);
                    return true;
                case "mIsExit":
                    this.mIsExit = Boolean.Parse(node.InnerXml);
                    return true;
                case "mName":
                    // InnerText decodes entities such as &amp; that WriteElementString produced
                    // when escaping the name.
                    this.mName = node.InnerText;
                    return true;
                case "mPlayerPermissions":
                    // Enum.Parse reads back the name written by ToString in SerializeToXml, or a
                    // numeric string. An unknown name throws ArgumentException rather than
                    // returning false.
                    this.mPlayerPermissions = (HPPlayerId)Enum.Parse(typeof(HPPlayerId), node.InnerXml);
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // Only objects referenced more than once get an Xref attribute holding their Xref
            // value.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }

            // Base data comes first inside a "base" element, matching the "base" case in
            // SerializeMemberFromXml.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mIsEntry", this.mIsEntry.ToString());
            context.XmlWriter.WriteElementString("mIsExit", this.mIsExit.ToString());
            // A null name is written as an empty element and so reads back as "" rather than null.
            context.XmlWriter.WriteElementString("mName", (this.mName == null ? "" : this.mName));
            // Writes the enum's name from ToString, which the Enum.Parse call on load turns back
            // into the value.
            context.XmlWriter.WriteElementString("mPlayerPermissions", this.mPlayerPermissions.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }

    };
}
