/*
 * Holds an on/off switch, a radius and a sharpness for an edge-preserving blur of ambient
 * occlusion, and moves them between a binary stream and XML. Serialize both saves and loads one
 * sized record: a header word, the class hash, the three fields, then the base class data. On save
 * it goes back and patches the header with the real byte count. In XML the base data comes first
 * under a "base" element, and reading hands that element's children back to the base class.
 */
namespace DRARORO
{
    using System;
    using System.Xml;
    using System.Windows.Forms;
    using DRARORO;
    using System.ComponentModel;

    public class HPAmbientOcclusionBlurParameters : HPSerializable
    {
        private bool _mEnabled;
        /// <summary>
        /// With no initializer on the flag the blur starts disabled; the other defaults are Radius8
        /// and a sharpness of 8.
        /// </summary>
        private HPAmbientOcclusionBlurRadius _mRadius = HPAmbientOcclusionBlurRadius.Radius8;
        private float _mSharpness = 8.000000f;

        /// <summary>
        /// On load Serialize checks the static hash and version, but on save it patches the header
        /// with the instance ClassVersion, so each instance value must match its static twin for a
        /// saved record to load again.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 1991038591; }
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
            get { return 1991038591; }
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
        
        [DisplayName("Enabled")]
        [DescriptionAttribute("To blur the AO with an edge-preserving blur")]
        [PropertySortOrder(0)]
        public bool mEnabled
        {
            get { return _mEnabled; }
            set { _mEnabled = value; }
        }
        [DisplayName("Radius")]
        [DescriptionAttribute("Radius2, Radius4, or Radius8")]
        [PropertySortOrder(1)]
        public HPAmbientOcclusionBlurRadius mRadius
        {
            get { return _mRadius; }
            set { _mRadius = value; }
        }
        [DisplayName("Sharpness")]
        [DescriptionAttribute("The higher, the more the blur preserves edges")]
        [PropertySortOrder(2)]
        [SliderRange(0f, 16f, -1)]
        public float mSharpness
        {
            get { return _mSharpness; }
            set { _mSharpness = value; }
        }

        #region Constructors
        #endregion
        /// <summary>
        /// One routine serves both directions: with save true each Serialize&lt;T&gt; call writes
        /// the ref value, with save false it reads into it, and once a step returns false the later
        /// field steps are skipped.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool lRetVal = true;

            long lStartOffset = stream.GetOffset();
            int lClassHash = StaticClassHashCode;
            // This is a placeholder header with the version in the top 8 bits and a size of 0 in
            // the low 24 bits; a save rewrites it once the size is known.
            UInt32 lVersionAndSize = (StaticClassVersion << 24);

            long lPosition;
            long lSize;
            UInt32 lOldVersion;
            UInt32 lOldSize;

            if (lRetVal) lRetVal = Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
            // On load these hold the stored values; for example, a word of 0x00000014 splits into
            // version 0 and size 20.
            lOldVersion = ((lVersionAndSize >> 24));
            lOldSize = ((lVersionAndSize & 0x00FFFFFF));

            if (lRetVal) lRetVal = Serialize<int>(context, stream, save, ref lClassHash);
            // A wrong version or hash marks failure, so the field reads are skipped and the size
            // check below moves the stream past the record.
            if (!save)
            {
                if (lOldVersion != StaticClassVersion ||
                    lClassHash != StaticClassHashCode)
                {
                    lRetVal = false;
                }
            }

            // Own fields go before base data here, the reverse of the XML order; load must read in
            // exactly the order that save wrote.
            if (lRetVal) lRetVal = Serialize<bool>(context, stream, save, ref _mEnabled);
            if (lRetVal) lRetVal = Serialize<HPAmbientOcclusionBlurRadius>(context, stream, save, ref _mRadius);
            if (lRetVal) lRetVal = Serialize<float>(context, stream, save, ref _mSharpness);

            if (lRetVal) lRetVal = base.Serialize(context, stream, save);

            lPosition = stream.GetOffset();
            lSize = (lPosition - lStartOffset);

            if (save)
            {
                // Because the start offset was taken before the header, the size counts the header
                // too; after overwriting it, return to the end so the next record follows.
                lVersionAndSize = ((ClassVersion << 24) | ((UInt32)lSize));
                stream.SeekAbsolute(lStartOffset);
                Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
                stream.SeekAbsolute(lPosition);
            }

            // If the bytes read differ from the stored size, say 16 read against a recorded 20,
            // the stream moves to start plus 20 and the load reports failure.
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
            switch (memberName)
            {
                case "mEnabled":
                    return Serialize<bool>(context, stream, save, ref _mEnabled);
                case "mRadius":
                    return Serialize<HPAmbientOcclusionBlurRadius>(context, stream, save, ref _mRadius);
                case "mSharpness":
                    return Serialize<float>(context, stream, save, ref _mSharpness);
            }

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            bool lRetVal;
            switch (node.Name)
            {
                case "mEnabled":
                    // These parsers throw on text they cannot read instead of returning false;
                    // Enum.Parse expects a member name such as Radius8, as ToString writes.
                    mEnabled = bool.Parse(node.InnerXml);
                    return true;
                case "mRadius":
                    mRadius = (HPAmbientOcclusionBlurRadius)Enum.Parse(typeof(HPAmbientOcclusionBlurRadius), node.InnerXml);
                    return true;
                case "mSharpness":
                    mSharpness = float.Parse(node.InnerXml);
                    return true;

                case "base":
                    lRetVal = true;
                    foreach (XmlNode lNode in node.ChildNodes)
                    {
                        // &= keeps visiting children after a failure, yet reports false if any
                        // child failed.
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

            // Only objects referenced more than once get an Xref attribute.
            if (this.RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            // lRetVal is just the base result here; the own fields are written even when the base
            // part fails.
            lRetVal = lRetVal && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());
            context.XmlWriter.WriteElementString("mRadius", mRadius.ToString());
            context.XmlWriter.WriteElementString("mSharpness", mSharpness.ToString());
            context.XmlWriter.WriteEndElement();

            return lRetVal;
        }
    }
}
