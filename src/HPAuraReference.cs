/*
 * Holds an aura name plus a stack count, a stack cap and a tower-scaling flag, and moves these
 * four values between objects and either a binary HPStream or XML. The binary path writes a packed
 * version-and-size word, the type hash, the four fields in a fixed order and then the base class
 * data, and finally patches the size word once the record length is known. The XML path writes a
 * base child element first and then the fields as text elements; reading dispatches each child
 * element by its name. SerializeMember reads or writes one field by name through the same typed
 * Serialize overloads.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPAuraReference : HPSerializable
    {
        private string _mAura = "";
        private float _mMaxStacks;
        private bool _mScaledForTowers;
        private float _mStacks;
        /// <summary>
        /// The instance properties return the static values, so code holding a base-class reference
        /// still gets this type's hash and version.
        /// </summary>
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
            // This value is written into every binary record and compared when loading, so
            // changing it makes every previously saved record of this type fail to load.
            get { return 305207576; }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            // The version is stored in the top 8 bits of the header word, so it must stay within
            // 0-255, and a different stored value fails the load.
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
        [DropDownListFunction("AMP.FormMain", "GetAuraNames")]
        [PropertySortOrder(0)]
        [DisplayName("Aura")]
        [Description("Aura")]
        public string mAura
        {
            get { return _mAura; }
            set { _mAura = value; }
        }
        [PropertySortOrder(2)]
        [DisplayName("Max Stacks")]
        [Description(".. up to this maximum.  0 = no max")]
        public float mMaxStacks
        {
            get { return _mMaxStacks; }
            set { _mMaxStacks = value; }
        }
        [PropertySortOrder(3)]
        [DisplayName("Auto-Scale for Tower Level")]
        [Description("Scale level 1 = 1x, 2 = 3x, 3 = 7x to stacks/maxstacks")]
        public bool mScaledForTowers
        {
            get { return _mScaledForTowers; }
            set { _mScaledForTowers = value; }
        }
        [PropertySortOrder(1)]
        [DisplayName("Stacks")]
        [Description("Number of stacks of the given aura to apply.")]
        public float mStacks
        {
            get { return _mStacks; }
            set { _mStacks = value; }
        }

        #endregion

        /// <summary>
        /// The record layout is header word, hash, mAura, mMaxStacks, mScaledForTowers, mStacks,
        /// then base data. Save and load share this one method, with save choosing the direction,
        /// so the field order here is the file format.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            // This is the start of the record, used both to patch the header on save and to skip
            // to the record end after a failed load.
            long headerOffset = stream.GetOffset();

            int hash = StaticClassHashCode;
            // On save this is a placeholder with size 0 that is rewritten at the end; on load it
            // is overwritten with the stored word.
            uint found = (StaticClassVersion << 24);
            ret = ret && Serialize(context, stream, save, ref found);

            // For example, a stored word of 0x00000028 gives version 0 and size 40 bytes; a size
            // must fit in 24 bits, which means under 16,777,216 bytes.
            UInt32 actualVersion = found >> 24;
            UInt32 actualSizeInFile = found & 0x00FFFFFF;

            ret = ret && Serialize(context, stream, save, ref hash);

            if (!save)
            {
                // Once ret is false, the && chain below skips every remaining field and the base
                // data, so nothing more is read from the stream.
                if (actualVersion != StaticClassVersion || hash != StaticClassHashCode)
                    ret = false;
            }

            ret = ret && Serialize(context, stream, save, ref _mAura);
            ret = ret && Serialize(context, stream, save, ref _mMaxStacks);
            ret = ret && Serialize(context, stream, save, ref _mScaledForTowers);
            ret = ret && Serialize(context, stream, save, ref _mStacks);


            ret = ret && base.Serialize(context, stream, save);

            long trailerOffset = stream.GetOffset();
            long sizeInFile = trailerOffset - headerOffset;

            if (save)
            {
                // This rewrites the header with the real length measured from headerOffset, then
                // seeks back to the end so the caller continues after this record.
                found = (ClassVersion << 24) | (uint)sizeInFile;
                stream.SeekAbsolute(headerOffset);
                Serialize(context, stream, save, ref found);

                stream.SeekAbsolute(trailerOffset);
            }

            // If the bytes consumed differ from the stored size, the stream jumps to where the
            // stored size says the record ends, which keeps following records aligned, and the
            // load is reported as failed.
            if (!save && actualSizeInFile != sizeInFile)
            {
                stream.SeekAbsolute(headerOffset + actualSizeInFile);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Reads or writes only the named field at the current position, with no header or hash;
        /// names not matched here go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mAura":
                    return Serialize(context, stream, save, ref _mAura);
                case "mMaxStacks":
                    return Serialize(context, stream, save, ref _mMaxStacks);
                case "mScaledForTowers":
                    return Serialize(context, stream, save, ref _mScaledForTowers);
                case "mStacks":
                    return Serialize(context, stream, save, ref _mStacks);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Each call handles one child element; the children of a base element are passed one at a
        /// time to the base class and their results are combined with &amp;=.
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
                case "mAura":
                    {
                        // An empty element yields an empty string here, not null.
                        mAura = node.InnerText;
                        return true;
                    }
                case "mMaxStacks":
                    {
                        // Single.Parse follows the current culture, as does ToString in
                        // SerializeToXml, so reading and writing must use the same culture; text
                        // that cannot be parsed throws FormatException instead of returning false.
                        mMaxStacks = Single.Parse(node.InnerXml);
                        return true;
                    }
                case "mScaledForTowers":
                    {
                        mScaledForTowers = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mStacks":
                    {
                        mStacks = Single.Parse(node.InnerXml);
                        return true;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        /// <summary>
        /// Base data goes under a base child first, whereas the binary layout puts it last; the
        /// element names written here must match the cases in SerializeMemberFromXml.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Only an object whose RefCount exceeds 1 is tagged with an Xref attribute.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret = ret && base.SerializeToXml(context, "base");

            // A null aura is written as an empty string, so it reads back as empty, not null.
            context.XmlWriter.WriteElementString("mAura", mAura == null ? "" : mAura);
            context.XmlWriter.WriteElementString("mMaxStacks", mMaxStacks.ToString());
            context.XmlWriter.WriteElementString("mScaledForTowers", mScaledForTowers.ToString());
            context.XmlWriter.WriteElementString("mStacks", mStacks.ToString());
            context.XmlWriter.WriteEndElement();
            return ret;
        }
    }
}
