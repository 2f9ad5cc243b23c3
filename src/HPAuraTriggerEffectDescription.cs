/*
 * Describes one effect of an aura trigger: an effect type, a value, a maximum value, an aura asset
 * name and an event asset name. It derives directly from HPSerializable and saves itself as one
 * record: a version-and-length header and a class hash, then its five fields, then the base
 * class's data. A load fails if the version, hash or length does not match. SerializeMember
 * reaches a single field by name. The XML methods write and read the same fields as text elements,
 * with the base class's data nested under a base element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    ///
    /// Class
    ///
    public class HPAuraTriggerEffectDescription : HPSerializable
    {
        //
        // Constructor
        //
        public HPAuraTriggerEffectDescription() { }
        //
        // HPSerializable
        //
        #region HPSerializable
        [Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }
        /// <summary>
        /// The instance overrides return the static values, so the type and any instance agree on
        /// the header values written and checked.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }
        [Browsable(false)]
        public override String FileExtension { get { return StaticFileExtension; } }
        [Browsable(false)]
        public override String DisplayName { get { return StaticDisplayName; } }

        #region Static
        /// <summary>
        /// The class hash is written after the header and must match on load; a change to it makes
        /// existing records of this class unreadable.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -2026194155; } }
        /// <summary>
        /// Version 0 leaves the header's top 8 bits at zero, so after saving the header word is
        /// just the record length.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static String StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static String StaticDisplayName { get { return ""; } }
        #endregion
        /// <summary>
        /// When save is true, each call writes its ref value; otherwise it reads into it. The call
        /// order is the record layout, and once a step fails, result stays false and the rest are
        /// skipped.
        /// </summary>
        protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
        {
            Boolean result = true;

            // Kept so the header can be patched after the body is written, and so a failed load
            // can jump to the record's stored end.
            Int64 start_offset = stream.GetOffset();
            Int32 elemHash = StaticClassHashCode;
            UInt32 elemInfo = StaticClassVersion << 24;


            if (result) result = Serialize<UInt32>(context, stream, save, ref elemInfo);
            // For example, a loaded word of 0x00000030 splits into version 0 and a stored length
            // of 48.
            UInt32 elemVersion = elemInfo >> 24;
            UInt32 elemInitialLength = elemInfo & 0x00FFFFFF;
            if (result) result = Serialize<Int32>(context, stream, save, ref elemHash);

            // On load, a version or hash that differs from this class's values makes result false,
            // which skips every field read.
            if (!save)
            {
                if (elemVersion != StaticClassVersion || elemHash != StaticClassHashCode)
                    result = false;
            }

            // The five fields go in alphabetical order of name, then the base class's data.
            // Changing the order or the set of fields breaks records saved before the change.
            if (result) result = Serialize(context, stream, save, ref _mAuraAsset);
            if (result) result = Serialize(context, stream, save, ref _mEventAsset);
            if (result) result = Serialize<HPAuraTriggerEffect>(context, stream, save, ref _mTriggerType);
            if (result) result = Serialize<Single>(context, stream, save, ref _mValue);
            if (result) result = Serialize<Single>(context, stream, save, ref _mValueMax);
            if (result) result = base.Serialize(context, stream, save);

            Int64 cend_offset = stream.GetOffset();
            // The length counts from the start offset, header included, to the end of the base
            // class's data.
            Int64 length = cend_offset - start_offset;

            if (save)
            {
                // The 24-bit length field holds values below 0x1000000. The stream seeks back to
                // overwrite the placeholder header, then forward again so writing continues after
                // the record.
                elemInfo = (ClassVersion << 24) | (UInt32)length;
                stream.SeekAbsolute(start_offset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref elemInfo);
                stream.SeekAbsolute(cend_offset);
            }

            // A loaded record whose stored length differs from the bytes consumed, including one
            // skipped after a header mismatch, leaves the stream at start plus the stored length
            // and makes the method report failure.
            if (!save && ((Int64)elemInitialLength != length))
            {
                stream.SeekAbsolute(start_offset + (Int64)elemInitialLength);

                result = false;
            }

            return result;

        }
        /// <summary>
        /// Reads or writes one field by property name, with no header. Names other than these five
        /// go to the base class.
        /// </summary>
        public override Boolean SerializeMember(HPSerializationContext context, String memberName, HPStream stream, Boolean save)
        {

            if (memberName == "mAuraAsset") return Serialize(context, stream, save, ref _mAuraAsset);
            if (memberName == "mEventAsset") return Serialize(context, stream, save, ref _mEventAsset);
            if (memberName == "mTriggerType") return Serialize<HPAuraTriggerEffect>(context, stream, save, ref _mTriggerType);
            if (memberName == "mValue") return Serialize<Single>(context, stream, save, ref _mValue);
            if (memberName == "mValueMax") return Serialize<Single>(context, stream, save, ref _mValueMax);

            return base.SerializeMember(context, memberName, stream, save);

        }

        /// <summary>
        /// Sets one field from an XML element whose name matches a property; any other name goes to
        /// the base class's handler.
        /// </summary>
        protected override Boolean SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {

                case "base":
                    {
                        Boolean result = true;

                        // Each child of the base element goes to the base class. The results are
                        // ANDed, so one failure makes the group report false, while the later
                        // children are still applied.
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, node2);
                        }

                        return result;
                    }

                case "mAuraAsset":
                    {
                        mAuraAsset = node.InnerText;
                        return true;
                    }

                case "mEventAsset":
                    {
                        mEventAsset = node.InnerText;
                        return true;
                    }

                case "mTriggerType":
                    {
                        // Enum.Parse expects a name that HPAuraTriggerEffect defines, such as one
                        // written by ToString, and throws otherwise.
                        mTriggerType = (HPAuraTriggerEffect)Enum.Parse(typeof(HPAuraTriggerEffect), node.InnerXml);
                        return true;
                    }

                case "mValue":
                    {
                        // Single.Parse and the matching ToString both use the current culture, so
                        // the written text parses back only under a culture with the same number
                        // format; non-numeric text throws.
                        mValue = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mValueMax":
                    {
                        mValueMax = Single.Parse(node.InnerXml);
                        return true;
                    }
                default:
                    {
                        return base.SerializeMemberFromXml(context, node);
                    }

            }
        }

        /// <summary>
        /// Writes this object as one element named nodeName: the base class under base first, then
        /// the five fields as text elements with the names SerializeMemberFromXml reads.
        /// </summary>
        protected override Boolean SerializeToXml(HPSerializationContext context, String nodeName)
        {
            Boolean result = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Xref is written only when RefCount exceeds 1.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }

            // With result starting true, the base class is always written, and the fields and
            // closing element follow whatever it returns.
            result = result && base.SerializeToXml(context, "base");
            // A null asset name is written as an empty element, and it reads back as "" rather
            // than null.
            context.XmlWriter.WriteElementString("mAuraAsset", (this.mAuraAsset == null ? "" : this.mAuraAsset));
            context.XmlWriter.WriteElementString("mEventAsset", (this.mEventAsset == null ? "" : this.mEventAsset));
            context.XmlWriter.WriteElementString("mTriggerType", this.mTriggerType.ToString());
            context.XmlWriter.WriteElementString("mValue", this.mValue.ToString());
            context.XmlWriter.WriteElementString("mValueMax", this.mValueMax.ToString());
            context.XmlWriter.WriteEndElement();

            return result;
        }
        #endregion


        //
        // Variables
        //

        #region Variables
        private String _mAuraAsset = "";
        private String _mEventAsset = "";
        /// <summary>
        /// default(HPAuraTriggerEffect) is the enum value whose number is zero, and both floats
        /// start at 0. The two asset names above start as empty strings.
        /// </summary>
        private HPAuraTriggerEffect _mTriggerType = default(HPAuraTriggerEffect);
        private Single _mValue = default(Single);
        private Single _mValueMax = default(Single);
        #endregion


        //
        // Properties
        //

        #region Properties

        [DisplayName("Aura Asset")]
        [DropDownListFunction("AMP.FormMain","GetAuraNames")]
        [Description("This entry is used only when the Effect Type is AuraStack or AuraRemove.")]
        [PropertySortOrder(3)]        
        public String mAuraAsset
        {
            // PropertySortOrder values 0 to 4 order the grid as effect type, value, max, aura
            // asset and event asset. This differs from the alphabetical order the record uses.
            get { return _mAuraAsset; }
            set { _mAuraAsset = value; }
        }

        [DisplayName("Event Asset")]
        [Description("Event to play (Only valid for PlayEvent)")]
        [PropertySortOrder(4)]
        public String mEventAsset
        {
            get { return _mEventAsset; }
            set { _mEventAsset = value; }
        }
        [Description("Aura effect type.")]
        [DisplayName("Effect Type")]
        [PropertySortOrder(0)]
        public HPAuraTriggerEffect mTriggerType
        {
            get { return _mTriggerType; }
            set { _mTriggerType = value; }
        }

        [DisplayName("Value")]
        [Description("Value dependent on effect type.  DamageApply = damage to do. HealApply = % starting health to add. AuraStack/Remove = number of stacks to add/remove.")]
        [PropertySortOrder(1)]
        public Single mValue
        {
            // The setters store any value without checking it against the effect type or against
            // the max value.
            get { return _mValue; }
            set { _mValue = value; }
        }
        [DisplayName("Max")]
        [Description("For AuraStack- add up to this max.  Only used for AuraStack")]
        [PropertySortOrder(2)]
        public Single mValueMax
        {
            get { return _mValueMax; }
            set { _mValueMax = value; }
        }
        #endregion
    }
}
