/*
 * Holds the tunable settings for a special weapon (charge, firing and cool-down times, beam look,
 * reticle size and textures, string table ids, and lists of controllers, auras and event pairs)
 * and moves them to and from a binary stream and XML. Serialize writes a header word that packs
 * the class version and block size, then the class hash, then every field in a fixed order, then
 * the base class. It then seeks back to patch the header with the real size. On load it checks the
 * version, the hash and the byte count. SerializeMember handles one named field with the same
 * per-field calls, while SerializeMemberFromXml and SerializeToXml handle the XML side by element
 * name.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using System.ComponentModel;

namespace DRARORO
{
    /// <summary>
    /// All editable data lives in the private fields at the end of the class. Each public property
    /// is a plain pass-through with no validation. The attributes on each property only shape how
    /// an editor shows it.
    /// </summary>
    public class SpecialWeaponDescription : HPSerializable
    {
        #region Public Members

        /// <summary>
        /// The instance and static hash properties return the same number. Serialize writes the
        /// static one and, on load, rejects any block whose stored hash differs, so the two must
        /// stay equal.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -1170443606; } }

        /// <summary>
        /// The version is shifted into the top 8 bits of the header word, so it must stay in the
        /// range 0 to 255. A load fails unless the stored version equals this value exactly.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion { get { return 2; } }

        /// <summary>
        /// The extension is given without a leading dot; the static copy below returns the same
        /// text.
        /// </summary>
        [Browsable(false)]
        public override string FileExtension { get { return "specialweapon"; } }

        [Browsable(false)]
        public override string DisplayName { get { return "Special Weapon Description"; ; }  }

        /// <summary>
        /// The static copies let code read the class identity without an instance. Serialize reads
        /// the hash and version through them when it builds and checks the header.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -1170443606; } }

        /// <summary>
        /// Must match ClassVersion: the save path patches the header with ClassVersion, but the
        /// load path compares against this static value.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 2; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return "specialweapon"; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return "Special Weapon Description";}  }

        /// <summary>
        /// PropertySortOrder numbers set the editor order only. The binary order in Serialize is
        /// alphabetical by field name instead, so changing these numbers does not touch the file
        /// layout.
        /// </summary>
        [PropertySortOrder(17)]
        [Description("Determines if user can reselect targets while weapon is active.")]
        [DisplayName("Allow retargeting while firing.")]
        public bool mAllowRetargetingWhileFiring
        {
            get
            {
                return _mAllowRetargetingWhileFiring; 
            }
            set
            {
                 _mAllowRetargetingWhileFiring = value;
            }
        }

        /// <summary>
        /// SliderRange is an editor hint; the setter stores any value as given, and the field
        /// starts at 1.
        /// </summary>
        [SliderRange(0.5f, 50.0f)]
        [PropertySortOrder(20)]
        [Description("Controls the brightness of the beam")]
        [DisplayName("Beam Intensity")]
        public float mBeamIntensity
        {
            get
            {
                return _mBeamIntensity; 
            }
            set
            {
                 _mBeamIntensity = value;
            }
        }

        /// <summary>
        /// Null is allowed here. SerializeToXml writes null as an empty element, so after an XML
        /// round trip the value comes back as an empty string rather than null.
        /// </summary>
        [Description("Texture to use for laser beams or tracers.")]
        [DisplayName("Beam Texture")]
        [FileFilter("Image File ( *.png )|*.png")]
        [PropertySortOrder(18)]
        [SubAssetProperty(false)]
        public string mBeamTexture
        {
            get
            {
                return _mBeamTexture; 
            }
            set
            {
                 _mBeamTexture = value;
            }
        }

        /// <summary>
        /// Starts at 60; stored and serialized as a plain float with no range check.
        /// </summary>
        [Description("World distance in which the texture is repeated across the beam.")]
        [DisplayName("Beam Texture Cycle Distance")]
        [PropertySortOrder(21)]
        public float mBeamTextureCycleDistance
        {
            get
            {
                return _mBeamTextureCycleDistance; 
            }
            set
            {
                 _mBeamTextureCycleDistance = value;
            }
        }

        /// <summary>
        /// Starts at 5; like the other floats it goes through the binary stream as a single value
        /// and through XML via ToString and float.Parse.
        /// </summary>
        [Description("Rate at which the texture will be looked up with a vertical offset (for animating a sweeping effect).")]
        [DisplayName("Beam Vertical Offset Speed Multiplier")]
        [PropertySortOrder(22)]
        public float mBeamVerticalOffsetSpeedMultiplier
        {
            get
            {
                return _mBeamVerticalOffsetSpeedMultiplier; 
            }
            set
            {
                 _mBeamVerticalOffsetSpeedMultiplier = value;
            }
        }

        /// <summary>
        /// Starts at 2.75.
        /// </summary>
        [Description("Width of the laser beam.")]
        [DisplayName("Beam Width")]
        [PropertySortOrder(19)]
        public float mBeamWidth
        {
            get
            {
                return _mBeamWidth; 
            }
            set
            {
                 _mBeamWidth = value;
            }
        }

        /// <summary>
        /// Starts at 1.75. Together with the cool-down, firing and beam times these are independent
        /// floats; nothing in this class checks how they relate.
        /// </summary>
        [Description("Time to charge.")]
        [DisplayName("Charge Time")]
        [PropertySortOrder(14)]
        public float mChargeTime
        {
            get
            {
                return _mChargeTime; 
            }
            set
            {
                 _mChargeTime = value;
            }
        }

        /// <summary>
        /// The setter accepts null. Serialize swaps a null list for an empty one before writing,
        /// and SerializeToXml skips a null or empty list entirely.
        /// </summary>
        [Description("Array of special weapon controller descriptions.")]
        [DisplayName("Controller Descriptions")]
        [SelectableType()]
        [PropertySortOrder(24)]
        public SerializableList<SpecialWeaponControllerDescription> mControllerDescriptions
        {
            get
            {
                return _mControllerDescriptions; 
            }
            set
            {
                 _mControllerDescriptions = value;
            }
        }

        /// <summary>
        /// Starts at 60.
        /// </summary>
        [Description("Time to spend in cool down.")]
        [DisplayName("Cool Down Time")]
        [PropertySortOrder(13)]
        public float mCoolDownTime
        {
            get
            {
                return _mCoolDownTime; 
            }
            set
            {
                 _mCoolDownTime = value;
            }
        }

        /// <summary>
        /// Like the controller list, this goes through SerializePointer rather than plain
        /// Serialize, both here and in SerializeMember.
        /// </summary>
        [Description("Default auras that this weapon will fire with.")]
        [DisplayName("Default Auras")]
        [PropertySortOrder(23)]
        public SerializableList<HPAuraReference> mDefaultAuras
        {
            get
            {
                return _mDefaultAuras; 
            }
            set
            {
                 _mDefaultAuras = value;
            }
        }

        /// <summary>
        /// The string id properties hold keys only. Null is kept in memory but becomes an empty
        /// string after an XML round trip.
        /// </summary>
        [Description("String table id for this weapon's description.")]
        [DisplayName("Description String Id")]
        [PropertySortOrder(3)]
        public string mDescriptionStringTableId
        {
            get
            {
                return _mDescriptionStringTableId; 
            }
            set
            {
                 _mDescriptionStringTableId = value;
            }
        }

        /// <summary>
        /// Starts at 0, the only timing or offset float without a non-zero default.
        /// </summary>
        [Description("Offset to play effect above target.")]
        [DisplayName("Weapon effect distance above target")]
        [PropertySortOrder(11)]
        public float mEffectDistanceAboveTarget
        {
            get
            {
                return _mEffectDistanceAboveTarget; 
            }
            set
            {
                 _mEffectDistanceAboveTarget = value;
            }
        }

        /// <summary>
        /// Unlike the controller and aura lists, this list is written with plain Serialize, not
        /// SerializePointer.
        /// </summary>
        [Description("Key/value pairs mapping a generic event to a specific event for this tower type.")]
        [DisplayName("EventMap")]
        [PropertySortOrder(25)]
        public SerializableList<HPStringPair> mEventMap
        {
            get
            {
                return _mEventMap; 
            }
            set
            {
                 _mEventMap = value;
            }
        }

        /// <summary>
        /// The slider limits this to 0 to 1 in the editor only. With the defaults of 0.5 and a
        /// reticle height of 100, the description puts the fade start at 50 world units.
        /// </summary>
        [Description("Fraction of the reticle height at which the cursor begins to fade. Range [0,1]")]
        [DisplayName("Reticle Fade Start Height Ratio")]
        [SliderRange(0.0f, 1.0f)]
        [PropertySortOrder(9)]
        public float mFadeStartHeightRatio
        {
            get
            {
                return _mFadeStartHeightRatio; 
            }
            set
            {
                 _mFadeStartHeightRatio = value;
            }
        }

        /// <summary>
        /// Starts at 1.25, the same default as mFiringTime.
        /// </summary>
        [Description("Length of time firing beam remains active.")]
        [DisplayName("Firing Beam Time")]
        [PropertySortOrder(16)]
        public float mFiringBeamTime
        {
            get
            {
                return _mFiringBeamTime; 
            }
            set
            {
                 _mFiringBeamTime = value;
            }
        }

        /// <summary>
        /// Starts at 1.25.
        /// </summary>
        [Description("Length of time to stay in firing mode.")]
        [DisplayName("Firing Time")]
        [PropertySortOrder(15)]
        public float mFiringTime
        {
            get
            {
                return _mFiringTime; 
            }
            set
            {
                 _mFiringTime = value;
            }
        }

        /// <summary>
        /// Starts at 0.25.
        /// </summary>
        [Description("Determines how long to wait after fire effect to play hit effect.")]
        [DisplayName("Weapon hit effect delay time after fire effect.")]
        [PropertySortOrder(12)]
        public float mHitEffectDelayTime
        {
            get
            {
                return _mHitEffectDelayTime; 
            }
            set
            {
                 _mHitEffectDelayTime = value;
            }
        }

        /// <summary>
        /// Only the file picker is limited to .tga by FileFilter; any string can be assigned or
        /// loaded.
        /// </summary>
        [Description("Icon to display in the recon HUD.")]
        [DisplayName("HUD Icon")]
        [FileFilter("Image Asset ( *.tga )|*.tga")]
        [PropertySortOrder(5)]
        [SubAssetProperty(false)]
        public string mHudIcon
        {
            get
            {
                return _mHudIcon; 
            }
            set
            {
                 _mHudIcon = value;
            }
        }

        /// <summary>
        /// Starts at 2000.
        /// </summary>
        [Description("Determines where the beam comes from in the sky.")]
        [DisplayName("Weapon distance above target")]
        [PropertySortOrder(10)]
        public float mLaserDistanceAboveTarget
        {
            get
            {
                return _mLaserDistanceAboveTarget; 
            }
            set
            {
                 _mLaserDistanceAboveTarget = value;
            }
        }

        [Description("String table id for this weapon's long description.")]
        [DisplayName("Long Description String Id")]
        [PropertySortOrder(4)]
        public string mLongDescriptionStringTableId
        {
            get
            {
                return _mLongDescriptionStringTableId; 
            }
            set
            {
                 _mLongDescriptionStringTableId = value;
            }
        }

        [Description("String table id for this weapon's name.")]
        [DisplayName("Name String Id")]
        [PropertySortOrder(1)]
        public string mNameStringTableId
        {
            get
            {
                return _mNameStringTableId; 
            }
            set
            {
                 _mNameStringTableId = value;
            }
        }

        /// <summary>
        /// The slider is limited to 0 to 500; the default is 100.
        /// </summary>
        [Description("Height of the reticle in world units.")]
        [DisplayName("Reticle Height")]
        [SliderRange(0.0f, 500.0f)]
        [PropertySortOrder(8)]
        public float mReticleHeight
        {
            get
            {
                return _mReticleHeight; 
            }
            set
            {
                 _mReticleHeight = value;
            }
        }

        /// <summary>
        /// The slider is limited to 0 to 500; the default is 30.
        /// </summary>
        [Description("Radius of the reticle in world units.")]
        [DisplayName("Reticle Radius")]
        [SliderRange(0.0f, 500.0f)]
        [PropertySortOrder(7)]
        public float mReticleRadius
        {
            get
            {
                return _mReticleRadius; 
            }
            set
            {
                 _mReticleRadius = value;
            }
        }

        /// <summary>
        /// Each entry is a file name string. It is the only property here marked
        /// SubAssetProperty(true).
        /// </summary>
        [Description("Array of filenames of reticle textures.")]
        [DisplayName("ReticleTextures")]
        [FileFilter("Image File ( *.png )|*.png")]
        [PropertySortOrder(6)]
        [SubAssetProperty(true)]
        public SerializableList<string> mReticleTextures
        {
            get
            {
                return _mReticleTextures; 
            }
            set
            {
                 _mReticleTextures = value;
            }
        }

        /// <summary>
        /// Starts as null; it is written to XML as an empty element when unset.
        /// </summary>
        [Description("Name used to refer to this weapon as a type identifer.")]
        [DisplayName("TypeName")]
        [PropertySortOrder(0)]
        public string mTypeName
        {
            get
            {
                return _mTypeName; 
            }
            set
            {
                 _mTypeName = value;
            }
        }

        [Description("String table id for this weapon damage type.")]
        [DisplayName("Type String Id")]
        [PropertySortOrder(2)]
        public string mTypeStringTableId
        {
            get
            {
                return _mTypeStringTableId; 
            }
            set
            {
                 _mTypeStringTableId = value;
            }
        }

        #endregion //Public Members

        #region Protected Members

        /// <summary>
        /// The block layout is: header word, class hash, the 25 fields in alphabetical order, then
        /// the base class data. The method returns false on any member failure, a version or hash
        /// mismatch, or a size mismatch on load.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // Each later step runs only while this is still true, so the first failure stops the
            // remaining member reads and writes.
            bool success = true;

            // Remembers where the header starts so it can be rewritten after the body is known,
            // and so the block size can be measured.
            long startPos = stream.GetOffset();

            //prepare the hash value
            int classHash = StaticClassHashCode;

            //put the class version into legacy spot
            uint fourCC = StaticClassVersion << 24;

            // On save this writes a placeholder: the version in the top byte and size 0, for
            // example 2 << 24 = 0x02000000. On load the ref argument is overwritten with the
            // stored word.
            success = success && Serialize(context, stream, save, ref fourCC);

            //extract version and save size
            uint classVersion = fourCC >> 24;
            // The low 24 bits hold the block size. For example, a stored word of 0x02000154 gives
            // version 2 and a size of 0x154 = 340 bytes. On save this is just 0 from the
            // placeholder.
            uint saveSize = (fourCC & 0x00FFFFFF);

            // The hash follows the header word in the stream.
            success = success && Serialize(context, stream, save, ref classHash);

            //if loading, make sure the file type (hash) and version are what we expect
            if (!save)
            {
                // A mismatch only sets success to false, so every member step below is skipped.
                // The size check at the end still runs and can reposition the stream.
                if (classVersion != StaticClassVersion || classHash != StaticClassHashCode)
                    success = false;
            }

            //init non-primitive types
            if (_mControllerDescriptions == null)
            {
                // Null lists are replaced before any member step, so the list serializers never
                // receive null. This happens even when the header check has already failed.
                _mControllerDescriptions = new SerializableList<SpecialWeaponControllerDescription>();
            }
            if (_mDefaultAuras == null)
            {
                _mDefaultAuras = new SerializableList<HPAuraReference>();
            }
            if (_mEventMap == null)
            {
                _mEventMap = new SerializableList<HPStringPair>();
            }
            if (_mReticleTextures == null)
            {
                _mReticleTextures = new SerializableList<string>();
            }

            //serialize members

            if(success)
                success = Serialize(context, stream, save, ref _mAllowRetargetingWhileFiring);

            // The field order here defines the binary layout and must be the same for save and
            // load. Moving or adding a field changes where every later field sits, and old data is
            // only rejected if the version or hash check catches it.
            if(success)
                success = Serialize(context, stream, save, ref _mBeamIntensity);

            if(success)
                success = Serialize(context, stream, save, ref _mBeamTexture);

            if(success)
                success = Serialize(context, stream, save, ref _mBeamTextureCycleDistance);

            if(success)
                success = Serialize(context, stream, save, ref _mBeamVerticalOffsetSpeedMultiplier);

            if(success)
                success = Serialize(context, stream, save, ref _mBeamWidth);

            if(success)
                success = Serialize(context, stream, save, ref _mChargeTime);

            // The two lists of described objects use SerializePointer with false; the event map
            // and reticle textures below use plain Serialize.
            if(success)
                success = SerializePointer(context, stream, save, ref _mControllerDescriptions, false);

            if(success)
                success = Serialize(context, stream, save, ref _mCoolDownTime);

            if(success)
                success = SerializePointer(context, stream, save, ref _mDefaultAuras, false);

            if(success)
                success = Serialize(context, stream, save, ref _mDescriptionStringTableId);

            if(success)
                success = Serialize(context, stream, save, ref _mEffectDistanceAboveTarget);

            // Written with plain Serialize, unlike the two pointer-serialized lists above.
            if(success)
                success = Serialize(context, stream, save, ref _mEventMap);

            if(success)
                success = Serialize(context, stream, save, ref _mFadeStartHeightRatio);

            if(success)
                success = Serialize(context, stream, save, ref _mFiringBeamTime);

            if(success)
                success = Serialize(context, stream, save, ref _mFiringTime);

            if(success)
                success = Serialize(context, stream, save, ref _mHitEffectDelayTime);

            if(success)
                success = Serialize(context, stream, save, ref _mHudIcon);

            if(success)
                success = Serialize(context, stream, save, ref _mLaserDistanceAboveTarget);

            if(success)
                success = Serialize(context, stream, save, ref _mLongDescriptionStringTableId);

            if(success)
                success = Serialize(context, stream, save, ref _mNameStringTableId);

            if(success)
                success = Serialize(context, stream, save, ref _mReticleHeight);

            if(success)
                success = Serialize(context, stream, save, ref _mReticleRadius);

            if(success)
                success = Serialize(context, stream, save, ref _mReticleTextures);

            if(success)
                success = Serialize(context, stream, save, ref _mTypeName);

            if(success)
                success = Serialize(context, stream, save, ref _mTypeStringTableId);

            // Base class data comes last, so it sits inside the measured block after this class's
            // own fields.
            if (success)
                success = base.Serialize(context, stream, save);

            // The measured size covers everything from the header word through the base data,
            // including the header and hash themselves.
            long endPos = stream.GetOffset();
            long structSize = endPos - startPos;
            // On save the header is rewritten with the real size. The size must stay below 2^24
            // (16,777,216) bytes, because larger values would overlap the version byte in the OR.
            if (save)
            {
                //write out the legacy version and the saved size
                fourCC = ClassVersion << 24 | (uint)structSize;

                // Seeks back over the placeholder, overwrites it in place, then returns to the end
                // so the caller continues after this block.
                stream.SeekAbsolute(startPos);
                Serialize(context, stream, save, ref fourCC);
                stream.SeekAbsolute(endPos);
            }
            // On load, if the bytes consumed differ from the stored size, the stream is moved to
            // the end of the stored block and false is returned, even if every member read
            // succeeded. For example, stored 340 and read 300 skips ahead 40 bytes.
            if( !save && (long)saveSize != structSize )
            {
                stream.SeekAbsolute(startPos + saveSize);

                return false;
            }

            return success;
        }

        /// <summary>
        /// Uses exact, case-sensitive matching on the property name and the same per-field call as
        /// Serialize, so one field's bytes match its bytes inside a full block. There is no header,
        /// hash or null-list replacement here.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mAllowRetargetingWhileFiring") return Serialize(context, stream, save, ref _mAllowRetargetingWhileFiring);
            if (memberName == "mBeamIntensity") return Serialize(context, stream, save, ref _mBeamIntensity);
            if (memberName == "mBeamTexture") return Serialize(context, stream, save, ref _mBeamTexture);
            if (memberName == "mBeamTextureCycleDistance") return Serialize(context, stream, save, ref _mBeamTextureCycleDistance);
            if (memberName == "mBeamVerticalOffsetSpeedMultiplier") return Serialize(context, stream, save, ref _mBeamVerticalOffsetSpeedMultiplier);
            if (memberName == "mBeamWidth") return Serialize(context, stream, save, ref _mBeamWidth);
            if (memberName == "mChargeTime") return Serialize(context, stream, save, ref _mChargeTime);
            if (memberName == "mControllerDescriptions") return SerializePointer(context, stream, save, ref _mControllerDescriptions, false);
            if (memberName == "mCoolDownTime") return Serialize(context, stream, save, ref _mCoolDownTime);
            if (memberName == "mDefaultAuras") return SerializePointer(context, stream, save, ref _mDefaultAuras, false);
            if (memberName == "mDescriptionStringTableId") return Serialize(context, stream, save, ref _mDescriptionStringTableId);
            if (memberName == "mEffectDistanceAboveTarget") return Serialize(context, stream, save, ref _mEffectDistanceAboveTarget);
            if (memberName == "mEventMap") return Serialize(context, stream, save, ref _mEventMap);
            if (memberName == "mFadeStartHeightRatio") return Serialize(context, stream, save, ref _mFadeStartHeightRatio);
            if (memberName == "mFiringBeamTime") return Serialize(context, stream, save, ref _mFiringBeamTime);
            if (memberName == "mFiringTime") return Serialize(context, stream, save, ref _mFiringTime);
            if (memberName == "mHitEffectDelayTime") return Serialize(context, stream, save, ref _mHitEffectDelayTime);
            if (memberName == "mHudIcon") return Serialize(context, stream, save, ref _mHudIcon);
            if (memberName == "mLaserDistanceAboveTarget") return Serialize(context, stream, save, ref _mLaserDistanceAboveTarget);
            if (memberName == "mLongDescriptionStringTableId") return Serialize(context, stream, save, ref _mLongDescriptionStringTableId);
            if (memberName == "mNameStringTableId") return Serialize(context, stream, save, ref _mNameStringTableId);
            if (memberName == "mReticleHeight") return Serialize(context, stream, save, ref _mReticleHeight);
            if (memberName == "mReticleRadius") return Serialize(context, stream, save, ref _mReticleRadius);
            if (memberName == "mReticleTextures") return Serialize(context, stream, save, ref _mReticleTextures);
            if (memberName == "mTypeName") return Serialize(context, stream, save, ref _mTypeName);
            if (memberName == "mTypeStringTableId") return Serialize(context, stream, save, ref _mTypeStringTableId);

            // Any other name, including misspelled ones, is passed to the base class.
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Handles one child element of the object's XML node, chosen by element name. Unknown
        /// names fall through to the base class.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch(node.Name)
            {
                // The "base" element written by SerializeToXml holds the base class members. Each
                // child goes to the base handler, and &= keeps trying the rest after a failure
                // while still reporting it.
                case "base":
                    bool success = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return success;

                // bool.Parse and float.Parse throw on malformed text instead of returning false.
                // The floats are parsed with the current culture, matching the culture-dependent
                // ToString used when writing.
                case "mAllowRetargetingWhileFiring": mAllowRetargetingWhileFiring = bool.Parse(node.InnerXml); return true;
                case "mBeamIntensity": mBeamIntensity = float.Parse(node.InnerXml); return true;
                // String members read InnerText, while numbers and bools read InnerXml.
                case "mBeamTexture": mBeamTexture = node.InnerText; return true;
                case "mBeamTextureCycleDistance": mBeamTextureCycleDistance = float.Parse(node.InnerXml); return true;
                case "mBeamVerticalOffsetSpeedMultiplier": mBeamVerticalOffsetSpeedMultiplier = float.Parse(node.InnerXml); return true;
                case "mBeamWidth": mBeamWidth = float.Parse(node.InnerXml); return true;
                case "mChargeTime": mChargeTime = float.Parse(node.InnerXml); return true;
                // The element replaces the whole list. Each child is built by
                // SerializeObjectFromXml and cast to the element type, which throws if a non-null
                // result has another type.
                case "mControllerDescriptions":
                    mControllerDescriptions = new SerializableList<SpecialWeaponControllerDescription>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        mControllerDescriptions.Add((SpecialWeaponControllerDescription)HPSerializable.SerializeObjectFromXml(context, childNode));
                    }
                    return true;
                case "mCoolDownTime": mCoolDownTime = float.Parse(node.InnerXml); return true;
                case "mDefaultAuras":
                    mDefaultAuras = new SerializableList<HPAuraReference>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        mDefaultAuras.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, childNode));
                    }
                    return true;
                case "mDescriptionStringTableId": mDescriptionStringTableId = node.InnerText; return true;
                case "mEffectDistanceAboveTarget": mEffectDistanceAboveTarget = float.Parse(node.InnerXml); return true;
                case "mEventMap":
                    mEventMap = new SerializableList<HPStringPair>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        mEventMap.Add((HPStringPair)HPSerializable.SerializeObjectFromXml(context, childNode));
                    }
                    return true;
                case "mFadeStartHeightRatio": mFadeStartHeightRatio = float.Parse(node.InnerXml); return true;
                case "mFiringBeamTime": mFiringBeamTime = float.Parse(node.InnerXml); return true;
                case "mFiringTime": mFiringTime = float.Parse(node.InnerXml); return true;
                case "mHitEffectDelayTime": mHitEffectDelayTime = float.Parse(node.InnerXml); return true;
                case "mHudIcon": mHudIcon = node.InnerText; return true;
                case "mLaserDistanceAboveTarget": mLaserDistanceAboveTarget = float.Parse(node.InnerXml); return true;
                case "mLongDescriptionStringTableId": mLongDescriptionStringTableId = node.InnerText; return true;
                case "mNameStringTableId": mNameStringTableId = node.InnerText; return true;
                case "mReticleHeight": mReticleHeight = float.Parse(node.InnerXml); return true;
                case "mReticleRadius": mReticleRadius = float.Parse(node.InnerXml); return true;
                // Only each child's text is used; the child element's name is ignored.
                case "mReticleTextures":
                    mReticleTextures = new SerializableList<string>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        mReticleTextures.Add(childNode.InnerText);
                    }
                    return true;
                case "mTypeName": mTypeName = node.InnerText; return true;
                case "mTypeStringTableId": mTypeStringTableId = node.InnerText; return true;
            }
            // Reached only for names not matched above.
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes one element named nodeName, with the base data first and then the fields in
        /// alphabetical order. SerializeMemberFromXml reads each child by name, so the order does
        /// not matter when loading.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is added only for objects referenced more than once, so shared
            // instances can be linked up on read.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            // If the base fails, the result becomes false, but the remaining elements are still
            // written and the element is still closed.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mAllowRetargetingWhileFiring", mAllowRetargetingWhileFiring.ToString());
            context.XmlWriter.WriteElementString("mBeamIntensity", mBeamIntensity.ToString());
            // Null strings are written as empty elements, so they load back as empty strings
            // rather than null.
            context.XmlWriter.WriteElementString("mBeamTexture", mBeamTexture == null ? "" : mBeamTexture);
            context.XmlWriter.WriteElementString("mBeamTextureCycleDistance", mBeamTextureCycleDistance.ToString());
            context.XmlWriter.WriteElementString("mBeamVerticalOffsetSpeedMultiplier", mBeamVerticalOffsetSpeedMultiplier.ToString());
            context.XmlWriter.WriteElementString("mBeamWidth", mBeamWidth.ToString());
            context.XmlWriter.WriteElementString("mChargeTime", mChargeTime.ToString());
            // Null or empty lists produce no element at all. On load the list then keeps whatever
            // it already held, such as the empty default.
            if (mControllerDescriptions != null && mControllerDescriptions.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mControllerDescriptions");
                foreach (SpecialWeaponControllerDescription childMemberValue in mControllerDescriptions)
                {
                    // Each item's element is named after its runtime type, not the declared list
                    // type.
                    HPSerializable.SerializeObjectToXml(context, childMemberValue, childMemberValue.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mCoolDownTime", mCoolDownTime.ToString());
            if (mDefaultAuras != null && mDefaultAuras.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mDefaultAuras");
                foreach (HPAuraReference childMemberValue in mDefaultAuras)
                {
                    HPSerializable.SerializeObjectToXml(context, childMemberValue, childMemberValue.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mDescriptionStringTableId", mDescriptionStringTableId == null ? "" : mDescriptionStringTableId);
            context.XmlWriter.WriteElementString("mEffectDistanceAboveTarget", mEffectDistanceAboveTarget.ToString());
            if (mEventMap != null && mEventMap.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mEventMap");
                foreach (HPStringPair childMemberValue in mEventMap)
                {
                    HPSerializable.SerializeObjectToXml(context, childMemberValue, childMemberValue.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mFadeStartHeightRatio", mFadeStartHeightRatio.ToString());
            context.XmlWriter.WriteElementString("mFiringBeamTime", mFiringBeamTime.ToString());
            context.XmlWriter.WriteElementString("mFiringTime", mFiringTime.ToString());
            context.XmlWriter.WriteElementString("mHitEffectDelayTime", mHitEffectDelayTime.ToString());
            context.XmlWriter.WriteElementString("mHudIcon", mHudIcon == null ? "" : mHudIcon);
            context.XmlWriter.WriteElementString("mLaserDistanceAboveTarget", mLaserDistanceAboveTarget.ToString());
            context.XmlWriter.WriteElementString("mLongDescriptionStringTableId", mLongDescriptionStringTableId == null ? "" : mLongDescriptionStringTableId);
            context.XmlWriter.WriteElementString("mNameStringTableId", mNameStringTableId == null ? "" : mNameStringTableId);
            context.XmlWriter.WriteElementString("mReticleHeight", mReticleHeight.ToString());
            context.XmlWriter.WriteElementString("mReticleRadius", mReticleRadius.ToString());
            if (mReticleTextures != null && mReticleTextures.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mReticleTextures");
                foreach (string childMemberValue in mReticleTextures)
                {
                    // Every entry is written as a <string> element; the reader ignores that name
                    // and keeps only the text.
                    context.XmlWriter.WriteElementString("string", childMemberValue.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mTypeName", mTypeName == null ? "" : mTypeName);
            context.XmlWriter.WriteElementString("mTypeStringTableId", mTypeStringTableId == null ? "" : mTypeStringTableId);

            // Closes the element opened at the start, even when base serialization failed.
            context.XmlWriter.WriteEndElement();

            return success;
        }

        #endregion //Protected Members

        #region Private Members

        /// <summary>
        /// These initializers are the defaults for a new object: every list starts empty rather
        /// than null and every string starts null. A binary or XML load overwrites only the members
        /// it reaches.
        /// </summary>
        private bool _mAllowRetargetingWhileFiring;
        private float _mBeamIntensity = 1;
        private string _mBeamTexture;
        private float _mBeamTextureCycleDistance = 60;
        private float _mBeamVerticalOffsetSpeedMultiplier = 5;
        private float _mBeamWidth = 2.75f;
        private float _mChargeTime = 1.75f;
        private SerializableList<SpecialWeaponControllerDescription> _mControllerDescriptions = new SerializableList<SpecialWeaponControllerDescription>();
        private float _mCoolDownTime = 60;
        private SerializableList<HPAuraReference> _mDefaultAuras = new SerializableList<HPAuraReference>();
        private string _mDescriptionStringTableId;
        private float _mEffectDistanceAboveTarget;
        private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
        private float _mFadeStartHeightRatio = 0.5f;
        private float _mFiringBeamTime = 1.25f;
        private float _mFiringTime = 1.25f;
        private float _mHitEffectDelayTime = 0.25f;
        private string _mHudIcon;
        private float _mLaserDistanceAboveTarget = 2000;
        private string _mLongDescriptionStringTableId;
        private string _mNameStringTableId;
        private float _mReticleHeight = 100;
        private float _mReticleRadius = 30;
        private SerializableList<string> _mReticleTextures = new SerializableList<string>();
        private string _mTypeName;
        private string _mTypeStringTableId;

        #endregion //Private Members

    }
}
