/*
 * Holds eight item-system settings (award time thresholds, rarity multiplier, extra-strength
 * threshold, playtime estimate, selection weights, effect tints and retry count) with defaults,
 * and converts them to and from a binary HPStream and XML. Binary Serialize writes a version-3
 * header and class hash, then the eight fields in name order, then base data, and patches the
 * header with the final length. Loading rejects records with another version or hash code. Null
 * lists are replaced before binary use. XML writing omits empty lists, so reading such XML leaves
 * those lists as they were.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using FreeImageAPI;

namespace DRARORO
{
    public class ItemSystemSettings : HPSerializable
    {
        [Browsable(false)]
        override public int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
        /// <summary>
        /// Field initializers give a new instance its defaults: 30 minutes, threshold 0.25,
        /// multiplier 3, 600 and 60 for the time thresholds, 5 attempts, and two empty lists.
        /// </summary>
        private float _mAverageMissionPLaytimeMinutes = 30f;
        private float _mItemAwardExtraStrengthThreshold = 0.25f;
        private SerializableList<ItemEffectTint> _mItemEffectTints = new SerializableList<ItemEffectTint>();
        private float _mItemRarityAwardRatioMultiplier = 3f;
        private SerializableList<float> _mItemSelectionWeights = new SerializableList<float>();
        private float _mMaxItemAwardTimeThreshold = 600f;
        private float _mMinItemAwardTimeThreshold = 60f;
        private uint _mNewAwardSelectionAttempts = 5;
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
            get { return -559259780; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // Stored in the header's top byte, and on load a record with any other version fails.
            // This is what keeps a record written with a different field list from being read with
            // this one.
            get { return 3; }
        }
        [Browsable(false)]
        public static string StaticFileExtension
        {
            get { return "itemsystem"; }
        }
        [Browsable(false)]
        public static string StaticDisplayName
        {
            get { return "Item System Settings"; }
        }
        [Description("Average number of minutes of playtime expected per mission.")]
        [DisplayName("Average Mission Playtime Minutes")]
        [PropertySortOrder(4)]
        public float mAverageMissionPLaytimeMinutes { get { return _mAverageMissionPLaytimeMinutes; } set { _mAverageMissionPLaytimeMinutes = value; } }
        [DisplayName("Item Award Extra Strength Threshold")]
        [Description("A larger number increases likelihood that additional strength item is awarded.")]
        [PropertySortOrder(6)]
        [SliderRange(0f, 1f)]
        public float mItemAwardExtraStrengthThreshold { get { return _mItemAwardExtraStrengthThreshold; } set { _mItemAwardExtraStrengthThreshold = value; } }
        [PropertySortOrder(2)]
        [Description("List of tints that we can effect items with")]
        [DisplayName("Item Effect Tints")]
        public SerializableList<ItemEffectTint> mItemEffectTints { get { return _mItemEffectTints; } set { _mItemEffectTints = value; } }
        [DisplayName("Item Rarity Award Ratio Multiplier")]
        [Description("Used to scale award time thresholds; 3 equates to multipliers ( 1,3,9,27)")]
        [PropertySortOrder(5)]
        public float mItemRarityAwardRatioMultiplier { get { return _mItemRarityAwardRatioMultiplier; } set { _mItemRarityAwardRatioMultiplier = value; } }
        [DisplayName("Item Selection Weights")]
        [Description("Weights that are used to select items; correlate with ItemSelectionWeightType in Items.")]
        [PropertySortOrder(3)]
        public SerializableList<float> mItemSelectionWeights { get { return _mItemSelectionWeights; } set { _mItemSelectionWeights = value; } }
        [DisplayName("Max Item Award Time Threshold")]
        [Description("Max time to play before awarding item.")]
        [PropertySortOrder(1)]
        public float mMaxItemAwardTimeThreshold { get { return _mMaxItemAwardTimeThreshold; } set { _mMaxItemAwardTimeThreshold = value; } }
        [DisplayName("Min Item Award Time Threshold")]
        [Description("Min time to play before awarding item.")]
        [PropertySortOrder(0)]
        public float mMinItemAwardTimeThreshold { get { return _mMinItemAwardTimeThreshold; } set { _mMinItemAwardTimeThreshold = value; } }
        [DisplayName("New Award Selection Attempts")]
        [Description("Number of times we randomly try to find a new item that the player doesn't already have.")]
        [PropertySortOrder(7)]
        public uint mNewAwardSelectionAttempts { get { return _mNewAwardSelectionAttempts; } set { _mNewAwardSelectionAttempts = value; } }
        /// <summary>
        /// One body handles save and load. Each Serialize call writes its ref argument when save is
        /// true and fills it when false, so the call order is the binary layout for both
        /// directions.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long startOffset = stream.GetOffset();
            int serializeClassHashCode = StaticClassHashCode;
            // 3 << 24 = 50,331,648 (0x03000000); the low 24 bits stay zero until the length is
            // known.
            uint versionAndLengthInBytes = (StaticClassVersion << 24);
            if (success)
            {
                success = Serialize(context, stream, save, ref versionAndLengthInBytes);
            }
            uint serializeClassVersion = versionAndLengthInBytes >> 24;
            // The low 24 bits are the stored length, up to 16,777,215 bytes.
            uint lengthInBytes = versionAndLengthInBytes & 0xffffff;
            if (success)
            {
                success = Serialize(context, stream, save, ref serializeClassHashCode);
            }
            if (!save)
            {
                // A mismatch leaves success false, so every field read below is skipped.
                if (serializeClassVersion != StaticClassVersion || serializeClassHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }
            // Done before either direction, so the list serializer is never handed a null list,
            // whether saving or loading.
            if (_mItemEffectTints == null) { _mItemEffectTints = new SerializableList<ItemEffectTint>(); }
            if (_mItemSelectionWeights == null) { _mItemSelectionWeights = new SerializableList<float>(); }
            // Fields go in name order and are read back in the same order, so inserting or moving
            // one changes the layout for every record.
            if (success) { success = Serialize(context, stream, save, ref _mAverageMissionPLaytimeMinutes); }
            if (success) { success = Serialize(context, stream, save, ref _mItemAwardExtraStrengthThreshold); }
            if (success) { success = Serialize(context, stream, save, ref _mItemEffectTints); }
            if (success) { success = Serialize(context, stream, save, ref _mItemRarityAwardRatioMultiplier); }
            if (success) { success = Serialize(context, stream, save, ref _mItemSelectionWeights); }
            if (success) { success = Serialize(context, stream, save, ref _mMaxItemAwardTimeThreshold); }
            if (success) { success = Serialize(context, stream, save, ref _mMinItemAwardTimeThreshold); }
            if (success) { success = Serialize(context, stream, save, ref _mNewAwardSelectionAttempts); }
            // Base class data follows this class's fields in binary, whereas XML writes it first.
            if (success) { success = base.Serialize(context, stream, save); }
            long endOffset = stream.GetOffset();
            long calculatedLengthInBytes = endOffset - startOffset;
            if (save)
            {
                // Example: a 120-byte record gives (3 << 24) | 120 = 50,331,768 (0x03000078),
                // which decodes back to version 3 and length 120.
                versionAndLengthInBytes = (ClassVersion << 24) | (uint)(calculatedLengthInBytes);
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref versionAndLengthInBytes);
                stream.SeekAbsolute(endOffset);
            }
            if (!save && lengthInBytes != calculatedLengthInBytes)
            {
                // After a rejected header or a length mismatch, the stream is moved to the end the
                // header records.
                stream.SeekAbsolute(startOffset + lengthInBytes);
                success = false;
            }
            return success;
        }
        /// <summary>
        /// Serializes one field by exact, case-sensitive name, so callers must use spellings such
        /// as mAverageMissionPLaytimeMinutes as they stand. Unmatched names go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mAverageMissionPLaytimeMinutes") { return Serialize(context, stream, save, ref _mAverageMissionPLaytimeMinutes); }
            if (memberName == "mItemAwardExtraStrengthThreshold") { return Serialize(context, stream, save, ref _mItemAwardExtraStrengthThreshold); }
            if (memberName == "mItemEffectTints") { return Serialize(context, stream, save, ref _mItemEffectTints); }
            if (memberName == "mItemRarityAwardRatioMultiplier") { return Serialize(context, stream, save, ref _mItemRarityAwardRatioMultiplier); }
            if (memberName == "mItemSelectionWeights") { return Serialize(context, stream, save, ref _mItemSelectionWeights); }
            if (memberName == "mMaxItemAwardTimeThreshold") { return Serialize(context, stream, save, ref _mMaxItemAwardTimeThreshold); }
            if (memberName == "mMinItemAwardTimeThreshold") { return Serialize(context, stream, save, ref _mMinItemAwardTimeThreshold); }
            if (memberName == "mNewAwardSelectionAttempts") { return Serialize(context, stream, save, ref _mNewAwardSelectionAttempts); }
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
                    // &= processes every base child, and the result is false if any failed.
                    success &= base.SerializeMemberFromXml(context, subNode);
                }
                return success;
            }
            case "mAverageMissionPLaytimeMinutes":
                // Single.Parse throws on text that is not a number. It reads with the current
                // culture, the same culture float.ToString writes with.
                mAverageMissionPLaytimeMinutes = Single.Parse(node.InnerXml);
                return true;
            case "mItemAwardExtraStrengthThreshold":
                mItemAwardExtraStrengthThreshold = Single.Parse(node.InnerXml);
                return true;
            case "mItemEffectTints":
                // A new list replaces the old one, so the XML contents replace the list rather
                // than append to it.
                mItemEffectTints = new SerializableList<ItemEffectTint>();
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    // Each child is turned into an object by SerializeObjectFromXml with null as
                    // the third argument. The cast throws if the result is some other type.
                    mItemEffectTints.Add((ItemEffectTint)HPSerializable.SerializeObjectFromXml(context, subNode, null));
                }
                return true;
            case "mItemRarityAwardRatioMultiplier":
                mItemRarityAwardRatioMultiplier = Single.Parse(node.InnerXml);
                return true;
            case "mItemSelectionWeights":
                mItemSelectionWeights = new SerializableList<float>();
                foreach (XmlNode subNode in node.ChildNodes)
                {
                    // The child element's name is ignored; only its text is parsed.
                    mItemSelectionWeights.Add(Single.Parse(subNode.InnerXml));
                }
                return true;
            case "mMaxItemAwardTimeThreshold":
                mMaxItemAwardTimeThreshold = Single.Parse(node.InnerXml);
                return true;
            case "mMinItemAwardTimeThreshold":
                mMinItemAwardTimeThreshold = Single.Parse(node.InnerXml);
                return true;
            case "mNewAwardSelectionAttempts":
                // UInt32.Parse rejects negative or non-integer text.
                mNewAwardSelectionAttempts = UInt32.Parse(node.InnerXml);
                return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // RefCount and Xref come from the base class, and the attribute is added only when
            // RefCount exceeds one.
            if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mAverageMissionPLaytimeMinutes", mAverageMissionPLaytimeMinutes.ToString());
            context.XmlWriter.WriteElementString("mItemAwardExtraStrengthThreshold", mItemAwardExtraStrengthThreshold.ToString());
            // A null or empty list writes no element at all, and on read the missing element
            // leaves the list unchanged.
            if (mItemEffectTints != null && mItemEffectTints.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mItemEffectTints");
                foreach (ItemEffectTint item in mItemEffectTints)
                {
                    // Each tint element is named after its runtime type, so a subclass instance
                    // keeps its own name.
                    HPSerializable.SerializeObjectToXml(context, item, item.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mItemRarityAwardRatioMultiplier", mItemRarityAwardRatioMultiplier.ToString());
            if (mItemSelectionWeights != null && mItemSelectionWeights.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mItemSelectionWeights");
                foreach (float item in mItemSelectionWeights)
                {
                    // Each weight becomes its own "float" element in list order, which the reader
                    // parses back one by one.
                    context.XmlWriter.WriteElementString("float", item.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mMaxItemAwardTimeThreshold", mMaxItemAwardTimeThreshold.ToString());
            context.XmlWriter.WriteElementString("mMinItemAwardTimeThreshold", mMinItemAwardTimeThreshold.ToString());
            context.XmlWriter.WriteElementString("mNewAwardSelectionAttempts", mNewAwardSelectionAttempts.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }

}
