/*
 * Holds bloom settings, made up of an on/off flag and five float parameters with non-zero
 * defaults, and moves them between objects and either a binary HPStream or XML. Binary saving
 * writes a version-and-size header word and the type hash, then the six fields in alphabetical
 * name order, then the base class data, and finally seeks back to patch the header with the record
 * length. Loading runs the same method with save set to false and checks the version, hash and
 * length. XML writing emits a base child and one text element per field, and XML reading
 * dispatches on the element name.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPBloomSettings : HPSerializable
    {
        /// <summary>
        /// This defaults to false, so a new instance has bloom off while its other parameters keep
        /// the non-zero defaults set below.
        /// </summary>
        private bool _mBloomEnabled;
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
            // This value is written after the header word and compared on load; any mismatch fails
            // the record.
            get { return -1187899628; }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            // The version is packed into the header's top byte, so it must stay within 0-255.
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
        [DisplayName("Bloom Enabled")]
        [Description("Toggle bloom on and off.")]
        [PropertySortOrder(0)]
        public bool mBloomEnabled
        {
            get { return _mBloomEnabled; }
            set { _mBloomEnabled = value; }
        }
        /// <summary>
        /// The field initializers give a new object these defaults; an XML load overwrites only the
        /// fields whose elements are present, so any missing element keeps its default.
        /// </summary>
        private float _mExposure = 1f;
        /// <summary>
        /// SliderRange bounds only the editor slider; the setter stores any value, including a
        /// loaded value that lies outside the range.
        /// </summary>
        [SliderRange(0.1f, 10, -1)]
        [PropertySortOrder(5)]
        [DisplayName("Camera Exposure")]
        [Description("Exposure of the camera")]
        public float mExposure
        {
            get { return _mExposure; }
            set { _mExposure = value; }
        }
        private float _mHighScale = 2;
        [SliderRange(1, 10, -1)]
        [DisplayName("High Scale")]
        [Description("Affects the intensity of the pixels above the threshold.")]
        [PropertySortOrder(4)]
        public float mHighScale
        {
            get { return _mHighScale; }
            set { _mHighScale = value; }
        }
        private float _mLowScale = 0.15f;
        [SliderRange(0, 1, -1)]
        [PropertySortOrder(3)]
        [DisplayName("Low Scale")]
        [Description("Affects the intensity of the pixels below the threshold.")]
        public float mLowScale
        {
            get { return _mLowScale; }
            set { _mLowScale = value; }
        }
        private float _mScale = 0.5f;
        /// <summary>
        /// PropertySortOrder sets the editor display order (Enabled 0, Threshold 1, Scale 2,
        /// LowScale 3, HighScale 4, Exposure 5), which is independent of the binary field order.
        /// </summary>
        [PropertySortOrder(2)]
        [SliderRange(0f, 2, -1)]
        [DisplayName("Scale")]
        [Description("Affects the amount of the bloom texture that is added into the scene texture.")]
        public float mScale
        {
            get { return _mScale; }
            set { _mScale = value; }
        }
        private float _mThreshold = 0.75f;
        [SliderRange(0f, 3, -1)]
        [DisplayName("Threshold")]
        [Description("Indicates the intensity threshold in which a pixel will be bloomed.")]
        [PropertySortOrder(1)]
        public float mThreshold
        {
            get { return _mThreshold; }
            set { _mThreshold = value; }
        }

        /// <summary>
        /// Each Serialize call writes the field when save is true and reads into it when save is
        /// false, so adding or reordering a field changes the format in both directions and for
        /// files already written.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            // The start offset is kept so the header can be rewritten once the body's length is
            // known.
            long headerOffset = stream.GetOffset();

            int hash = StaticClassHashCode;
            // With version 0 this is 0 on save, a placeholder whose size bits are filled in later.
            uint found = (StaticClassVersion << 24);
            ret = ret && Serialize(context, stream, save, ref found);

            UInt32 actualVersion = found >> 24;
            // The low 24 bits hold the record length counted from headerOffset, which includes the
            // header and the hash; for example, a stored 0x00000030 means 48 bytes.
            UInt32 actualSizeInFile = found & 0x00FFFFFF;

            ret = ret && Serialize(context, stream, save, ref hash);

            if (!save)
            {
                // A mismatch makes ret false, and the && chain then skips all six fields and the
                // base data.
                if (actualVersion != StaticClassVersion || hash != StaticClassHashCode)
                    ret = false;
            }

            ret = ret && Serialize(context, stream, save, ref _mBloomEnabled);
            ret = ret && Serialize(context, stream, save, ref _mExposure);
            ret = ret && Serialize(context, stream, save, ref _mHighScale);
            ret = ret && Serialize(context, stream, save, ref _mLowScale);
            ret = ret && Serialize(context, stream, save, ref _mScale);
            ret = ret && Serialize(context, stream, save, ref _mThreshold);


            // Base data comes after this type's fields, so the recorded size covers both.
            ret = ret && base.Serialize(context, stream, save);

            long trailerOffset = stream.GetOffset();
            long sizeInFile = trailerOffset - headerOffset;

            if (save)
            {
                // The length must be below 2^24 bytes, because a larger value would spill into the
                // version byte.
                found = (ClassVersion << 24) | (uint)sizeInFile;
                stream.SeekAbsolute(headerOffset);
                // This overwrites the placeholder at headerOffset; seeking back to trailerOffset
                // afterwards leaves the stream after this record for the next write.
                Serialize(context, stream, save, ref found);

                stream.SeekAbsolute(trailerOffset);
            }

            // A read that is shorter or longer than the stored length moves the stream to the
            // recorded end and reports failure, so the caller can continue with the next record.
            if (!save && actualSizeInFile != sizeInFile)
            {
                stream.SeekAbsolute(headerOffset + actualSizeInFile);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Reads or writes just one named field at the current position, with no header or hash;
        /// names not matched here fall through to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mBloomEnabled":
                    return Serialize(context, stream, save, ref _mBloomEnabled);
                case "mExposure":
                    return Serialize(context, stream, save, ref _mExposure);
                case "mHighScale":
                    return Serialize(context, stream, save, ref _mHighScale);
                case "mLowScale":
                    return Serialize(context, stream, save, ref _mLowScale);
                case "mScale":
                    return Serialize(context, stream, save, ref _mScale);
                case "mThreshold":
                    return Serialize(context, stream, save, ref _mThreshold);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Called once per child element; the base case unwraps the base element, forwards each
        /// inner element and ANDs the results.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            string memberName = node.Name;
            bool ret;

            switch (memberName)
            {
                case "base":
                    ret = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, child);
                    }
                    return ret;
                case "mBloomEnabled":
                    {
                        // Boolean.Parse accepts True or False in any case, which matches what
                        // bool.ToString writes, and it throws FormatException on any other text.
                        mBloomEnabled = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mExposure":
                    {
                        // Single.Parse here and the float ToString calls in SerializeToXml both
                        // use the current culture, so a file must be read under a culture with the
                        // same decimal separator it was written with.
                        mExposure = Single.Parse(node.InnerXml);
                        return true;
                    }
                case "mHighScale":
                    {
                        mHighScale = Single.Parse(node.InnerXml);
                        return true;
                    }
                case "mLowScale":
                    {
                        mLowScale = Single.Parse(node.InnerXml);
                        return true;
                    }
                case "mScale":
                    {
                        mScale = Single.Parse(node.InnerXml);
                        return true;
                    }
                case "mThreshold":
                    {
                        mThreshold = Single.Parse(node.InnerXml);
                        return true;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        /// <summary>
        /// The output shape is the element named nodeName, an optional Xref attribute, a base
        /// child, then one element per field, using the same names that SerializeMemberFromXml
        /// matches.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Only a shared object, meaning one with RefCount above 1, carries the Xref attribute.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret = ret && base.SerializeToXml(context, "base");

            context.XmlWriter.WriteElementString("mBloomEnabled", mBloomEnabled.ToString());
            context.XmlWriter.WriteElementString("mExposure", mExposure.ToString());
            context.XmlWriter.WriteElementString("mHighScale", mHighScale.ToString());
            context.XmlWriter.WriteElementString("mLowScale", mLowScale.ToString());
            context.XmlWriter.WriteElementString("mScale", mScale.ToString());
            context.XmlWriter.WriteElementString("mThreshold", mThreshold.ToString());
            context.XmlWriter.WriteEndElement();
            return ret;
        }
    }
}
