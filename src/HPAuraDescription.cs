using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPAuraDescription : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1199003737; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            get { return "aura"; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return "Aura Description"; }
        }

        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            get { return -1199003737; }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get { return "aura"; }
        }

        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get { return "Aura Description"; }
        }

        [DisplayName("Decay Period")]
        [Description("Time in seconds that it takes for 1 stack of this aura to decay.")]
        [PropertySortOrder(4)]
        public float mDecayPeriod
        {
            get { return _mDecayPeriod; }
            set { _mDecayPeriod = value; }
        }

        [DisplayName("Localized Description")]
        [Description("String table entry for the friendly description of this aura.")]
        [PropertySortOrder(1)]
        public string mDescriptionLocalized
        {
            get { return _mDescriptionLocalized; }
            set { _mDescriptionLocalized = value; }
        }

        [DisplayName("Flags")]
        [Description("Bit field of valid objects recipients for this aura.")]
        [PropertySortOrder(3)]
        [EditAsFlags]
        public HPAuraFlags mFlags
        {
            get { return _mFlags; }
            set { _mFlags = value; }
        }

        [DisplayName("Icon Asset")]
        [Description("Icon asset used to represent this aura in the game.")]
        [PropertySortOrder(2)]
        [SubAssetProperty(true)]
        [FileFilter("Image File ( *.png )|*.png")]
        public string mIcon
        {
            get { return _mIcon; }
            set { _mIcon = value; }
        }

        [DisplayName("Max Stack Size")]
        [Description("Maximum stack size of this aura on a single object.  A max size of zero is infinite.")]
        [PropertySortOrder(7)]
        public float mMaxStackSize
        {
            get { return _mMaxStackSize; }
            set { _mMaxStackSize = value; }
        }

        [DisplayName("Localized Name")]
        [Description("String table entry for the friendly name of this aura.")]
        [PropertySortOrder(0)]
        public string mNameLocalized
        {
            get { return _mNameLocalized; }
            set { _mNameLocalized = value; }
        }

        [DisplayName("On Aura Decay")]
        [Description("Array of effects to apply to the object for each aura stack that decays.")]
        [PropertySortOrder(10)]
        public SerializableList<HPAuraTriggerEffectDescription> mOnAuraDecay
        {
            get { return _mOnAuraDecay; }
            set { _mOnAuraDecay = value; }
        }

        [DisplayName("On Aura Stack")]
        [Description("Array of effects to apply to the object for each aura stack applied.")]
        [PropertySortOrder(9)]
        public SerializableList<HPAuraTriggerEffectDescription> mOnAuraStack
        {
            get { return _mOnAuraStack; }
            set { _mOnAuraStack = value; }
        }

        [DisplayName("On Aura Tick")]
        [Description("Array of effects to apply to the object for each stack each time this aura ticks.")]
        [PropertySortOrder(11)]
        public SerializableList<HPAuraTriggerEffectDescription> mOnAuraTick
        {
            get { return _mOnAuraTick; }
            set { _mOnAuraTick = value; }
        }

        [DisplayName("Particle Effects")]
        [Description("Array of particle effects that are applied to the object affected by this aura.")]
        [PropertySortOrder(12)]
        public SerializableList<HPAuraParticleEffectDescription> mParticleEffects
        {
            get { return _mParticleEffects; }
            set { _mParticleEffects = value; }
        }

        [DisplayName("Persistent Effects")]
        [Description("Array of effects that are applied to the object at all times until the aura is removed.")]
        [PropertySortOrder(8)]
        public SerializableList<HPAuraPersistentEffectDescription> mPersistentEffects
        {
            get { return _mPersistentEffects; }
            set { _mPersistentEffects = value; }
        }

        [DisplayName("Radius")]
        [Description("Radius (in game world units) in which this aura applies its effects.  A radius of zero means this object only.")]
        [PropertySortOrder(6)]
        public float mRadius
        {
            get { return _mRadius; }
            set { _mRadius = value; }
        }

        [DisplayName("Tick Period")]
        [Description("Time in seconds that causes this aura to do its OnAuraTick effects.  A negative period means this aura will never apply its on tick effects.")]
        [PropertySortOrder(5)]
        public float mTickPeriod
        {
            get { return _mTickPeriod; }
            set { _mTickPeriod = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;

            // Do not edit below this line.

            long chunk_start = stream.GetOffset();

            int loadedClassHashCode = (int)StaticClassHashCode;
            uint classVersionAndSize = ((uint)StaticClassVersion << 24);

            if (result) result = Serialize(context, stream, save, ref classVersionAndSize);

            uint loadedClassVersion = (uint)(classVersionAndSize >> 24);
            uint expectedClassSize = (uint)(classVersionAndSize & 0x00ffffff);

            if (result) result = Serialize(context, stream, save, ref loadedClassHashCode);

            if (!save)
            {
                if (loadedClassVersion != StaticClassVersion || loadedClassHashCode != StaticClassHashCode)
                {
                    result = false;
                }
            }

            // Do not edit above this line.

            // Instantiate inlined serializables and stl containers:

            if (_mOnAuraDecay == null) _mOnAuraDecay = new SerializableList<HPAuraTriggerEffectDescription>();
            if (_mOnAuraStack == null) _mOnAuraStack = new SerializableList<HPAuraTriggerEffectDescription>();
            if (_mOnAuraTick == null) _mOnAuraTick = new SerializableList<HPAuraTriggerEffectDescription>();
            if (_mParticleEffects == null) _mParticleEffects = new SerializableList<HPAuraParticleEffectDescription>();
            if (_mPersistentEffects == null) _mPersistentEffects = new SerializableList<HPAuraPersistentEffectDescription>();

            if (result) result = Serialize(context, stream, save, ref _mDecayPeriod);
            if (result) result = Serialize(context, stream, save, ref _mDescriptionLocalized);
            if (result) result = Serialize(context, stream, save, ref _mFlags);
            if (result) result = Serialize(context, stream, save, ref _mIcon);
            if (result) result = Serialize(context, stream, save, ref _mMaxStackSize);
            if (result) result = Serialize(context, stream, save, ref _mNameLocalized);
            if (result) result = Serialize(context, stream, save, ref _mOnAuraDecay);
            if (result) result = Serialize(context, stream, save, ref _mOnAuraStack);
            if (result) result = Serialize(context, stream, save, ref _mOnAuraTick);
            if (result) result = Serialize(context, stream, save, ref _mParticleEffects);
            if (result) result = Serialize(context, stream, save, ref _mPersistentEffects);
            if (result) result = Serialize(context, stream, save, ref _mRadius);
            if (result) result = Serialize(context, stream, save, ref _mTickPeriod);

            if (result) result = base.Serialize(context, stream, save);

            // Chunk size checking:

            long chunk_end = stream.GetOffset();
            long actual_chunk_size = chunk_end - chunk_start;

            if (save)
            {
                classVersionAndSize = (uint)((uint)ClassVersion << 24) | (uint)actual_chunk_size;

                stream.SeekAbsolute((int)chunk_start);
                Serialize(context, stream, save, ref classVersionAndSize);

                stream.SeekAbsolute((int)chunk_end);
            }

            if (!(save) && ((uint)actual_chunk_size) != expectedClassSize)
            {
                stream.SeekAbsolute(chunk_start + expectedClassSize);

                result = false;
            }

            return result;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mDecayPeriod") return HPSerializable.Serialize(context, stream, save, ref _mDecayPeriod);
            if (memberName == "mDescriptionLocalized") return HPSerializable.Serialize(context, stream, save, ref _mDescriptionLocalized);
            if (memberName == "mFlags") return HPSerializable.Serialize(context, stream, save, ref _mFlags);
            if (memberName == "mIcon") return HPSerializable.Serialize(context, stream, save, ref _mIcon);
            if (memberName == "mMaxStackSize") return HPSerializable.Serialize(context, stream, save, ref _mMaxStackSize);
            if (memberName == "mNameLocalized") return HPSerializable.Serialize(context, stream, save, ref _mNameLocalized);
            if (memberName == "mOnAuraDecay") return HPSerializable.Serialize(context, stream, save, ref _mOnAuraDecay);
            if (memberName == "mOnAuraStack") return HPSerializable.Serialize(context, stream, save, ref _mOnAuraStack);
            if (memberName == "mOnAuraTick") return HPSerializable.Serialize(context, stream, save, ref _mOnAuraTick);
            if (memberName == "mParticleEffects") return HPSerializable.Serialize(context, stream, save, ref _mParticleEffects);
            if (memberName == "mPersistentEffects") return HPSerializable.Serialize(context, stream, save, ref _mPersistentEffects);
            if (memberName == "mRadius") return HPSerializable.Serialize(context, stream, save, ref _mRadius);
            if (memberName == "mTickPeriod") return HPSerializable.Serialize(context, stream, save, ref _mTickPeriod);

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;

				case "mDecayPeriod":
					mDecayPeriod = float.Parse(node.InnerXml);
					return true;

				case "mDescriptionLocalized":
					mDescriptionLocalized = node.InnerText;
					return true;

				case "mFlags":
					mFlags = (DRARORO.HPAuraFlags)Enum.Parse(typeof(DRARORO.HPAuraFlags), node.InnerXml);
					return true;

				case "mIcon":
					mIcon = node.InnerText;
					return true;

				case "mMaxStackSize":
					mMaxStackSize = float.Parse(node.InnerXml);
					return true;

				case "mNameLocalized":
					mNameLocalized = node.InnerText;
					return true;

				case "mOnAuraDecay":
					mOnAuraDecay = new SerializableList<HPAuraTriggerEffectDescription>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mOnAuraDecay.Add((DRARORO.HPAuraTriggerEffectDescription)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
					return true;

				case "mOnAuraStack":
					mOnAuraStack = new SerializableList<HPAuraTriggerEffectDescription>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mOnAuraStack.Add((DRARORO.HPAuraTriggerEffectDescription)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
					return true;

				case "mOnAuraTick":
					mOnAuraTick = new SerializableList<HPAuraTriggerEffectDescription>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mOnAuraTick.Add((DRARORO.HPAuraTriggerEffectDescription)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
					return true;

				case "mParticleEffects":
					mParticleEffects = new SerializableList<HPAuraParticleEffectDescription>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mParticleEffects.Add((DRARORO.HPAuraParticleEffectDescription)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
					return true;

				case "mPersistentEffects":
					mPersistentEffects = new SerializableList<HPAuraPersistentEffectDescription>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mPersistentEffects.Add((DRARORO.HPAuraPersistentEffectDescription)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
					return true;

				case "mRadius":
					mRadius = float.Parse(node.InnerXml);
					return true;

				case "mTickPeriod":
					mTickPeriod = float.Parse(node.InnerXml);
					return true;

            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());

            result = result && base.SerializeToXml(context, "base");

            context.XmlWriter.WriteElementString("mDecayPeriod", this.mDecayPeriod.ToString());
            context.XmlWriter.WriteElementString("mDescriptionLocalized", this.mDescriptionLocalized == null ? "" : this.mDescriptionLocalized.ToString());
            context.XmlWriter.WriteElementString("mFlags", this.mFlags.ToString());
            context.XmlWriter.WriteElementString("mIcon", this.mIcon == null ? "" : this.mIcon.ToString());
            context.XmlWriter.WriteElementString("mMaxStackSize", this.mMaxStackSize.ToString());
            context.XmlWriter.WriteElementString("mNameLocalized", this.mNameLocalized == null ? "" : this.mNameLocalized.ToString());
            if (this.mOnAuraDecay != null && this.mOnAuraDecay.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mOnAuraDecay");

                foreach (HPAuraTriggerEffectDescription childObj in this.mOnAuraDecay)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            if (this.mOnAuraStack != null && this.mOnAuraStack.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mOnAuraStack");

                foreach (HPAuraTriggerEffectDescription childObj in this.mOnAuraStack)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            if (this.mOnAuraTick != null && this.mOnAuraTick.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mOnAuraTick");

                foreach (HPAuraTriggerEffectDescription childObj in this.mOnAuraTick)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            if (this.mParticleEffects != null && this.mParticleEffects.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mParticleEffects");

                foreach (HPAuraParticleEffectDescription childObj in this.mParticleEffects)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            if (this.mPersistentEffects != null && this.mPersistentEffects.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mPersistentEffects");

                foreach (HPAuraPersistentEffectDescription childObj in this.mPersistentEffects)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mRadius", this.mRadius.ToString());
            context.XmlWriter.WriteElementString("mTickPeriod", this.mTickPeriod.ToString());

            context.XmlWriter.WriteEndElement();

            return result;
        }

        // Members:

        private float _mDecayPeriod;
        private string _mDescriptionLocalized;
        private HPAuraFlags _mFlags;
        private string _mIcon;
        private float _mMaxStackSize;
        private string _mNameLocalized;
        private SerializableList<HPAuraTriggerEffectDescription> _mOnAuraDecay = new SerializableList<HPAuraTriggerEffectDescription>();
        private SerializableList<HPAuraTriggerEffectDescription> _mOnAuraStack = new SerializableList<HPAuraTriggerEffectDescription>();
        private SerializableList<HPAuraTriggerEffectDescription> _mOnAuraTick = new SerializableList<HPAuraTriggerEffectDescription>();
        private SerializableList<HPAuraParticleEffectDescription> _mParticleEffects = new SerializableList<HPAuraParticleEffectDescription>();
        private SerializableList<HPAuraPersistentEffectDescription> _mPersistentEffects = new SerializableList<HPAuraPersistentEffectDescription>();
        private float _mRadius;
        private float _mTickPeriod;
    }
}
