/*
 * Holds one mission's editable settings as properties whose attributes drive a property grid, with
 * field initializers supplying the values a new mission starts with. Serialize both writes and
 * reads a binary record through one code path: a header word packing version and size, the class
 * hash code, every member in alphabetical order, then the base class, with the real size written
 * into the header once it is known. SerializeMember reads or writes a single member picked by name
 * and follows dotted names into the camera settings and UI location. SerializeToXml writes one
 * element per member, and SerializeMemberFromXml parses them back one element at a time, passing
 * unknown names to the base class.
 */
namespace DRARORO
{
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO.Compression;
    using System.Xml;

    /// <summary>
    /// A binary record of this class is identified by the hash code and version defined below, and
    /// Serialize rejects a record whose stored values differ. Changing which members are written,
    /// their order or their types without raising the version would let older records be read
    /// against the new layout.
    /// </summary>
    public class MissionDescription : HPSerializable
    {
        /// <summary>
        /// Returns the same constant as StaticClassHashCode. Serialize writes and checks only the
        /// static value, so the two must stay equal.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 603037433; }
        }

        /// <summary>
        /// Returns the same value as StaticClassVersion, but Serialize uses this instance value
        /// when it rewrites the header after saving. The load check compares against the static
        /// value, so the two must stay equal for a saved record to load.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 18; }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            get { return "mission"; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return "Mission Description"; }
        }

        /// <summary>
        /// Written right after the header word and compared on load. A record whose stored code
        /// differs fails to load, and the stream is moved past it using the size stored in its
        /// header.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return 603037433; }
        }

        /// <summary>
        /// Shifted into the top 8 bits of the header word, so only values 0 to 255 fit. For
        /// example, 18 &lt;&lt; 24 = 0x12000000 before the size is ORed into the low 24 bits.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 18; }
        }

        /// <summary>
        /// The static members return the same constants as the instance overrides above, so callers
        /// can read them without an instance.
        /// </summary>
        [Browsable(false)]
        public static string StaticFileExtension
        {
            get { return "mission"; }
        }

        [Browsable(false)]
        public static string StaticDisplayName
        {
            get { return "Mission Description"; }
        }

        /// <summary>
        /// Holds file names picked with the .commander filter. SerializeToXml leaves out the
        /// element when the list is empty, so reading that XML keeps whatever list the object
        /// already holds, which for a new object is the empty list from the field initializer.
        /// </summary>
        [FileFilter("Commander Descriptions ( *.commander )|*.commander")]
        [SubAssetProperty(false)]
        [DisplayName("Allowed Commander List")]
        [Description("List of commanders are available when this mission is played. If this list is empty, all commanders are available.")]
        [PropertySortOrder(34)]
        public SerializableList<string> mAllowedCommandersAssets
        {
            get { return _mAllowedCommandersAssets; }

            set { _mAllowedCommandersAssets = value; }
        }

        [PropertySortOrder(11)]
        [Description("Name of the ambient sound to be played for this mission.")]
        [DisplayName("Ambient Sound Name")]
        public string mAmbientSoundName
        {
            get { return _mAmbientSoundName; }

            set { _mAmbientSoundName = value; }
        }

        /// <summary>
        /// Defaults to 1, while silver and gold default to 24. Nothing in this class checks that
        /// the three power core thresholds rise from bronze to gold.
        /// </summary>
        [PropertySortOrder(29)]
        [DisplayName("Bronze PowerCore Threshold")]
        [Description("Power cores required in level in order to earn bronze medal.")]
        public uint mBronzePowerCoreThreshold
        {
            get { return _mBronzePowerCoreThreshold; }

            set { _mBronzePowerCoreThreshold = value; }
        }

        /// <summary>
        /// The score thresholds are floats that default to 30000, 40000 and 50000 for bronze,
        /// silver and gold. In XML they are written with Single.ToString and read back with
        /// Single.Parse.
        /// </summary>
        [DisplayName("Bronze Score Threshold")]
        [Description("Score required in order to earn bronze medal.")]
        [PropertySortOrder(26)]
        public float mBronzeScoreThreshold
        {
            get { return _mBronzeScoreThreshold; }

            set { _mBronzeScoreThreshold = value; }
        }

        /// <summary>
        /// The drop-down attribute names its supplier by a type name and a method name given as
        /// strings, which the compiler does not check, so renaming that method is not caught here.
        /// Defaults to an empty string rather than null.
        /// </summary>
        [PropertySortOrder(8)]
        [Description("Chapter or Mission ID of the parent that this mission appears within. If the parent is another mission file, it will appear as an alternate mode of play for that mission.")]
        [DropDownListFunction("AMP.FormMain", "GetChapterAndMissionIds")]
        [DisplayName("Parent Chapter or Mission ID")]
        public string mChapterId
        {
            get { return _mChapterId; }

            set { _mChapterId = value; }
        }

        /// <summary>
        /// A list of aura objects rather than strings. The binary record writes it with
        /// SerializePointer, like mTowerTypes, while the string lists go through
        /// Serialize&lt;string&gt;.
        /// </summary>
        [PropertySortOrder(16)]
        [Description("Aura to apply at cursor (on an aura container)")]
        [DisplayName("Cursor Aura")]
        public SerializableList<HPAuraReference> mCursorAura
        {
            get { return _mCursorAura; }

            set { _mCursorAura = value; }
        }

        /// <summary>
        /// The string table ids default to an empty string, while file-name strings such as
        /// mMapFileName default to null. SerializeToXml writes null and empty alike as an empty
        /// element, so after an XML round trip both read back as an empty string.
        /// </summary>
        [PropertySortOrder(3)]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [DisplayName("Description String Id")]
        [Description("String table id for this mission's description.")]
        public string mDescStringTableId
        {
            get { return _mDescStringTableId; }

            set { _mDescStringTableId = value; }
        }

        /// <summary>
        /// Booleans are written to XML as "True" or "False" by Boolean.ToString. Boolean.Parse
        /// reads them back case-insensitively and throws on any other text.
        /// </summary>
        [DisplayName("Disabled")]
        [PropertySortOrder(1)]
        [Description("This mission will show up in the UI, but the button will be greyed out and you won't be able to select the mission.")]
        public bool mDisabled
        {
            get { return _mDisabled; }

            set { _mDisabled = value; }
        }

        [PropertySortOrder(37)]
        [DisplayName("Disable Item Awards")]
        [Description("If true, item awards are disabled for this mission.")]
        public bool mDisableItemAwards
        {
            get { return _mDisableItemAwards; }

            set { _mDisableItemAwards = value; }
        }

        /// <summary>
        /// Entries keep their order in both formats, because the XML reader appends each child in
        /// document order and the binary list is written and read as one sequence.
        /// </summary>
        [Description("Array of filenames containg events.")]
        [PropertySortOrder(22)]
        [FileFilter("Events Asset ( *.events )|*.events")]

        [SubAssetProperty(false)]
        [DisplayName("Events Filenames")]
        public SerializableList<string> mEventsFileNames
        {
            get { return _mEventsFileNames; }

            set { _mEventsFileNames = value; }
        }

        /// <summary>
        /// Defaults to 24, the same as the silver power core threshold.
        /// </summary>
        [DisplayName("Gold PowerCore Threshold")]
        [PropertySortOrder(31)]
        [Description("Power cores required in level in order to earn gold medal.")]
        public uint mGoldPowerCoreThreshold
        {
            get { return _mGoldPowerCoreThreshold; }

            set { _mGoldPowerCoreThreshold = value; }
        }

        [DisplayName("Gold Score Threshold")]
        [Description("Score required in order to earn gold medal.")]
        [PropertySortOrder(28)]
        public float mGoldScoreThreshold
        {
            get { return _mGoldScoreThreshold; }

            set { _mGoldScoreThreshold = value; }
        }

        /// <summary>
        /// Defaults to null, but XML stores null as an empty element, so a reload through XML gives
        /// an empty string instead.
        /// </summary>
        [PropertySortOrder(23)]
        [DisplayName("Incidental Audio Suffix")]
        [Description("Suffix appended to the end of any incidental audio effects that support the suffix.")]
        public string mIncidentalAudioSuffix
        {
            get { return _mIncidentalAudioSuffix; }

            set { _mIncidentalAudioSuffix = value; }
        }

        [PropertySortOrder(33)]
        [SubAssetProperty(false)]
        [Description("List of items that are activated when this challenge mode is chosen.")]
        [DisplayName("Item List")]
        [FileFilter("Item Descriptions ( *.item )|*.item")]
        public SerializableList<string> mItemAssets
        {
            get { return _mItemAssets; }

            set { _mItemAssets = value; }
        }

        /// <summary>
        /// Stored unsigned. UInt32.Parse in the XML reader throws on negative or non-numeric text.
        /// </summary>
        [Description("UCC Item index that this mission represents.")]
        [DisplayName("Item Index")]
        [PropertySortOrder(32)]
        public uint mItemIndex
        {
            get { return _mItemIndex; }

            set { _mItemIndex = value; }
        }

        [PropertySortOrder(4)]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [DisplayName("Journal String Id")]
        [Description("String table id for this mission's journal entry.")]
        public string mJournalStringTableId
        {
            get { return _mJournalStringTableId; }

            set { _mJournalStringTableId = value; }
        }

        [DisplayName("Map Filename")]
        [FileFilter("Map Asset ( *.dgw )|*.dgw")]

        [SubAssetProperty(false)]
        [PropertySortOrder(20)]
        [Description("Name of map file to be loaded.")]
        public string mMapFileName
        {
            get { return _mMapFileName; }

            set { _mMapFileName = value; }
        }

        [PropertySortOrder(36)]
        [FileFilter("Master Key Description ( *.masterkey )|*.masterkey")]

        [SubAssetProperty(false)]
        [DisplayName("Master Key Filename")]
        [Description("Master Key asset file containing player options for this mission.")]
        public string mMasterKeyFileName
        {
            get { return _mMasterKeyFileName; }

            set { _mMasterKeyFileName = value; }
        }

        /// <summary>
        /// The slider attribute gives the grid a range of 0 to 3 and the field defaults to 2, but
        /// neither the setter nor the XML reader clamps the value, so other values are stored as
        /// given.
        /// </summary>
        [Description("The highest level of tower upgrade allowed.")]
        [DisplayName("Max tower upgrade allowed")]
        [SliderRange(0.0f, 3.0f, -1)]
        [PropertySortOrder(19)]
        public int mMaxTowerUpgradeAllowed
        {
            get { return _mMaxTowerUpgradeAllowed; }

            set { _mMaxTowerUpgradeAllowed = value; }
        }

        /// <summary>
        /// Not created by a field initializer. The getter below creates it on demand, and Serialize
        /// fills a null field directly.
        /// </summary>
        [PropertySortOrder(24)]
        [DisplayName("Mission Camera Settings")]
        [Description("Enable to specify mission-specific camera settings.")]
        public MissionCameraSettings mMissionCameraSettings
        {
            get
            {
                // Because of this check the getter never returns null, even after null has been
                // assigned. SerializeMember and SerializeToXml read through this getter, so they
                // always get an object.
                if (_mMissionCameraSettings == null)
                {
                    _mMissionCameraSettings = new MissionCameraSettings();
                }

                return _mMissionCameraSettings;
            }

            set { _mMissionCameraSettings = value; }
        }

        /// <summary>
        /// The slider range is 0.25 to 4 and the default is 1. Like the other slider properties,
        /// the setter does not clamp the value.
        /// </summary>
        [Description("How much to adjust mob health for this mission.")]
        [PropertySortOrder(14)]
        [SliderRange(0.25f, 4.0f, -1)]
        [DisplayName("Mob Health Adjustment")]
        public float mMobHealthAdjust
        {
            get { return _mMobHealthAdjust; }

            set { _mMobHealthAdjust = value; }
        }

        [DisplayName("Mode Loadout Restriction List")]
        [PropertySortOrder(35)]
        [Description("List of mode related loadout restrictions that are enforced when this mode loadout is chosen.")]
        [FileFilter("Loadout Descriptions ( *.loadout )|*.loadout")]
        [SubAssetProperty(false)]
        public SerializableList<string> mModeLoadoutAssets
        {
            get { return _mModeLoadoutAssets; }

            set { _mModeLoadoutAssets = value; }
        }

        /// <summary>
        /// Written to XML as the enum member's name and read back with Enum.Parse, which matches
        /// names case-sensitively and also accepts numeric text. Renaming an enum member makes
        /// older XML that uses the old name fail to parse.
        /// </summary>
        [PropertySortOrder(9)]
        [DisplayName("Multiplayer Mode")]
        [Description("Multiplayer mode that this mission uses when played in a multiplayer game.")]
        public MultiplayerMode mMultiplayerMode
        {
            get { return _mMultiplayerMode; }

            set { _mMultiplayerMode = value; }
        }

        /// <summary>
        /// The PropertySortOrder values across all properties run 0 through 37, each used once.
        /// This one, at 0, is listed first.
        /// </summary>
        [Description("Name used to refer to this mission.")]
        [DisplayName("Name")]
        [PropertySortOrder(0)]
        public string mName
        {
            get { return _mName; }

            set { _mName = value; }
        }

        [PropertySortOrder(2)]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [DisplayName("Name String Id")]
        [Description("String table id for this mission's name.")]
        public string mNameStringTableId
        {
            get { return _mNameStringTableId; }

            set { _mNameStringTableId = value; }
        }

        /// <summary>
        /// This is the only property marked SubAssetProperty(true). It defaults to a relative path
        /// rather than null (see its field initializer).
        /// </summary>
        [Description("Score System settings asset to use for this mission.")]
        [DisplayName("Score Settings Asset")]
        [PropertySortOrder(25)]
        [FileFilter("Score System Settings ( *.scoresettings )|*.scoresettings")]
        [SubAssetProperty(true)]
        public string mScoreSettingsAsset
        {
            get { return _mScoreSettingsAsset; }

            set { _mScoreSettingsAsset = value; }
        }

        [PropertySortOrder(21)]
        [SubAssetProperty(false)]
        [FileFilter("Script Asset ( *.script )|*.script")]

        [Description("Name of script file to be executed.")]
        [DisplayName("Script Filename")]
        public string mScriptFileName
        {
            get { return _mScriptFileName; }

            set { _mScriptFileName = value; }
        }

        [Description("Power cores required in level in order to earn silver medal.")]
        [PropertySortOrder(30)]
        [DisplayName("Silver PowerCore Threshold")]
        public uint mSilverPowerCoreThreshold
        {
            get { return _mSilverPowerCoreThreshold; }

            set { _mSilverPowerCoreThreshold = value; }
        }

        [DisplayName("Silver Score Threshold")]
        [PropertySortOrder(27)]
        [Description("Score required in order to earn silver medal.")]
        public float mSilverScoreThreshold
        {
            get { return _mSilverScoreThreshold; }

            set { _mSilverScoreThreshold = value; }
        }

        /// <summary>
        /// An int that defaults to 0, so missions that never set it have equal values.
        /// </summary>
        [PropertySortOrder(7)]
        [DisplayName("Sort Order")]
        [Description("When displaying the list of all missions in a chapter where this mission should appear.  Skipping numbers is recommended to make future insertions easier.")]
        public int mSortOrder
        {
            get { return _mSortOrder; }

            set { _mSortOrder = value; }
        }

        [DisplayName("Starting Power Core Count Override")]
        [PropertySortOrder(13)]
        [Description("Starting power core count for each power core housing in the mission.")]
        public int mStartingPowerCoreCount
        {
            get { return _mStartingPowerCoreCount; }

            set { _mStartingPowerCoreCount = value; }
        }

        [PropertySortOrder(12)]
        [DisplayName("Starting Resource Count")]
        [Description("Starting resource count for mission.")]
        public int mStartingResourceCount
        {
            get { return _mStartingResourceCount; }

            set { _mStartingResourceCount = value; }
        }

        [Description("Thumbnail to display in the UI.")]
        [DisplayName("Mission Thumbnail")]
        [PropertySortOrder(6)]
        [SubAssetProperty(false)]
        [FileFilter("Image Asset ( *.tga )|*.tga")]
        public string mThumbnail
        {
            get { return _mThumbnail; }

            set { _mThumbnail = value; }
        }

        [PropertySortOrder(15)]
        [DisplayName("Max Towers at a time")]
        [Description("Max number of towers before we sell a random one.")]
        public int mTowerLimit
        {
            get { return _mTowerLimit; }

            set { _mTowerLimit = value; }
        }

        /// <summary>
        /// An enum field with no initializer, so it starts at the enum member whose value is 0.
        /// Like mMultiplayerMode, it is stored in XML by name.
        /// </summary>
        [Description("Meaning of tower type array.")]
        [PropertySortOrder(17)]
        [DisplayName("Tower type array meaning")]
        public TowerTypeArrayMeaning mTowerTypeArrayMeaning
        {
            get { return _mTowerTypeArrayMeaning; }

            set { _mTowerTypeArrayMeaning = value; }
        }

        /// <summary>
        /// A list of objects written with SerializePointer in the binary record. In XML, each
        /// element is written under its own runtime type name.
        /// </summary>
        [PropertySortOrder(18)]
        [Description("Array of tower types.")]
        [DisplayName("Tower Types")]
        public SerializableList<SelectableTowerType> mTowerTypes
        {
            get { return _mTowerTypes; }

            set { _mTowerTypes = value; }
        }

        /// <summary>
        /// Created on demand at (0, 0), like mMissionCameraSettings. Serialize also fills a null
        /// field with the same default.
        /// </summary>
        [DisplayName("UI Mission Location")]
        [PropertySortOrder(10)]
        [Description("X, Y position of the mission location on the mission selection ui.")]
        public HPVector2 mUIMissionLocation
        {
            get
            {
                // Because of this check the getter never returns null. The dotted-name branch in
                // SerializeMember and the XML writer both rely on that.
                if (_mUIMissionLocation == null)
                {
                    _mUIMissionLocation = new HPVector2(0, 0);
                }

                return _mUIMissionLocation;
            }

            set { _mUIMissionLocation = value; }
        }

        [DisplayName("Alien Text")]
        [Description("Tells us this journal entry is being translated from alien text")]
        [PropertySortOrder(5)]
        public bool mUseAlienInfoText
        {
            get { return _mUseAlienInfoText; }

            set { _mUseAlienInfoText = value; }
        }

        /// <summary>
        /// Handles saving and loading with the same sequence of steps, so the binary layout is
        /// defined once. Once success turns false, every later member step is skipped, but the
        /// header rewrite on save and the size check on load still run. Returns false if any step
        /// fails or the loaded size disagrees with the header.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // The offset taken next is recorded before the header, so the size computed at the end
            // counts the header and hash code as well as the members and base data.
            bool success = true;

            // Save the starting position of the object.
            Int64 start = stream.GetOffset();

            // The class hash code and version.
            Int32 classHashCode = StaticClassHashCode;
            // On save this starts as the version in the top 8 bits with a zero size, as a
            // placeholder. For example, 18 << 24 gives 0x12000000, and the real size is written
            // over it at the end. On load, the value read from the stream replaces it.
            UInt32 versionBuf = StaticClassVersion << 24;

            // Read or write the version and size.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref versionBuf);
            }

            // Extract the fields.
            UInt32 version = versionBuf >> 24;
            // For example, a stored word 0x120001A4 gives version 0x12 = 18 and size 0x1A4 = 420
            // bytes. On save these fields come from the placeholder, so size is 0 and is never
            // compared.
            UInt32 size = versionBuf & 0x00FFFFFF;

            // Read or write the class hash code.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref classHashCode);
            }

            // If the version or hash differs, success becomes false, so every member read below is
            // skipped. The stream is then left just after the hash code, and the size check at the
            // end moves it to start + size, past the whole record.
            if (save == false)
            {
                // Check that the class hash code and version number are correct.
                if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }

            // Check to see if the lists are null and create default objects if needed.
            if (_mAllowedCommandersAssets == null)
            {
                // These checks read the fields directly, bypassing the lazy getters, so a null
                // assigned through a setter is replaced here. This way no list or nested object is
                // null when its member step runs.
                _mAllowedCommandersAssets = new SerializableList<string>();
            }

            if (_mCursorAura == null)
            {
                _mCursorAura = new SerializableList<HPAuraReference>();
            }

            if (_mEventsFileNames == null)
            {
                _mEventsFileNames = new SerializableList<string>();
            }

            if (_mItemAssets == null)
            {
                _mItemAssets = new SerializableList<string>();
            }

            // The getters of these two members would create the same defaults, but this method
            // uses the fields, so the checks are needed here as well.
            if (_mMissionCameraSettings == null)
            {
                _mMissionCameraSettings = new MissionCameraSettings();
            }

            if (_mModeLoadoutAssets == null)
            {
                _mModeLoadoutAssets = new SerializableList<string>();
            }

            if (_mTowerTypes == null)
            {
                _mTowerTypes = new SerializableList<SelectableTowerType>();
            }

            if (_mUIMissionLocation == null)
            {
                _mUIMissionLocation = new HPVector2(0, 0);
            }

            // Read or write member mAllowedCommandersAssets.
            if (success)
            {
                // Members are handled in alphabetical order by name, and that order is the same on
                // save and load. Inserting, removing or reordering any step below changes the
                // binary layout.
                success &= HPSerializable.Serialize<string>(context, stream, save, ref _mAllowedCommandersAssets);
            }

            // Read or write member mAmbientSoundName.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mAmbientSoundName);
            }

            // Read or write member mBronzePowerCoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize<UInt32>(context, stream, save, ref _mBronzePowerCoreThreshold);
            }

            // Read or write member mBronzeScoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mBronzeScoreThreshold);
            }

            // Read or write member mChapterId.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mChapterId);
            }

            // Read or write member mCursorAura.
            if (success)
            {
                // The aura list goes through SerializePointer with a false flag rather than
                // Serialize<string>. mTowerTypes is handled the same way, both here and in
                // SerializeMember.
                success &= HPSerializable.SerializePointer(context, stream, save, ref _mCursorAura, false);
            }

            // Read or write member mDescStringTableId.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mDescStringTableId);
            }

            // Read or write member mDisabled.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mDisabled);
            }

            // Read or write member mDisableItemAwards.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mDisableItemAwards);
            }

            // Read or write member mEventsFileNames.
            if (success)
            {
                success &= HPSerializable.Serialize<string>(context, stream, save, ref _mEventsFileNames);
            }

            // Read or write member mGoldPowerCoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize<UInt32>(context, stream, save, ref _mGoldPowerCoreThreshold);
            }

            // Read or write member mGoldScoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mGoldScoreThreshold);
            }

            // Read or write member mIncidentalAudioSuffix.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mIncidentalAudioSuffix);
            }

            // Read or write member mItemAssets.
            if (success)
            {
                success &= HPSerializable.Serialize<string>(context, stream, save, ref _mItemAssets);
            }

            // Read or write member mItemIndex.
            if (success)
            {
                success &= HPSerializable.Serialize<UInt32>(context, stream, save, ref _mItemIndex);
            }

            // Read or write member mJournalStringTableId.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mJournalStringTableId);
            }

            // Read or write member mMapFileName.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mMapFileName);
            }

            // Read or write member mMasterKeyFileName.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mMasterKeyFileName);
            }

            // Read or write member mMaxTowerUpgradeAllowed.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mMaxTowerUpgradeAllowed);
            }

            // Read or write member mMissionCameraSettings.
            if (success)
            {
                // The camera settings are written as a nested object inside this record, and their
                // bytes count toward this record's size.
                success &= HPSerializable.Serialize(context, stream, save, ref _mMissionCameraSettings);
            }

            // Read or write member mMobHealthAdjust.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mMobHealthAdjust);
            }

            // Read or write member mModeLoadoutAssets.
            if (success)
            {
                success &= HPSerializable.Serialize<string>(context, stream, save, ref _mModeLoadoutAssets);
            }

            // Read or write member mMultiplayerMode.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mMultiplayerMode);
            }

            // Read or write member mName.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mName);
            }

            // Read or write member mNameStringTableId.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mNameStringTableId);
            }

            // Read or write member mScoreSettingsAsset.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mScoreSettingsAsset);
            }

            // Read or write member mScriptFileName.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mScriptFileName);
            }

            // Read or write member mSilverPowerCoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize<UInt32>(context, stream, save, ref _mSilverPowerCoreThreshold);
            }

            // Read or write member mSilverScoreThreshold.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mSilverScoreThreshold);
            }

            // Read or write member mSortOrder.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mSortOrder);
            }

            // Read or write member mStartingPowerCoreCount.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mStartingPowerCoreCount);
            }

            // Read or write member mStartingResourceCount.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mStartingResourceCount);
            }

            // Read or write member mThumbnail.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mThumbnail);
            }

            // Read or write member mTowerLimit.
            if (success)
            {
                success &= HPSerializable.Serialize<Int32>(context, stream, save, ref _mTowerLimit);
            }

            // Read or write member mTowerTypeArrayMeaning.
            if (success)
            {
                success &= HPSerializable.Serialize<TowerTypeArrayMeaning>(context, stream, save, ref _mTowerTypeArrayMeaning);
            }

            // Read or write member mTowerTypes.
            if (success)
            {
                success &= HPSerializable.SerializePointer(context, stream, save, ref _mTowerTypes, false);
            }

            // Read or write member mUIMissionLocation.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mUIMissionLocation);
            }

            // Read or write member mUseAlienInfoText.
            if (success)
            {
                success &= HPSerializable.Serialize(context, stream, save, ref _mUseAlienInfoText);
            }

            // Serialize the base class.
            if (success)
            {
                // The base class's data follows this class's members inside the same sized record.
                // On load it is read only if every member step above succeeded.
                success = base.Serialize(context, stream, save);
            }

            Int64 end = stream.GetOffset();
            // Measured from start, so the total includes the header word, the hash code, all
            // members and the base data.
            Int64 size2 = end - start;

            if (save == true)
            {
                // For example, a 420-byte record gives (18 << 24) | 420 = 0x120001A4. The size has
                // to fit in the low 24 bits, which allows at most 16,777,215 bytes.
                versionBuf = (ClassVersion << 24) | (UInt32)size2;
                // The stream goes back to overwrite the placeholder header and then returns to
                // end, so whatever the caller writes next follows this record.
                stream.SeekAbsolute(start);
                HPSerializable.Serialize(context, stream, save, ref versionBuf);
                stream.SeekAbsolute(end);
            }

            // On load, any size mismatch leaves the stream at start + size, using the size read
            // from the header, so the caller continues at the next record, and failure is
            // reported. This includes the short read after a version or hash mismatch.
            if (save == false && size != size2)
            {
                stream.SeekAbsolute(start + size);
                success = false;
            }

            return success;
        }

#pragma warning disable 0168, 0219

        /// <summary>
        /// Reads or writes a single member chosen by name, with no header or hash code, and returns
        /// that step's result. Names are matched exactly and case-sensitively, and any name not
        /// handled here goes to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // See if the given member is one of our class members and serialize if so.
            if (memberName == "mAllowedCommandersAssets")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mAllowedCommandersAssets);
            }

            if (memberName == "mAmbientSoundName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mAmbientSoundName);
            }

            if (memberName == "mBronzePowerCoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mBronzePowerCoreThreshold);
            }

            if (memberName == "mBronzeScoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mBronzeScoreThreshold);
            }

            if (memberName == "mChapterId")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mChapterId);
            }

            if (memberName == "mCursorAura")
            {
                return HPSerializable.SerializePointer(context, stream, save, ref _mCursorAura, false);
            }

            if (memberName == "mDescStringTableId")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mDescStringTableId);
            }

            if (memberName == "mDisabled")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mDisabled);
            }

            if (memberName == "mDisableItemAwards")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mDisableItemAwards);
            }

            if (memberName == "mEventsFileNames")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mEventsFileNames);
            }

            if (memberName == "mGoldPowerCoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mGoldPowerCoreThreshold);
            }

            if (memberName == "mGoldScoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mGoldScoreThreshold);
            }

            if (memberName == "mIncidentalAudioSuffix")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mIncidentalAudioSuffix);
            }

            if (memberName == "mItemAssets")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mItemAssets);
            }

            if (memberName == "mItemIndex")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mItemIndex);
            }

            if (memberName == "mJournalStringTableId")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mJournalStringTableId);
            }

            if (memberName == "mMapFileName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMapFileName);
            }

            if (memberName == "mMasterKeyFileName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMasterKeyFileName);
            }

            if (memberName == "mMaxTowerUpgradeAllowed")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMaxTowerUpgradeAllowed);
            }

            if (memberName == "mMissionCameraSettings")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMissionCameraSettings);
            }

            // See if one of our sub-class members is specified and serialize if so.
            if (memberName.StartsWith("mMissionCameraSettings."))
            {
                return this.mMissionCameraSettings.SerializeMember(context, memberName.Substring(23), stream, save);
            }

            if (memberName == "mMobHealthAdjust")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMobHealthAdjust);
            }

            if (memberName == "mModeLoadoutAssets")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mModeLoadoutAssets);
            }

            if (memberName == "mMultiplayerMode")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mMultiplayerMode);
            }

            if (memberName == "mName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mName);
            }

            if (memberName == "mNameStringTableId")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mNameStringTableId);
            }

            if (memberName == "mScoreSettingsAsset")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mScoreSettingsAsset);
            }

            if (memberName == "mScriptFileName")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mScriptFileName);
            }

            if (memberName == "mSilverPowerCoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mSilverPowerCoreThreshold);
            }

            if (memberName == "mSilverScoreThreshold")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mSilverScoreThreshold);
            }

            if (memberName == "mSortOrder")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mSortOrder);
            }

            if (memberName == "mStartingPowerCoreCount")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mStartingPowerCoreCount);
            }

            if (memberName == "mStartingResourceCount")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mStartingResourceCount);
            }

            if (memberName == "mThumbnail")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mThumbnail);
            }

            if (memberName == "mTowerLimit")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mTowerLimit);
            }

            if (memberName == "mTowerTypeArrayMeaning")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mTowerTypeArrayMeaning);
            }

            if (memberName == "mTowerTypes")
            {
                return HPSerializable.SerializePointer(context, stream, save, ref _mTowerTypes, false);
            }

            if (memberName == "mUIMissionLocation")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mUIMissionLocation);
            }

            // See if one of our sub-class members is specified and serialize if so.
            if (memberName.StartsWith("mUIMissionLocation."))
            {
                // "mUIMissionLocation." is 19 characters, so "mUIMissionLocation.X" is passed on
                // as "X". Reading through the getter creates a (0, 0) vector first if the field is
                // null.
                return this.mUIMissionLocation.SerializeMember(context, memberName.Substring(19), stream, save);
            }

            if (memberName == "mUseAlienInfoText")
            {
                return HPSerializable.Serialize(context, stream, save, ref _mUseAlienInfoText);
            }

            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Applies one child element of this object's XML node, matched by element name. Returns
        /// true for every name handled in the switch, and otherwise returns the base class's result
        /// for the node.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // The "base" element written by SerializeToXml holds the base class's members.
                // Each child goes to the base class, and &= keeps going after a failure, so every
                // child is tried and the result is false if any of them failed.
                case "base":
                    bool success = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, childNode);
                    }

                    return success;

                case "mAllowedCommandersAssets":
                    // A new list replaces the old one, so existing entries are dropped rather than
                    // merged. Each child's InnerText becomes one entry, whatever the child element
                    // is named.
                    this.mAllowedCommandersAssets = new SerializableList<string>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        this.mAllowedCommandersAssets.Add(childNode.InnerText);
                    }

                    return true;

                case "mAmbientSoundName":
                    this.mAmbientSoundName = node.InnerText;
                    return true;

                case "mBronzePowerCoreThreshold":
                    // UInt32.Parse throws FormatException or OverflowException on bad or
                    // out-of-range text instead of returning false, and the exception leaves this
                    // method.
                    this.mBronzePowerCoreThreshold = UInt32.Parse(node.InnerXml);
                    return true;

                case "mBronzeScoreThreshold":
                    // Single.Parse uses the current culture, as does the Single.ToString call in
                    // SerializeToXml. The text reads back as written only under a culture with the
                    // same number format.
                    this.mBronzeScoreThreshold = Single.Parse(node.InnerXml);
                    return true;

                case "mChapterId":
                    this.mChapterId = node.InnerText;
                    return true;

                case "mCursorAura":
                    this.mCursorAura = new SerializableList<HPAuraReference>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Each child is built by SerializeObjectFromXml with no type name passed,
                        // unlike the single objects below, which pass their class name. The writer
                        // names each child element after its runtime type.
                        this.mCursorAura.Add((HPAuraReference)HPSerializable.SerializeObjectFromXml(context, childNode, null));
                    }

                    return true;

                case "mDescStringTableId":
                    this.mDescStringTableId = node.InnerText;
                    return true;

                case "mDisabled":
                    this.mDisabled = Boolean.Parse(node.InnerXml);
                    return true;

                case "mDisableItemAwards":
                    this.mDisableItemAwards = Boolean.Parse(node.InnerXml);
                    return true;

                case "mEventsFileNames":
                    this.mEventsFileNames = new SerializableList<string>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        this.mEventsFileNames.Add(childNode.InnerText);
                    }

                    return true;

                case "mGoldPowerCoreThreshold":
                    this.mGoldPowerCoreThreshold = UInt32.Parse(node.InnerXml);
                    return true;

                case "mGoldScoreThreshold":
                    this.mGoldScoreThreshold = Single.Parse(node.InnerXml);
                    return true;

                case "mIncidentalAudioSuffix":
                    this.mIncidentalAudioSuffix = node.InnerText;
                    return true;

                case "mItemAssets":
                    this.mItemAssets = new SerializableList<string>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        this.mItemAssets.Add(childNode.InnerText);
                    }

                    return true;

                case "mItemIndex":
                    this.mItemIndex = UInt32.Parse(node.InnerXml);
                    return true;

                case "mJournalStringTableId":
                    this.mJournalStringTableId = node.InnerText;
                    return true;

                case "mMapFileName":
                    this.mMapFileName = node.InnerText;
                    return true;

                case "mMasterKeyFileName":
                    this.mMasterKeyFileName = node.InnerText;
                    return true;

                case "mMaxTowerUpgradeAllowed":
                    this.mMaxTowerUpgradeAllowed = Int32.Parse(node.InnerXml);
                    return true;

                case "mMissionCameraSettings":
                    // The whole node is passed with the class name, because SerializeToXml writes
                    // this object under the member name "mMissionCameraSettings" rather than its
                    // type name.
                    this.mMissionCameraSettings = (MissionCameraSettings)HPSerializable.SerializeObjectFromXml(context, node, "MissionCameraSettings");
                    return true;

                case "mMobHealthAdjust":
                    this.mMobHealthAdjust = Single.Parse(node.InnerXml);
                    return true;

                case "mModeLoadoutAssets":
                    this.mModeLoadoutAssets = new SerializableList<string>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        this.mModeLoadoutAssets.Add(childNode.InnerText);
                    }

                    return true;

                case "mMultiplayerMode":
                    // Enum.Parse throws ArgumentException if the text matches no member name and
                    // is not numeric.
                    this.mMultiplayerMode = (MultiplayerMode)Enum.Parse(typeof(MultiplayerMode), node.InnerXml);
                    return true;

                case "mName":
                    this.mName = node.InnerText;
                    return true;

                case "mNameStringTableId":
                    this.mNameStringTableId = node.InnerText;
                    return true;

                case "mScoreSettingsAsset":
                    this.mScoreSettingsAsset = node.InnerText;
                    return true;

                case "mScriptFileName":
                    this.mScriptFileName = node.InnerText;
                    return true;

                case "mSilverPowerCoreThreshold":
                    this.mSilverPowerCoreThreshold = UInt32.Parse(node.InnerXml);
                    return true;

                case "mSilverScoreThreshold":
                    this.mSilverScoreThreshold = Single.Parse(node.InnerXml);
                    return true;

                case "mSortOrder":
                    this.mSortOrder = Int32.Parse(node.InnerXml);
                    return true;

                case "mStartingPowerCoreCount":
                    this.mStartingPowerCoreCount = Int32.Parse(node.InnerXml);
                    return true;

                case "mStartingResourceCount":
                    this.mStartingResourceCount = Int32.Parse(node.InnerXml);
                    return true;

                case "mThumbnail":
                    this.mThumbnail = node.InnerText;
                    return true;

                case "mTowerLimit":
                    this.mTowerLimit = Int32.Parse(node.InnerXml);
                    return true;

                case "mTowerTypeArrayMeaning":
                    this.mTowerTypeArrayMeaning = (TowerTypeArrayMeaning)Enum.Parse(typeof(TowerTypeArrayMeaning), node.InnerXml);
                    return true;

                case "mTowerTypes":
                    this.mTowerTypes = new SerializableList<SelectableTowerType>();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Built the same way as mCursorAura entries: each child element is named
                        // after the runtime type of the tower entry it holds.
                        this.mTowerTypes.Add((SelectableTowerType)HPSerializable.SerializeObjectFromXml(context, childNode, null));
                    }

                    return true;

                case "mUIMissionLocation":
                    this.mUIMissionLocation = (HPVector2)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2");
                    return true;

                case "mUseAlienInfoText":
                    this.mUseAlienInfoText = Boolean.Parse(node.InnerXml);
                    return true;
            }

            // Element names not listed above, including any that belong to the base class and
            // appear outside a "base" wrapper, are passed to the base class.
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes this object as an element named nodeName. It contains a "base" element for the
        /// base class, followed by the members in the same alphabetical order as the binary record.
        /// The return value reflects only the base class, because the member writes here report no
        /// status.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Write out Xref attribute if this object is referenced by more than one other object.
            if (this.RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }

            // Serialize the base class.
            success = success && base.SerializeToXml(context, "base");

            // Write out all the class members.
            if (this.mAllowedCommandersAssets != null && this.mAllowedCommandersAssets.Count > 0)
            {
                // Lists are written only when non-null and non-empty, with each entry as a
                // "string" element. SerializeMemberFromXml ignores those element names and reads
                // only their text.
                context.XmlWriter.WriteStartElement("mAllowedCommandersAssets");
                foreach (string element in this.mAllowedCommandersAssets)
                {
                    context.XmlWriter.WriteElementString("string", element.ToString());
                }

                context.XmlWriter.WriteEndElement();
            }

            // A null string is written as an empty element, so it comes back as an empty string
            // rather than null.
            context.XmlWriter.WriteElementString("mAmbientSoundName", this.mAmbientSoundName == null ? "" : this.mAmbientSoundName);
            context.XmlWriter.WriteElementString("mBronzePowerCoreThreshold", this.mBronzePowerCoreThreshold.ToString());
            // Numbers are written with ToString under the current culture, for example 30000 gives
            // "30000". The reader parses them with the matching Parse method.
            context.XmlWriter.WriteElementString("mBronzeScoreThreshold", this.mBronzeScoreThreshold.ToString());
            context.XmlWriter.WriteElementString("mChapterId", this.mChapterId == null ? "" : this.mChapterId);
            if (this.mCursorAura != null && this.mCursorAura.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mCursorAura");
                foreach (HPAuraReference element in this.mCursorAura)
                {
                    // Each aura is written under its runtime type name, so an HPAuraReference
                    // becomes an "HPAuraReference" element inside "mCursorAura".
                    HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteElementString("mDescStringTableId", this.mDescStringTableId == null ? "" : this.mDescStringTableId);
            context.XmlWriter.WriteElementString("mDisabled", this.mDisabled.ToString());
            context.XmlWriter.WriteElementString("mDisableItemAwards", this.mDisableItemAwards.ToString());
            if (this.mEventsFileNames != null && this.mEventsFileNames.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mEventsFileNames");
                foreach (string element in this.mEventsFileNames)
                {
                    context.XmlWriter.WriteElementString("string", element.ToString());
                }

                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteElementString("mGoldPowerCoreThreshold", this.mGoldPowerCoreThreshold.ToString());
            context.XmlWriter.WriteElementString("mGoldScoreThreshold", this.mGoldScoreThreshold.ToString());
            context.XmlWriter.WriteElementString("mIncidentalAudioSuffix", this.mIncidentalAudioSuffix == null ? "" : this.mIncidentalAudioSuffix);
            if (this.mItemAssets != null && this.mItemAssets.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mItemAssets");
                foreach (string element in this.mItemAssets)
                {
                    context.XmlWriter.WriteElementString("string", element.ToString());
                }

                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteElementString("mItemIndex", this.mItemIndex.ToString());
            context.XmlWriter.WriteElementString("mJournalStringTableId", this.mJournalStringTableId == null ? "" : this.mJournalStringTableId);
            context.XmlWriter.WriteElementString("mMapFileName", this.mMapFileName == null ? "" : this.mMapFileName);
            context.XmlWriter.WriteElementString("mMasterKeyFileName", this.mMasterKeyFileName == null ? "" : this.mMasterKeyFileName);
            context.XmlWriter.WriteElementString("mMaxTowerUpgradeAllowed", this.mMaxTowerUpgradeAllowed.ToString());
            if (this.mMissionCameraSettings != null)
            {
                // The property getter never returns null, so this element is always written. It
                // uses the member name as the element name, which is what the reader's
                // "mMissionCameraSettings" case looks for.
                HPSerializable.SerializeObjectToXml(context, this.mMissionCameraSettings, "mMissionCameraSettings");
            }

            context.XmlWriter.WriteElementString("mMobHealthAdjust", this.mMobHealthAdjust.ToString());
            if (this.mModeLoadoutAssets != null && this.mModeLoadoutAssets.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mModeLoadoutAssets");
                foreach (string element in this.mModeLoadoutAssets)
                {
                    context.XmlWriter.WriteElementString("string", element.ToString());
                }

                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteElementString("mMultiplayerMode", this.mMultiplayerMode.ToString());
            context.XmlWriter.WriteElementString("mName", this.mName == null ? "" : this.mName);
            context.XmlWriter.WriteElementString("mNameStringTableId", this.mNameStringTableId == null ? "" : this.mNameStringTableId);
            context.XmlWriter.WriteElementString("mScoreSettingsAsset", this.mScoreSettingsAsset == null ? "" : this.mScoreSettingsAsset);
            context.XmlWriter.WriteElementString("mScriptFileName", this.mScriptFileName == null ? "" : this.mScriptFileName);
            context.XmlWriter.WriteElementString("mSilverPowerCoreThreshold", this.mSilverPowerCoreThreshold.ToString());
            context.XmlWriter.WriteElementString("mSilverScoreThreshold", this.mSilverScoreThreshold.ToString());
            context.XmlWriter.WriteElementString("mSortOrder", this.mSortOrder.ToString());
            context.XmlWriter.WriteElementString("mStartingPowerCoreCount", this.mStartingPowerCoreCount.ToString());
            context.XmlWriter.WriteElementString("mStartingResourceCount", this.mStartingResourceCount.ToString());
            context.XmlWriter.WriteElementString("mThumbnail", this.mThumbnail == null ? "" : this.mThumbnail);
            context.XmlWriter.WriteElementString("mTowerLimit", this.mTowerLimit.ToString());
            context.XmlWriter.WriteElementString("mTowerTypeArrayMeaning", this.mTowerTypeArrayMeaning.ToString());
            if (this.mTowerTypes != null && this.mTowerTypes.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mTowerTypes");
                foreach (SelectableTowerType element in this.mTowerTypes)
                {
                    HPSerializable.SerializeObjectToXml(context, element, element.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }

            if (this.mUIMissionLocation != null)
            {
                // As with the camera settings, the getter supplies (0, 0) when the field is null,
                // so this element is always written.
                HPSerializable.SerializeObjectToXml(context, this.mUIMissionLocation, "mUIMissionLocation");
            }

            context.XmlWriter.WriteElementString("mUseAlienInfoText", this.mUseAlienInfoText.ToString());

            // Closes the element opened with nodeName, after the base element and every member.
            context.XmlWriter.WriteEndElement();

            return success;
        }

#pragma warning restore 0168, 0219

        /// <summary>
        /// Every list field starts as an empty list, so a new mission has no nulls for the null
        /// checks in Serialize to replace.
        /// </summary>
        private SerializableList<string> _mAllowedCommandersAssets = new SerializableList<string>();

        private String _mAmbientSoundName;

        /// <summary>
        /// The power core thresholds default to 1, 24 and 24 for bronze, silver and gold.
        /// </summary>
        private UInt32 _mBronzePowerCoreThreshold = 1;

        private Single _mBronzeScoreThreshold = 30000;

        private String _mChapterId = "";

        private SerializableList<HPAuraReference> _mCursorAura = new SerializableList<HPAuraReference>();

        private String _mDescStringTableId = "";

        private Boolean _mDisabled;

        private Boolean _mDisableItemAwards;

        private SerializableList<string> _mEventsFileNames = new SerializableList<string>();

        private UInt32 _mGoldPowerCoreThreshold = 24;

        private Single _mGoldScoreThreshold = 50000;

        private String _mIncidentalAudioSuffix;

        private SerializableList<string> _mItemAssets = new SerializableList<string>();

        private UInt32 _mItemIndex;

        private String _mJournalStringTableId = "";

        private String _mMapFileName;

        private String _mMasterKeyFileName;

        /// <summary>
        /// Defaults to 2, inside the 0 to 3 slider range on its property.
        /// </summary>
        private Int32 _mMaxTowerUpgradeAllowed = 2;

        /// <summary>
        /// Has no initializer. It is created on demand by the mMissionCameraSettings getter or by
        /// Serialize.
        /// </summary>
        private MissionCameraSettings _mMissionCameraSettings;

        /// <summary>
        /// Defaults to 1, inside the 0.25 to 4 slider range on its property.
        /// </summary>
        private Single _mMobHealthAdjust = 1;

        private SerializableList<string> _mModeLoadoutAssets = new SerializableList<string>();

        private MultiplayerMode _mMultiplayerMode;

        private String _mName;

        private String _mNameStringTableId = "";

        /// <summary>
        /// The doubled backslash is a C# escape, so the stored path contains a single backslash
        /// between folder and file name.
        /// </summary>
        private String _mScoreSettingsAsset = "Gameplay\\multiplayer.scoresettings";

        private String _mScriptFileName;

        private UInt32 _mSilverPowerCoreThreshold = 24;

        private Single _mSilverScoreThreshold = 40000;

        private Int32 _mSortOrder;

        private Int32 _mStartingPowerCoreCount;

        private Int32 _mStartingResourceCount;

        private String _mThumbnail;

        private Int32 _mTowerLimit;

        private TowerTypeArrayMeaning _mTowerTypeArrayMeaning;

        private SerializableList<SelectableTowerType> _mTowerTypes = new SerializableList<SelectableTowerType>();

        /// <summary>
        /// Has no initializer. It becomes (0, 0) on first access through the getter or during
        /// Serialize.
        /// </summary>
        private HPVector2 _mUIMissionLocation;

        private Boolean _mUseAlienInfoText;
    }
}
