/*
 * Describes one placed model for the editor: a model file name plus a scale, shown in a property
 * grid and stored either as a binary chunk or as XML. The binary Serialize writes a header word
 * packing version and chunk size, then a type hash, then its own two fields, then the base class's
 * data, and patches the header once the size is known. SerializeMember reads or writes one named
 * field, passing dotted "mScale." paths on to the vector. The XML writer puts base data in a
 * "base" element before the fields, and the reader hands that element's children back to the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPPlacedSingleObjectSettings : HPPlacementOfInterestSettings
    {
        //member variable declarations
        private string _mModelFileName;
        /// <summary>
        /// Left null until first needed; both the mScale getter and Serialize replace null with a
        /// scale of (1, 1, 1).
        /// </summary>
        private HPVector3 _mScale;


        /// <summary>
        /// Fixed type hash written after the header; a loaded chunk must carry this same value or
        /// Serialize returns false.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -667385291; } }

        [Browsable(false)]
        public override UInt32 ClassVersion { get { return (UInt32)0; } }

        [Browsable(false)]
        public override string FileExtension { get { return (string)(""); } }

        [Browsable(false)]
        public override string DisplayName { get { return (string)(""); } }

        /// <summary>
        /// Static twins hide the base class's statics; Serialize compares against these rather than
        /// the virtual ones.
        /// </summary>
        [Browsable(false)]
        public static new int StaticClassHashCode { get { return -667385291; } }

        [Browsable(false)]
        public static new UInt32 StaticClassVersion { get { return (UInt32)0; } }

        [Browsable(false)]
        public static new string StaticFileExtension { get { return (string)(""); } }

        [Browsable(false)]
        public static new string StaticDisplayName { get { return (string)(""); } }


        [PropertySortOrder(0)]
        [FileFilter("Model ( *.mid )|*.mid")]
        [SubAssetProperty(true)]
        [DisplayName("Model"),
        Description("The file name for the model.")]
        public string mModelFileName
        {
            get { return _mModelFileName; }
            set { _mModelFileName = value; }
        }

        [DisplayName("Scale"),
        PropertySortOrder(1),
        Description("")]
        public HPVector3 mScale
        {
            get { if (_mScale == null) _mScale = new HPVector3(1.0F,1.0F,1.0F); return _mScale; }
            set { _mScale = value; }
        }

        /// <summary>
        /// The header packs the version into the top 8 bits and the byte count into the low 24. On
        /// save it is first written with size 0 and rewritten once everything is out. On load, a
        /// wrong version, a wrong hash or a consumed size that differs from the recorded one makes
        /// the call return false.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long offset = stream.GetOffset();

            Int32 thisTypeHashCode = StaticClassHashCode;
            // With version 0 this starts as 0, so the size bits stay empty until the back-patch
            // below.
            UInt32 chunkSizeAndVersion = StaticClassVersion << 24;

            // Serialize in the chunk size and version
            if (success) success = HPSerializable.Serialize<UInt32>(context, stream, save, ref chunkSizeAndVersion);
            // Splits the header: a read value of 0x00000030 gives version 0 and a chunk size of
            // 48.
            UInt32 iReadVersion = chunkSizeAndVersion >> 24;
            UInt32 iReadChunkSize = chunkSizeAndVersion & 0x00FFFFFF;

            // Serialize in the hash code
            if (success) success = HPSerializable.Serialize<Int32>(context, stream, save, ref thisTypeHashCode);

            // If we read the chunk, and both the version and the hash code match the expected values, then we can continue
            if (!save)
            {
                if (iReadVersion != StaticClassVersion || thisTypeHashCode != StaticClassHashCode)
                {
                    // Fail
                    success = false;
                }
            }

            // Gives the scale passed by ref the same (1, 1, 1) default the getter uses, so it is
            // never null here.
            if (_mScale == null) _mScale = new HPVector3(1.0F,1.0F,1.0F);
            // This is the on-disk order: own fields come before the base class's chunk. Reordering
            // them while keeping the same version breaks reading existing data.
            if (success) success = HPSerializable.Serialize(context, stream, save, ref _mModelFileName);
            if (success) success = HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mScale);
            if (success) success = base.Serialize(context, stream, save);


            // Go back and fill in the chunk size
            long currentOffset = stream.GetOffset();
            // Measured from before the header, so the count covers the header and hash as well as
            // the fields.
            Int64 byteCount = currentOffset - offset;
            if (save)
            {
                // Example: 48 bytes written with version 0 gives 0x00000030. The stream is then
                // put back at the end, so later writes follow this chunk instead of overwriting
                // it.
                chunkSizeAndVersion = (ClassVersion << 24) | (UInt32)byteCount;
                stream.SeekAbsolute(offset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref chunkSizeAndVersion);
                stream.SeekAbsolute(currentOffset);
            }
            // If we read the chunk, and the chunk size was different from what we have consumed, then we need to seek to the end of the chunk
            if (!save && (Int64)iReadChunkSize != byteCount)
            {
                // Jumps to the recorded end of the chunk so the caller's next read lines up, even
                // though this object reports failure.
                stream.SeekAbsolute(offset + iReadChunkSize);
                success = false;
            }

            return success;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mModelFileName":
                    return HPSerializable.Serialize(context, stream, save, ref _mModelFileName);
                case "mScale":
                    return HPSerializable.Serialize<HPVector3>(context, stream, save, ref _mScale);
            }
            // Dotted paths go to the vector: "mScale.<name>" loses its 7-character prefix and
            // "<name>" is passed on. The property getter is used so that a null scale first
            // becomes (1, 1, 1).
            if (memberName.StartsWith("mScale."))
                return mScale.SerializeMember(context, memberName.Substring(7), stream, save);
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // Each child of the "base" element goes to the base class. Because of &= every
                // child is still applied after a failure, but the result stays false.
                case "base":
                {
                    bool instanceSuccess = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        instanceSuccess &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return instanceSuccess;
                }
                case "mModelFileName":
                    // An empty element reads back as an empty string, so a null name saved by
                    // SerializeToXml returns as "" rather than null.
                    this.mModelFileName = node.InnerText;
                    return true;
                case "mScale":
                    this.mScale = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // Only objects with more than one reference get an Xref attribute holding their Xref
            // value.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }

            // Base data is written first, inside its own "base" element, which the "base" case in
            // SerializeMemberFromXml reads back. This is the reverse of the binary order, where
            // own fields precede the base.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mModelFileName", (this.mModelFileName == null ? "" : this.mModelFileName));
            if (this.mScale != null)
                HPSerializable.SerializeObjectToXml(context, this.mScale, "mScale");
            context.XmlWriter.WriteEndElement();
            return success;
        }

    };
}
