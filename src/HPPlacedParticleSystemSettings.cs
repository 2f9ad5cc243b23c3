/*
 * Holds placement settings for a particle effect on top of HPPlacementOfInterestSettings. The
 * fields are an effect name, a scale, a repeat flag, minimum and maximum spawn delays, a spawn
 * radius and a radius-visibility flag. Binary Serialize frames these seven fields and the base
 * fields with a header word (version in the top 8 bits, block size in the low 24) and the class
 * hash. It patches the header after saving, once the size is known. SerializeMember reaches one
 * field by its property name. The XML pair writes each field as a child element and nests the base
 * fields under "base".
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
    public class HPPlacedParticleSystemSettings : HPPlacementOfInterestSettings
    {
        #region Overridables
        [Browsable(false)]
        public override int ClassHashCode { get { return 2013164141; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }
        #endregion

        #region Statics
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 2013164141; } }
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion

        [Description("The maximum amount of time to wait to ( re )spawn this effect.  This is ignored if RepeatEffect is false."), DisplayName("Max Spawn Delay")]
        [SliderRange(0, 0x3E8, -1), PropertySortOrder(4)]
        public Single mMaxSpawnDelay { get { return (_mMaxSpawnDelay); } set { _mMaxSpawnDelay = value; } }
        private Single _mMaxSpawnDelay = 0;

        [Description("The minimum amount of time to wait to ( re )spawn this effect.  This is ignored if RepeatEffect is false."), DisplayName("Min Spawn Delay")]
        [SliderRange(0, 1000, -1), PropertySortOrder(3)]
        public Single mMinSpawnDelay { get { return (_mMinSpawnDelay); } set { _mMinSpawnDelay = value; } }
        private Single _mMinSpawnDelay = 0;

        [Description("Name of the HPEffect"), DisplayName("Name"), PropertySortOrder(0)]
        public String mParticleEffectName { get { return (_mParticleEffectName); } set { _mParticleEffectName = value; } }
        private String _mParticleEffectName;

        [Description("Draw a circle where the radius is ( only when the radius is greater than 0. )"), DisplayName("Radius Visible"), PropertySortOrder(6)]
        public Boolean mRadiusVisible { get { return (_mRadiusVisible); } set { _mRadiusVisible = value; } }
        private Boolean _mRadiusVisible = false;
        
        [Description("When true, we treat this effect as a non-looping effect and we start ( and then restart ) it based on the times below.  This is for one shot effects only!"), DisplayName("RepeatEffect"), PropertySortOrder(2)]
        public Boolean mRepeatEffect { get { return (_mRepeatEffect); } set { _mRepeatEffect = value; } }
        private Boolean _mRepeatEffect = false;

        [Description("The scale of the effect."), DisplayName("Scale")]
        [SliderRange(0.01f, 100, -1), PropertySortOrder(1)]
        public Single mScale { get { return (_mScale); } set { _mScale = value; } }
        /// <summary>
        /// Scale is the only field whose default is neither zero nor false.
        /// </summary>
        private Single _mScale = 1.0f;

        [Description("We offset the effect to be at a random position in the radius of a circle around z.  NOTE: This will only work on flat areas, like water."), DisplayName("Position Radius")]
        [SliderRange(0, 1000, -1), PropertySortOrder(5)]
        public Single mSpawnRadius { get { return (_mSpawnRadius); } set { _mSpawnRadius = value; } }
        private Single _mSpawnRadius = 0;

        protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
        {
            Boolean wPass = true;

            Int64 wClassStart = stream.GetOffset();
            Int32 wClassHashCode = StaticClassHashCode;
            // Placeholder header with a size of 0; on load the ref call replaces it with the
            // stored word, which is then split into version and size.
            UInt32 wVersion = StaticClassVersion << 24;
            if (wPass)
                wPass = Serialize(context, stream, save, ref wVersion);
            UInt32 wVersion8bits = (wVersion >> 24);
            UInt32 wOriginalSize24bits = (wVersion & 0x00FFFFFF);
            if (wPass)
                wPass = Serialize(context, stream, save, ref wClassHashCode);
            if (!save)
            {
                // A mismatch fails the read; the field and base calls below are then skipped, but
                // the size check still runs.
                if (wVersion8bits != StaticClassVersion || wClassHashCode != StaticClassHashCode)
                    wPass = false;
            }

            // Fields go in alphabetical order of name, not in the PropertySortOrder used for
            // display. Load reads the same sequence, and since the stream has no tags, any
            // reordering or insertion breaks existing data.
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mMaxSpawnDelay);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mMinSpawnDelay);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mParticleEffectName);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mRadiusVisible);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mRepeatEffect);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mScale);
            if (wPass)
                wPass = Serialize(context, stream, save, ref _mSpawnRadius);
            // Derived fields come before the base fields in the block, so the base data starts
            // right after mSpawnRadius.
            if (wPass)
                wPass = base.Serialize(context, stream, save);

            Int64 wClassEnd = stream.GetOffset();
            Int64 wClassBytes = (wClassEnd - wClassStart);
            if (save)
            {
                // update the version
                wVersion = (ClassVersion << 24) | ((UInt32)wClassBytes);
                stream.SeekAbsolute(wClassStart);
                // Rewrites the same header slot in place, then returns to the end so that later
                // data follows this block.
                Serialize(context, stream, save, ref wVersion);
                stream.SeekAbsolute(wClassEnd);
            }
            // On load, the bytes actually consumed must equal the stored size; otherwise the
            // stream jumps to the declared end and the read fails.
            if (!save && (Int64)wOriginalSize24bits != wClassBytes)
            {
                stream.SeekAbsolute(wClassStart + wOriginalSize24bits);
                wPass = false;
            }
            return (wPass);
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Each key is the public property name; any name not listed here is passed to the base
            // class.
            if (memberName == "mMaxSpawnDelay")
            {
                return Serialize(context, stream, save, ref _mMaxSpawnDelay);
            }
            if (memberName == "mMinSpawnDelay")
            {
                return Serialize(context, stream, save, ref _mMinSpawnDelay);
            }
            if (memberName == "mParticleEffectName")
            {
                return Serialize(context, stream, save, ref _mParticleEffectName);
            }
            if (memberName == "mRadiusVisible")
            {
                return Serialize(context, stream, save, ref _mRadiusVisible);
            }
            if (memberName == "mRepeatEffect")
            {
                return Serialize(context, stream, save, ref _mRepeatEffect);
            }
            if (memberName == "mScale")
            {
                return Serialize(context, stream, save, ref _mScale);
            }
            if (memberName == "mSpawnRadius")
            {
                return Serialize(context, stream, save, ref _mSpawnRadius);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override Boolean SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    Boolean wPass = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        // &= keeps going after a failed child, so every child of "base" is offered
                        // to the base class.
                        wPass &= base.SerializeMemberFromXml(context, child);
                    }
                    return (wPass);
                case "mMaxSpawnDelay":
                    // Single.Parse and Boolean.Parse throw on malformed text rather than returning
                    // false; Boolean.Parse accepts the "True"/"False" that Boolean.ToString
                    // writes.
                    mMaxSpawnDelay = Single.Parse(node.InnerXml);
                    return (true);
                case "mMinSpawnDelay":
                    mMinSpawnDelay = Single.Parse(node.InnerXml);
                    return (true);
                case "mParticleEffectName":
                    // InnerText is used for the string, so entity-escaped characters come back
                    // decoded.
                    mParticleEffectName = node.InnerText;
                    return (true);
                case "mRadiusVisible":
                    mRadiusVisible = Boolean.Parse(node.InnerXml);
                    return (true);
                case "mRepeatEffect":
                    mRepeatEffect = Boolean.Parse(node.InnerXml);
                    return (true);
                case "mScale":
                    mScale = Single.Parse(node.InnerXml);
                    return (true);
                case "mSpawnRadius":
                    mSpawnRadius = Single.Parse(node.InnerXml);
                    return (true);
                default:
                    break;
            }
            return (base.SerializeMemberFromXml(context, node));
        }

        protected override Boolean SerializeToXml(HPSerializationContext context, String nodeName)
        {
            Boolean wPass = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            // The base fields are written first, inside a "base" element that
            // SerializeMemberFromXml unwraps; wPass starts true, so this call is always made.
            wPass = wPass && base.SerializeToXml(context, "base");
            // Numbers are converted with ToString under the current culture and parsed back with
            // the current culture, so the XML reads back correctly only under a culture with the
            // same number format.
            context.XmlWriter.WriteElementString("mMaxSpawnDelay", this.mMaxSpawnDelay.ToString());
            context.XmlWriter.WriteElementString("mMinSpawnDelay", this.mMinSpawnDelay.ToString());
            // A null name is written as empty and reads back as an empty string, not as null.
            context.XmlWriter.WriteElementString("mParticleEffectName", (this.mParticleEffectName == null ? "" : this.mParticleEffectName));
            context.XmlWriter.WriteElementString("mRadiusVisible", this.mRadiusVisible.ToString());
            context.XmlWriter.WriteElementString("mRepeatEffect", this.mRepeatEffect.ToString());
            context.XmlWriter.WriteElementString("mScale", this.mScale.ToString());
            context.XmlWriter.WriteElementString("mSpawnRadius", this.mSpawnRadius.ToString());

            context.XmlWriter.WriteEndElement();
            return (wPass);
        }
    }
}
