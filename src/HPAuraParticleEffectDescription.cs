/*
 * Holds one aura particle effect entry (the triggering event, the effect asset name and the node
 * to play it on) and moves it between memory and either a binary HPStream or XML. Binary Serialize
 * writes a header word that packs version and length, then a class hash, the three fields and the
 * base class record, and patches the length afterwards. SerializeMember reaches a single field by
 * name. The XML pair mirrors this layout, nesting the base class's fields inside a "base" element.
 */
using System;
using System.Xml;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO.Compression;
using FreeImageAPI;

namespace DRARORO
{
    public class HPAuraParticleEffectDescription : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode => -0x3658665D;
        [Browsable(false)]
        public override uint ClassVersion => 0;
        [Browsable(false)]
        public override string FileExtension => "";
        [Browsable(false)]
        public override string DisplayName => "";

        [Browsable(false)]
        public static int StaticClassHashCode => -0x3658665D;
        [Browsable(false)]
        public static uint StaticClassVersion => 0;
        [Browsable(false)]
        public static string StaticFileExtension => "";
        [Browsable(false)]
        public static string StaticDisplayName => "";

        [PropertySortOrder(0)]
        [DisplayName("Event Type")]
        [Description("The event that causes this particle effect to play.")]
        public HPAuraParticleEffectEvent mEventType
        {
            get => _mEventType;
            set => _mEventType = value;
        }

        [SubAssetProperty(false)]
        [FileFilter("Particle Effect Description ( *.hpx )|*.hpx")]
        [DisplayName("Particle Effect Asset")]
        [Description("Asset name of the particle effect to play.")]
        [PropertySortOrder(1)]
        public string mParticleEffectAsset
        {
            get => _mParticleEffectAsset;
            set => _mParticleEffectAsset = value;
        }

        [Description("Node to play particle on")]
        [DisplayName("Particle Node")]
        [PropertySortOrder(2)]
        public string mParticleNode
        {
            get => _mParticleNode;
            set => _mParticleNode = value;
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;
            long classStart = stream.GetOffset();
            int hashCode = StaticClassHashCode;
            // The header word keeps the version in the top 8 bits and the length in the low 24.
            // The length starts as zero, a placeholder rewritten once the real length is known.
            uint versionAndLen = StaticClassVersion << 24;
            if (ret) ret &= Serialize(context, stream, save, ref versionAndLen);
            uint versionSave = versionAndLen >> 24;
            uint lenSave = versionAndLen & 0x00FFFFFF;
            if (ret) ret &= Serialize(context, stream, save, ref hashCode);
            // On load, a version or hash mismatch clears ret, so no fields are read and the length
            // check below skips the record.
            if (!save && (versionSave != StaticClassVersion || hashCode != StaticClassHashCode)) ret = false;
            if (ret) ret &= Serialize(context, stream, save, ref _mEventType);
            if (ret) ret &= Serialize(context, stream, save, ref _mParticleEffectAsset);
            if (ret) ret &= Serialize(context, stream, save, ref _mParticleNode);
            // Own fields come first, then the base class's complete record, so classLen covers
            // both.
            if (ret) ret &= base.Serialize(context, stream, save);

            long classEnd = stream.GetOffset();
            long classLen = classEnd - classStart;
            if (save)
            {
                // Example: version 0 and a 42-byte record give 0x0000002A. Lengths above 0xFFFFFF
                // do not fit the 24-bit field.
                versionAndLen = ((ClassVersion << 24) | (uint)classLen);

                // Rewrite the header in place, then return to the end so later writes follow this
                // record.
                stream.SeekAbsolute(classStart);
                Serialize(context, stream, save, ref versionAndLen);
                stream.SeekAbsolute(classEnd);
            }

            // When the bytes consumed differ from the stored length, move to where the stored
            // record ends so the next read starts in the right place, and report failure.
            if (!save && lenSave != classLen)
            {
                stream.SeekAbsolute(classStart + lenSave);
                ret = false;
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Name matching is exact and case sensitive, and unknown names fall through to the
            // base class.
            if (memberName == "mEventType") return Serialize(context, stream, save, ref _mEventType);
            if (memberName == "mParticleEffectAsset") return Serialize(context, stream, save, ref _mParticleEffectAsset);
            if (memberName == "mParticleNode") return Serialize(context, stream, save, ref _mParticleNode);
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // The base element's children are the base class's own fields, each handed to it
                // separately. ret stays true only if every one succeeds.
                case "base":
                    bool ret = true;
                    foreach (XmlNode fieldNode in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, fieldNode);
                    }
                    return ret;
                case "mEventType":
                    // Enum.Parse throws, rather than returning false, on a name that is not a
                    // member of HPAuraParticleEffectEvent.
                    mEventType = (HPAuraParticleEffectEvent)Enum.Parse(typeof(HPAuraParticleEffectEvent), node.InnerXml);
                    return true;
                case "mParticleEffectAsset":
                    mParticleEffectAsset = node.InnerText;
                    return true;
                case "mParticleNode":
                    mParticleNode = node.InnerText;
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Xref is written only for objects counted as referenced more than once.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mEventType", mEventType.ToString());
            // Null strings are written as empty elements, so reading them back gives an empty
            // string rather than null.
            context.XmlWriter.WriteElementString("mParticleEffectAsset", mParticleEffectAsset == null ? "" : mParticleEffectAsset);
            context.XmlWriter.WriteElementString("mParticleNode", mParticleNode == null ? "" : mParticleNode);
            context.XmlWriter.WriteEndElement();
            return ret;
        }

        private HPAuraParticleEffectEvent _mEventType;
        private string _mParticleEffectAsset;
        /// <summary>
        /// Kept when nothing assigns a value, such as XML input without an mParticleNode element.
        /// </summary>
        private string _mParticleNode = "l_hiteffect";
    }
}
