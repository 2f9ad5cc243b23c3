/*
 * Stores a set of health-bar settings: an on/off flag, length, height, height above the mob, two
 * border proportions, a logarithm base, a stealth alpha and seven colours. These settings are
 * saved and loaded in two forms. Serialize handles the binary form: a packed version/size header,
 * the class hash, every field in a fixed order and then the base class, with the header's size
 * patched in after saving. SerializeMember reads or writes one field by name, or passes a dotted
 * path on to a colour. SerializeToXml writes one element per field, and SerializeMemberFromXml
 * reads them back one node at a time. Colour fields stay null until a getter or Serialize gives
 * them a default.
 */
using System;

namespace DRARORO
{
    /// <summary>
    /// Binary loading depends on fields being read in exactly the order Serialize writes them, so
    /// Serialize, SerializeMember and the two XML methods must list the same fields.
    /// </summary>
    public class MobHealthBarDescription : HPSerializable
    {
        /// <summary>
        /// The numeric defaults here apply to a new instance. They survive a load only when reading
        /// stops before their field is reached.
        /// </summary>
        bool _mHealthBarsEnabled = true;
        float _mHealthBarLength = 10.0f;
        float _mHealthBarHeight = 1.0f;
        float _mHealthBarHeightAboveMob = 5.0f;
        float _mBorderThicknessRelativeToHeight = 0.08333f;
        float _mShieldBorderThicknessRelativeToHeight = 0.08333f;
        float _mHealthBarLogBase = 1.5f;
        /// <summary>
        /// Colour backing fields start null. The getters and Serialize each replace a null with a
        /// new default colour, so a getter never returns null.
        /// </summary>
        HPColor _mBackgroundColor;
        HPColor _mBorderColor;
        HPColor _mForegroundColor;
        HPColor _mForegroundColorHalf;
        HPColor _mForegroundColorDamaged;
        HPColor _mShieldForegroundColor;
        HPColor _mShieldBorderColor;
        float _mStealthedAlpha = 1.0f;

        /// <summary>
        /// Browsable(false) keeps these bookkeeping properties out of a PropertyGrid. ClassHashCode
        /// and ClassVersion return the same constants as the static versions below.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return unchecked((int)0xE335FF64); }
        }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            // Serialize packs this version into the top 8 bits of the header. A loaded record with
            // any other version is rejected.
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return ""; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }

        /// <summary>
        /// static new hides the base type's static property of the same name, so
        /// MobHealthBarDescription.StaticClassHashCode yields this type's constant. Serialize
        /// checks a loaded hash against this static value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static new int StaticClassHashCode
        {
            get { return unchecked((int)0xE335FF64); }
        }

        [System.ComponentModel.Browsable(false)]
        public static new uint StaticClassVersion
        {
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false)]
        public static new string StaticFileExtension
        {
            get { return ""; }
        }

        [System.ComponentModel.Browsable(false)]
        public static new string StaticDisplayName
        {
            get { return ""; }
        }

        /// <summary>
        /// The DisplayName, Description and sort-order attributes shape how this appears in an
        /// editor grid. The setter itself stores any float without clamping it to 0–1.
        /// </summary>
        [System.ComponentModel.DisplayName("Stealthed Alpha")]
        [System.ComponentModel.Description("How much stealthed bars are alpha'd.")]
        [PropertySortOrder(14)]
        [SliderRange(0.0f, 1.0f, -1)]
        public float mStealthedAlpha
        {
            get { return _mStealthedAlpha; }
            set { _mStealthedAlpha = value; }
        }

        [System.ComponentModel.DisplayName("Health background color")]
        [System.ComponentModel.Description("Health background color.")]
        [PropertySortOrder(8)]
        public HPColor mBackgroundColor
        {
            // Creates the default colour on first read. Callers, including the dotted paths in
            // SerializeMember, therefore get an object even when nothing was loaded or a null was
            // assigned.
            get
            {
                if (_mBackgroundColor == null)
                {
                    _mBackgroundColor = new HPColor(0.0f, 0.0f, 0.0f, 0.3f);
                }

                return _mBackgroundColor;
            }
            // Assigning null is accepted; the next get, or the next Serialize call, recreates the
            // default.
            set { _mBackgroundColor = value; }

        }

        [System.ComponentModel.DisplayName("Border color")]
        [System.ComponentModel.Description("Border color.")]
        [PropertySortOrder(7)]
        public HPColor mBorderColor
        {
            get
            {
                if (_mBorderColor == null)
                {
                    _mBorderColor = new HPColor(0.0f, 0.0f, 0.0f, 0.6f);
                }

                return _mBorderColor;
            }
            set { _mBorderColor = value; }
        }

        [System.ComponentModel.DisplayName("Health bar border relative to height")]
        [System.ComponentModel.Description("Health bar border relative to height proportion")]
        [PropertySortOrder(4)]
        public float mBorderThicknessRelativeToHeight
        {
            get { return _mBorderThicknessRelativeToHeight; }
            set { _mBorderThicknessRelativeToHeight = value; }
        }

        [System.ComponentModel.DisplayName("Health foreground color")]
        [System.ComponentModel.Description("Health foreground color.")]
        [PropertySortOrder(9)]
        public HPColor mForegroundColor
        {
            get
            {
                if (_mForegroundColor == null)
                {
                    _mForegroundColor = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);
                }

                return _mForegroundColor;
            }
            set { _mForegroundColor = value; }
        }

        [System.ComponentModel.DisplayName("Health foreground color dmg")]
        [System.ComponentModel.Description("Health foreground color damaged.")]
        [PropertySortOrder(11)]
        public HPColor mForegroundColorDamaged
        {
            get
            {
                // This default has the same values as mForegroundColor and mForegroundColorHalf,
                // but each getter makes its own instance, so changing one colour does not change
                // the others.
                if (_mForegroundColorDamaged == null)
                {
                    _mForegroundColorDamaged = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);
                }

                return _mForegroundColorDamaged;
            }
            set { _mForegroundColorDamaged = value; }
        }

        [System.ComponentModel.DisplayName("Health foreground color half")]
        [System.ComponentModel.Description("Health foreground color halfed.")]
        [PropertySortOrder(10)]
        public HPColor mForegroundColorHalf
        {
            get
            {
                if (_mForegroundColorHalf == null)
                {
                    _mForegroundColorHalf = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);
                }

                return _mForegroundColorHalf;
            }
            set { _mForegroundColorHalf = value; }
        }

        [System.ComponentModel.DisplayName("Health bar height")]
        [System.ComponentModel.Description("Health bar height in db units")]
        [PropertySortOrder(2)]
        public float mHealthBarHeight
        {
            get { return _mHealthBarHeight; }
            set { _mHealthBarHeight = value; }
        }

        [System.ComponentModel.DisplayName("Health bar height above mob")]
        [System.ComponentModel.Description("Health bar height above mob in db units")]
        [PropertySortOrder(3)]
        public float mHealthBarHeightAboveMob
        {
            get { return _mHealthBarHeightAboveMob; }
            set { _mHealthBarHeightAboveMob = value; }
        }

        [System.ComponentModel.DisplayName("Health bar length")]
        [System.ComponentModel.Description("Health bar length scale")]
        [PropertySortOrder(1)]
        public float mHealthBarLength
        {
            get { return _mHealthBarLength; }
            set { _mHealthBarLength = value; }
        }

        [System.ComponentModel.DisplayName("Health bar logarithm for health")]
        [System.ComponentModel.Description("Health bar width logarithm")]
        [PropertySortOrder(6)]
        public float mHealthBarLogBase
        {
            get { return _mHealthBarLogBase; }
            set { _mHealthBarLogBase = value; }
        }

        [System.ComponentModel.DisplayName("Health bars enabled")]
        [System.ComponentModel.Description("Set to enable health bars.")]
        [PropertySortOrder(0)]
        public bool mHealthBarsEnabled
        {
            get { return _mHealthBarsEnabled; }
            set { _mHealthBarsEnabled = value; }
        }

        [System.ComponentModel.DisplayName("Shield border color")]
        [System.ComponentModel.Description("Shield border color.")]
        [PropertySortOrder(13)]
        public HPColor mShieldBorderColor
        {
            get
            {
                if (_mShieldBorderColor == null)
                {
                    // Both shield colours default to the same values, as separate objects.
                    _mShieldBorderColor = new HPColor(0.0f, 0.0f, 1.0f, 0.6f);
                }

                return _mShieldBorderColor;
            }
            set { _mShieldBorderColor = value; }
        }

        [System.ComponentModel.DisplayName("Shielded border relative to height")]
        [System.ComponentModel.Description("Shielded bar border relative to height proportion")]
        [PropertySortOrder(5)]
        public float mShieldBorderThicknessRelativeToHeight
        {
            get { return _mShieldBorderThicknessRelativeToHeight; }
            set { _mShieldBorderThicknessRelativeToHeight = value; }
        }

        [System.ComponentModel.DisplayName("Shield foreground color")]
        [System.ComponentModel.Description("Shield foreground color.")]
        [PropertySortOrder(12)]
        public HPColor mShieldForegroundColor
        {
            get
            {
                if (_mShieldForegroundColor == null)
                {
                    _mShieldForegroundColor = new HPColor(0.0f, 0.0f, 1.0f, 0.6f);
                }

                return _mShieldForegroundColor;
            }
            set { _mShieldForegroundColor = value; }
        }

        /// <summary>
        /// One body handles both directions: when save is true, each HPSerializable.Serialize call
        /// writes its ref argument, otherwise it reads into it. After the first failure every later
        /// field call is skipped, but the header work at the end still runs.
        /// </summary>
        protected override bool Serialize(
            HPSerializationContext context,
            HPStream stream,
            bool save)
        {
            bool success = true;

            // The recorded size is measured from this offset, so it covers the header and hash as
            // well as the fields and base data.
            long initialOffset = stream.GetOffset();

            int classHashCode = StaticClassHashCode;

            // In the header, the version sits in the top 8 bits and the size in the low 24. On
            // save this first write is a placeholder with size 0, rewritten once the real size is
            // known. On load the stored header replaces it. Example: version 0 and a span of 144
            // gives 0x00000090.
            uint classEntry = (uint)(StaticClassVersion << 24);
            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classEntry);

            // These decoded values matter only on load; on save they just reflect the placeholder.
            uint classVersion = (uint)((classEntry >> 24) & 0xff);
            uint classSize = ((classEntry & 0x00FFFFFF));

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classHashCode);

            // A version or hash mismatch sets failure, so every field read and the base call are
            // skipped. The size check at the end then decides where the stream is left.
            if (!save)
            {
                if (classVersion != StaticClassVersion ||
                    classHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }

            // Nulls are filled before the field calls, so each colour passed by ref is non-null
            // whether saving or loading.
            if (_mBackgroundColor == null)
                _mBackgroundColor = new HPColor(0.0f, 0.0f, 0.0f, 0.3f);

            if (_mBorderColor == null)
                _mBorderColor = new HPColor(0.0f, 0.0f, 0.0f, 0.6f);

            if (_mForegroundColor == null)
                _mForegroundColor = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);

            if (_mForegroundColorDamaged == null)
                _mForegroundColorDamaged = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);

            if (_mForegroundColorHalf == null)
                _mForegroundColorHalf = new HPColor(1.0f, 0.0f, 0.0f, 0.6f);

            if (_mShieldBorderColor == null)
                _mShieldBorderColor = new HPColor(0.0f, 0.0f, 1.0f, 0.6f);

            if (_mShieldForegroundColor == null)
                _mShieldForegroundColor = new HPColor(0.0f, 0.0f, 1.0f, 0.6f);

            // This sequence is the stored layout: alphabetical by property name, then base data.
            // Loading reads in the same sequence. Adding, removing or reordering a line changes
            // the format, and records written in the old order would be read under the new one
            // unless the version differs.
            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mBackgroundColor);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mBorderColor);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mBorderThicknessRelativeToHeight);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mForegroundColor);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mForegroundColorDamaged);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mForegroundColorHalf);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mHealthBarHeight);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mHealthBarHeightAboveMob);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mHealthBarLength);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mHealthBarLogBase);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mHealthBarsEnabled);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mShieldBorderColor);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mShieldBorderThicknessRelativeToHeight);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mShieldForegroundColor);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mStealthedAlpha);

            // The base class's data goes inside this same record, so the recorded size covers it
            // too.
            if (success)
                success = base.Serialize(context, stream, save);

            long finalOffset = stream.GetOffset();
            // size is the whole span this call wrote or consumed, header included.
            long size = (finalOffset - initialOffset);
            // The stream is rewound to overwrite the placeholder header with the real size. It is
            // then moved back to the end so whatever follows is written after this record rather
            // than over it.
            if (save)
            {
                classEntry = (uint)(ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(initialOffset);
                HPSerializable.Serialize(context, stream, save, ref classEntry);

                // Without this seek the stream would be left just after the header, in the middle
                // of the record.
                stream.SeekAbsolute(finalOffset);
            }

            if (!save)
            {
                // If the bytes consumed differ from the stored size, for example when reading
                // stopped early after a mismatch, the stream jumps to the end of the stored record
                // and the load is reported as failed. Example: stored size 0x90, only 0x10 read,
                // so seek to initialOffset + 0x90.
                if ((long)classSize != size)
                {
                    stream.SeekAbsolute(initialOffset + classSize);
                    success = false;
                }

            }
            return success;
        }

        /// <summary>
        /// Reads or writes one member chosen by name, using the same binary form as Serialize but
        /// with no header. An exact name handles the whole field. A colour name followed by a dot
        /// passes the rest of the path to that colour. Each Substring offset is the prefix length
        /// including the dot: "mBorderColor." has 13 characters, so "mBorderColor.X" passes "X".
        /// Unmatched names go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mBackgroundColor")
                return HPSerializable.Serialize(context, stream, save, ref _mBackgroundColor);
            // The nested call goes through the getter rather than the field, so a null colour gets
            // its default first.
            if (memberName.StartsWith("mBackgroundColor."))
                return mBackgroundColor.SerializeMember(context, memberName.Substring(17), stream, save);
            
            if (memberName == "mBorderColor")
                return HPSerializable.Serialize(context, stream, save, ref _mBorderColor);
            if (memberName.StartsWith("mBorderColor."))
                return mBorderColor.SerializeMember(context, memberName.Substring(13), stream, save);
            
            if (memberName == "mBorderThicknessRelativeToHeight")
                return HPSerializable.Serialize(context, stream, save, ref _mBorderThicknessRelativeToHeight);

            if (memberName == "mForegroundColor")
                return HPSerializable.Serialize(context, stream, save, ref _mForegroundColor);
            // The dot in the prefix stops names such as mForegroundColorHalf.X or
            // mForegroundColorDamaged.X from matching here. Their own checks below handle them.
            if (memberName.StartsWith("mForegroundColor."))
                return mForegroundColor.SerializeMember(context, memberName.Substring(17), stream, save);
           
            if (memberName == "mForegroundColorDamaged")
                return HPSerializable.Serialize(context, stream, save, ref _mForegroundColorDamaged);
            if (memberName.StartsWith("mForegroundColorDamaged."))
                return mForegroundColorDamaged.SerializeMember(context, memberName.Substring(24), stream, save);
           
            if (memberName == "mForegroundColorHalf")
                return HPSerializable.Serialize(context, stream, save, ref _mForegroundColorHalf);
            if (memberName.StartsWith("mForegroundColorHalf."))
                return mForegroundColorHalf.SerializeMember(context, memberName.Substring(21), stream, save);
            
            if (memberName == "mHealthBarHeight")
                return HPSerializable.Serialize(context, stream, save, ref _mHealthBarHeight);

            if (memberName == "mHealthBarHeightAboveMob")
                return HPSerializable.Serialize(context, stream, save, ref _mHealthBarHeightAboveMob);
            
            if (memberName == "mHealthBarLength")
                return HPSerializable.Serialize(context, stream, save, ref _mHealthBarLength);

            if (memberName == "mHealthBarLogBase")
                return HPSerializable.Serialize(context, stream, save, ref _mHealthBarLogBase);

            if (memberName == "mHealthBarsEnabled")
                return HPSerializable.Serialize(context, stream, save, ref _mHealthBarsEnabled);
            
            if (memberName == "mShieldBorderColor")
                return HPSerializable.Serialize(context, stream, save, ref _mShieldBorderColor);
            if (memberName.StartsWith("mShieldBorderColor."))
                return mShieldBorderColor.SerializeMember(context, memberName.Substring(19), stream, save);

            if (memberName == "mShieldBorderThicknessRelativeToHeight")
                return HPSerializable.Serialize(context, stream, save, ref _mShieldBorderThicknessRelativeToHeight);
            
            if (memberName == "mShieldForegroundColor")
                return HPSerializable.Serialize(context, stream, save, ref _mShieldForegroundColor);
            if (memberName.StartsWith("mShieldForegroundColor."))
                return mShieldForegroundColor.SerializeMember(context, memberName.Substring(23), stream, save);
            
            if (memberName == "mStealthedAlpha")
                return HPSerializable.Serialize(context, stream, save, ref _mStealthedAlpha);

            // A name with no match here, including a dotted path under a non-colour field, is left
            // to the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Called once per child element of this object's XML node; it matches the element name to
        /// a field and parses the element's content.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                // A "base" element holds the base class's own children, and each is passed to the
                // base handler. The &= keeps going after a failure so every child is tried, and
                // the result is false if any one failed.
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        success &= base.SerializeMemberFromXml(context, childNode);
                    return success;
                
                case "mBackgroundColor":
                    // Colour elements are rebuilt as new HPColor objects and assigned through the
                    // setter, replacing the existing colour.
                    mBackgroundColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mBorderColor":
                    mBorderColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mBorderThicknessRelativeToHeight":
                    // float.Parse throws on malformed text rather than returning false. It uses
                    // the current culture, like the ToString calls in SerializeToXml, so values
                    // round-trip when both run under the same culture.
                    mBorderThicknessRelativeToHeight = float.Parse(node.InnerXml);
                    return true;

                case "mForegroundColor":
                    mForegroundColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mForegroundColorDamaged":
                    mForegroundColorDamaged = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mForegroundColorHalf":
                    mForegroundColorHalf = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mHealthBarHeight":
                    mHealthBarHeight = float.Parse(node.InnerXml);
                    return true;

                case "mHealthBarHeightAboveMob":
                    mHealthBarHeightAboveMob = float.Parse(node.InnerXml);
                    return true;

                case "mHealthBarLength":
                    mHealthBarLength = float.Parse(node.InnerXml);;
                    return true;

                case "mHealthBarLogBase":
                    mHealthBarLogBase = float.Parse(node.InnerXml);
                    return true;

                case "mHealthBarsEnabled":
                    // bool.Parse accepts the "True"/"False" text that bool.ToString produces, in
                    // any letter case.
                    mHealthBarsEnabled = bool.Parse(node.InnerXml);
                    return true;

                case "mShieldBorderColor":
                    mShieldBorderColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;

                case "mShieldBorderThicknessRelativeToHeight":
                    mShieldBorderThicknessRelativeToHeight = float.Parse(node.InnerXml);
                    return true;

                case "mShieldForegroundColor":
                    mShieldForegroundColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;
                
                case "mStealthedAlpha":
                    mStealthedAlpha = float.Parse(node.InnerXml);
                    return true;
                
            }

            // Element names not listed above are handed to the base class.
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes one element named nodeName containing an Xref attribute when needed, then the
        /// base data in a "base" child, then one child per field in the binary order. Only the base
        /// call's result is returned; the field writes do not affect it.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool returnValue = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount is above 1.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            returnValue = returnValue && base.SerializeToXml(context, "base");

            // The getter fills in a default before this test, so a colour that was never set is
            // written out as its default.
            if (mBackgroundColor != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mBackgroundColor, "mBackgroundColor");

            if (mBorderColor != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mBorderColor, "mBorderColor");

            // Numbers and the flag are written with ToString, which SerializeMemberFromXml parses
            // back with float.Parse and bool.Parse.
            context.XmlWriter.WriteElementString("mBorderThicknessRelativeToHeight", mBorderThicknessRelativeToHeight.ToString());

            if (mForegroundColor != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mForegroundColor, "mForegroundColor");

            if (mForegroundColorDamaged != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mForegroundColorDamaged, "mForegroundColorDamaged");

            if (mForegroundColorHalf != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mForegroundColorHalf, "mForegroundColorHalf");

            context.XmlWriter.WriteElementString("mHealthBarHeight", mHealthBarHeight.ToString());
            context.XmlWriter.WriteElementString("mHealthBarHeightAboveMob", mHealthBarHeightAboveMob.ToString());
            context.XmlWriter.WriteElementString("mHealthBarLength", mHealthBarLength.ToString());
            context.XmlWriter.WriteElementString("mHealthBarLogBase", mHealthBarLogBase.ToString());
            context.XmlWriter.WriteElementString("mHealthBarsEnabled", mHealthBarsEnabled.ToString());

            if (mShieldBorderColor != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mShieldBorderColor, "mShieldBorderColor");

            context.XmlWriter.WriteElementString("mShieldBorderThicknessRelativeToHeight", mShieldBorderThicknessRelativeToHeight.ToString());

            if (mShieldForegroundColor != null)
                HPSerializable.SerializeObjectToXml(context, (HPSerializable)mShieldForegroundColor, "mShieldForegroundColor");

            // The last field; its element is written before the closing tag of nodeName.
            context.XmlWriter.WriteElementString("mStealthedAlpha", mStealthedAlpha.ToString());

            context.XmlWriter.WriteEndElement();
            return returnValue;
        }
    }
}
