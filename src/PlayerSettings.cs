/*
 * Holds the player's game, audio, video and key-binding options as one object that can be saved
 * and loaded both as a binary block and as XML. Each setting is a protected field whose
 * initializer is its default, exposed through a property whose ComponentModel attributes shape how
 * it appears in a property grid. Serialize writes or reads the fields in one fixed order behind a
 * header that packs class version and block size, then hands off to the base class, while
 * SerializeMember reaches a single field by name. SerializeToXml writes the base data first under
 * a base element and then one element per setting, and SerializeMemberFromXml applies them back by
 * element name in any order.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
    /// <summary>
    /// The identity values are kept twice, as instance overrides and as static properties.
    /// Serialize writes and checks only the static pair, so the two pairs must stay equal. The
    /// property setters add no checks, so any value of the field's type is accepted, for example a
    /// volume of -2 or a flag of 7, and the binary and XML loaders accept the same.
    /// </summary>
    public class PlayerSettings : HPSerializable
    {
         #region Class Information
        // -1580087480 0xA1D1C748
        [Browsable(false)]
        public override int ClassHashCode
        {
            // Returns the same value as StaticClassHashCode. Serialize writes and checks the
            // static one, so if only this override changed, the hash a caller sees here would no
            // longer match what is stored in saved blocks.
            get { return unchecked((int)0xA1D1C748); }
        }

        // 4
        [Browsable(false)]
        public override uint ClassVersion
        {
            // On save, Serialize shifts the version into the top 8 bits of the block header. On
            // load, it compares the stored value with StaticClassVersion, so this override and the
            // static one must agree.
            get { return 0x00000004; }
        }
        
        /// <summary>
        /// Same string as StaticFileExtension. Change both together so instance and static callers
        /// see one extension.
        /// </summary>
        [Browsable(false)]
        public override string FileExtension
        {
            get { return ".poc.xml"; }
        }

        /// <summary>
        /// This is the class-level name string. It is separate from the per-property DisplayName
        /// attributes below, which only label single settings.
        /// </summary>
        [Browsable(false)]
        public override string DisplayName
        {
            get { return "PlayerSettings"; }
        }
        #endregion

        #region Static Class Information
       
        // -1580087480 0xA1D1C748
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            // Static twin of ClassHashCode, usable without an instance. Serialize uses this one
            // both to write the hash and to check it on load. The hex literal exceeds
            // int.MaxValue, so unchecked is needed for the constant cast to int to compile; it
            // yields the negative value noted above.
            get { return unchecked((int)0xA1D1C748); }
        }

        // 4
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // Only 8 bits of the version survive in the header because Serialize shifts it left by
            // 24. Values up to 255 round-trip; a larger version would lose its high bits.
            get { return 0x00000004; }
        }

        [Browsable(false)]
        public static string StaticFileExtension
        {
            // Kept equal to the instance FileExtension.
            get { return ".poc.xml"; }
        }

        [Browsable(false)]
        public static string StaticDisplayName
        {
            // Kept equal to the instance DisplayName.
            get { return "PlayerSettings"; }
        }
        #endregion

        #region Serialized Data
        /// <summary>
        /// Each field initializer is that setting's default. A new object holds these values until
        /// loading overwrites them. An XML file that lacks an element leaves the matching field at
        /// whatever it held before, and a failed binary load can leave later fields untouched.
        /// </summary>
        protected float _mDefaultGameSpeed = 1.000000f;

        /// <summary>
        /// DisplayName and Description are System.ComponentModel attributes read by property-grid
        /// editors. PropertySortOrder numbers are separate from serialization, which follows field
        /// declaration order in both Serialize and SerializeToXml.
        /// </summary>
        [PropertySortOrder(36)]
        [DisplayName("DefaultGameSpeed")]
        [Description("How fast the game runs by default.")]
        public float mDefaultGameSpeed
        {
            get { return _mDefaultGameSpeed; }
            set { _mDefaultGameSpeed = value; }
        }

        /// <summary>
        /// Float volumes here default to 0.5 or 1.0. Nothing in this class clamps them, so any
        /// range limit must be enforced by whatever applies them.
        /// </summary>
        protected float _mEffectsVolume = 0.500000f;

        [PropertySortOrder(50)]
        [DisplayName("EffectsVolume")]
        [Description("")]
        public float mEffectsVolume
        {
            get { return _mEffectsVolume; }
            set { _mEffectsVolume = value; }
        }

        /// <summary>
        /// On/off options are stored as uint rather than bool and default to 0 or 1. The setter,
        /// UInt32.Parse and the binary reader all accept any uint, so readers of these fields
        /// should not assume only 0 or 1.
        /// </summary>
        protected uint _mEnableAllMissionsAndModes = 0x00000000;

        [PropertySortOrder(40)]
        [DisplayName("EnableAllMissionsAndModes")]
        [Description("Allow all missions and modes to be available before completing a mission.")]
        public uint mEnableAllMissionsAndModes
        {
            get { return _mEnableAllMissionsAndModes; }
            set { _mEnableAllMissionsAndModes = value; }
        }

        /// <summary>
        /// Defaults to 0 like mEnableAllMissionsAndModes. Both are plain uints saved and loaded
        /// independently; nothing here links one to the other.
        /// </summary>
        protected uint _mEnableEliteDifficulty = 0x00000000;

        [PropertySortOrder(39)]
        [DisplayName("EnableEliteDifficulty")]
        [Description("Allow the elite difficulty level to be available before completing a mission.")]
        public uint mEnableEliteDifficulty
        {
            get { return _mEnableEliteDifficulty; }
            set { _mEnableEliteDifficulty = value; }
        }

        /// <summary>
        /// Defaults to 1. In XML it is written as the decimal text "1" and parsed back with
        /// UInt32.Parse.
        /// </summary>
        protected uint _mEnableTemporalTowerVisEffect = 0x00000001;

        [PropertySortOrder(57)]
        [DisplayName("EnableTemporalTowerVisEffect")]
        [Description("")]
        public uint mEnableTemporalTowerVisEffect
        {
            get { return _mEnableTemporalTowerVisEffect; }
            set { _mEnableTemporalTowerVisEffect = value; }
        }

        /// <summary>
        /// Text and voice chat flags are separate fields with separate defaults of 1, each
        /// serialized on its own.
        /// </summary>
        protected uint _mEnableTextChat = 0x00000001;

        [PropertySortOrder(58)]
        [DisplayName("EnableTextChat")]
        [Description("")]
        public uint mEnableTextChat
        {
            get { return _mEnableTextChat; }
            set { _mEnableTextChat = value; }
        }

        protected uint _mEnableVoiceChat = 0x00000001;

        [PropertySortOrder(59)]
        [DisplayName("EnableVoiceChat")]
        [Description("")]
        public uint mEnableVoiceChat
        {
            get { return _mEnableVoiceChat; }
            set { _mEnableVoiceChat = value; }
        }

        /// <summary>
        /// Defaults to 3.0. Like every float here, it is stored in binary through the float
        /// Serialize overload and in XML as the text from float.ToString.
        /// </summary>
        protected float _mFastForwardMultiplier = 3.000000f;

        [PropertySortOrder(37)]
        [DisplayName("FastForwardMultiplier")]
        [Description("How fast fast-foward is in the game.")]
        public float mFastForwardMultiplier
        {
            get { return _mFastForwardMultiplier; }
            set { _mFastForwardMultiplier = value; }
        }

        /// <summary>
        /// Defaults to 1.0 and sits beside mGameEventVoiceVolume, but the two are independent
        /// fields with no shared rule in this class.
        /// </summary>
        protected float _mGameEventVoiceFrequency = 1.000000f;

        [PropertySortOrder(53)]
        [DisplayName("GameEventVoiceFrequency")]
        [Description("")]
        public float mGameEventVoiceFrequency
        {
            get { return _mGameEventVoiceFrequency; }
            set { _mGameEventVoiceFrequency = value; }
        }

        protected float _mGameEventVoiceVolume = 1.000000f;

        [PropertySortOrder(52)]
        [DisplayName("GameEventVoiceVolume")]
        [Description("")]
        public float mGameEventVoiceVolume
        {
            get { return _mGameEventVoiceVolume; }
            set { _mGameEventVoiceVolume = value; }
        }

        /// <summary>
        /// Binding strings start as empty strings rather than null. A null can only arrive through
        /// the setter; SerializeToXml then writes it as an empty element, which reads back as ""
        /// rather than null.
        /// </summary>
        protected String _mGameplayActivateMobInfo = "";

        [PropertySortOrder(29)]
        [DisplayName("GameplayActivateMobInfo")]
        [Description("Key / Button binding")]
        public String mGameplayActivateMobInfo
        {
            get { return _mGameplayActivateMobInfo; }
            set { _mGameplayActivateMobInfo = value; }
        }

        /// <summary>
        /// Fields ending in Gamepad sit beside a same-named field without the suffix. Each is a
        /// separate string, saved and loaded independently, with no format check on the binding
        /// text.
        /// </summary>
        protected String _mGameplayActivateMobInfoGamepad = "";

        [PropertySortOrder(6)]
        [DisplayName("GameplayActivateMobInfoGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayActivateMobInfoGamepad
        {
            get { return _mGameplayActivateMobInfoGamepad; }
            set { _mGameplayActivateMobInfoGamepad = value; }
        }

        protected String _mGameplayBeginTypingChatMsg = "";

        [PropertySortOrder(33)]
        [DisplayName("GameplayBeginTypingChatMsg")]
        [Description("Key / Button binding")]
        public String mGameplayBeginTypingChatMsg
        {
            get { return _mGameplayBeginTypingChatMsg; }
            set { _mGameplayBeginTypingChatMsg = value; }
        }

        /// <summary>
        /// Camera pan and tower menu actions each have Primary and Secondary fields. These are
        /// independent strings, and each has its own slot in the binary layout.
        /// </summary>
        protected String _mGameplayCameraPanBackwardPrimary = "";

        [PropertySortOrder(11)]
        [DisplayName("GameplayCameraPanBackwardPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanBackwardPrimary
        {
            get { return _mGameplayCameraPanBackwardPrimary; }
            set { _mGameplayCameraPanBackwardPrimary = value; }
        }

        protected String _mGameplayCameraPanBackwardSecondary = "";

        [PropertySortOrder(12)]
        [DisplayName("GameplayCameraPanBackwardSecondary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanBackwardSecondary
        {
            get { return _mGameplayCameraPanBackwardSecondary; }
            set { _mGameplayCameraPanBackwardSecondary = value; }
        }

        protected String _mGameplayCameraPanForwardPrimary = "";

        [PropertySortOrder(9)]
        [DisplayName("GameplayCameraPanForwardPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanForwardPrimary
        {
            get { return _mGameplayCameraPanForwardPrimary; }
            set { _mGameplayCameraPanForwardPrimary = value; }
        }

        protected String _mGameplayCameraPanForwardSecondary = "";

        [PropertySortOrder(10)]
        [DisplayName("GameplayCameraPanForwardSecondary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanForwardSecondary
        {
            get { return _mGameplayCameraPanForwardSecondary; }
            set { _mGameplayCameraPanForwardSecondary = value; }
        }

        protected String _mGameplayCameraPanLeftPrimary = "";

        [PropertySortOrder(13)]
        [DisplayName("GameplayCameraPanLeftPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanLeftPrimary
        {
            get { return _mGameplayCameraPanLeftPrimary; }
            set { _mGameplayCameraPanLeftPrimary = value; }
        }

        protected String _mGameplayCameraPanLeftSecondary = "";

        [PropertySortOrder(14)]
        [DisplayName("GameplayCameraPanLeftSecondary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanLeftSecondary
        {
            get { return _mGameplayCameraPanLeftSecondary; }
            set { _mGameplayCameraPanLeftSecondary = value; }
        }

        protected String _mGameplayCameraPanRightPrimary = "";

        [PropertySortOrder(15)]
        [DisplayName("GameplayCameraPanRightPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanRightPrimary
        {
            get { return _mGameplayCameraPanRightPrimary; }
            set { _mGameplayCameraPanRightPrimary = value; }
        }

        protected String _mGameplayCameraPanRightSecondary = "";

        [PropertySortOrder(16)]
        [DisplayName("GameplayCameraPanRightSecondary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraPanRightSecondary
        {
            get { return _mGameplayCameraPanRightSecondary; }
            set { _mGameplayCameraPanRightSecondary = value; }
        }

        /// <summary>
        /// The field and property are named mGameplayCameraRotateLeft while the DisplayName text
        /// differs. XML element names and SerializeMember keys use the property name, so the
        /// display text can change without affecting stored data.
        /// </summary>
        protected String _mGameplayCameraRotateLeft = "";

        [PropertySortOrder(22)]
        [DisplayName("GameplayCameraRotateLeftPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayCameraRotateLeft
        {
            get { return _mGameplayCameraRotateLeft; }
            set { _mGameplayCameraRotateLeft = value; }
        }

        protected String _mGameplayCameraRotateRight = "";

        [PropertySortOrder(21)]
        [DisplayName("GameplayCameraRotateRight")]
        [Description("Key / Button binding")]
        public String mGameplayCameraRotateRight
        {
            get { return _mGameplayCameraRotateRight; }
            set { _mGameplayCameraRotateRight = value; }
        }

        protected String _mGameplayCameraViewOpponent = "";

        [PropertySortOrder(23)]
        [DisplayName("GameplayCameraViewOpponent")]
        [Description("Key / Button binding")]
        public String mGameplayCameraViewOpponent
        {
            get { return _mGameplayCameraViewOpponent; }
            set { _mGameplayCameraViewOpponent = value; }
        }

        protected String _mGameplayCameraZoomIn = "";

        /// <summary>
        /// The displayed label differs from the property name. Stored data is keyed by
        /// mGameplayCameraZoomIn in XML and in SerializeMember, so only the grid label depends on
        /// this string.
        /// </summary>
        [PropertySortOrder(19)]
        [DisplayName("GameplayCameraZoomI")]
        [Description("Key / Button binding")]
        public String mGameplayCameraZoomIn
        {
            get { return _mGameplayCameraZoomIn; }
            set { _mGameplayCameraZoomIn = value; }
        }

        protected String _mGameplayCameraZoomOut = "";

        [PropertySortOrder(20)]
        [DisplayName("GameplayCameraZoomOut")]
        [Description("Key / Button binding")]
        public String mGameplayCameraZoomOut
        {
            get { return _mGameplayCameraZoomOut; }
            set { _mGameplayCameraZoomOut = value; }
        }

        protected String _mGameplayChangeGraph = "";

        [PropertySortOrder(28)]
        [DisplayName("GameplayChangeGraph")]
        [Description("Key / Button binding")]
        public String mGameplayChangeGraph
        {
            get { return _mGameplayChangeGraph; }
            set { _mGameplayChangeGraph = value; }
        }

        protected String _mGameplayChangeGraphGamepad = "";

        [PropertySortOrder(5)]
        [DisplayName("GameplayChangeGraphGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayChangeGraphGamepad
        {
            get { return _mGameplayChangeGraphGamepad; }
            set { _mGameplayChangeGraphGamepad = value; }
        }

        protected String _mGameplayChangePIPSize = "";

        [PropertySortOrder(31)]
        [DisplayName("GameplayChangePIPSize")]
        [Description("Key / Button binding")]
        public String mGameplayChangePIPSize
        {
            get { return _mGameplayChangePIPSize; }
            set { _mGameplayChangePIPSize = value; }
        }

        protected String _mGameplayCheckpointBack = "";

        [PropertySortOrder(32)]
        [DisplayName("GameplayCheckpointBack")]
        [Description("Key / Button binding")]
        public String mGameplayCheckpointBack
        {
            get { return _mGameplayCheckpointBack; }
            set { _mGameplayCheckpointBack = value; }
        }

        protected String _mGameplayCheckpointBackGamepad = "";

        [PropertySortOrder(7)]
        [DisplayName("GameplayCheckpointBackGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayCheckpointBackGamepad
        {
            get { return _mGameplayCheckpointBackGamepad; }
            set { _mGameplayCheckpointBackGamepad = value; }
        }

        protected String _mGameplayFireSpecialWeapon = "";

        [PropertySortOrder(26)]
        [DisplayName("GameplayFireSpecialWeapon")]
        [Description("Key / Button binding")]
        public String mGameplayFireSpecialWeapon
        {
            get { return _mGameplayFireSpecialWeapon; }
            set { _mGameplayFireSpecialWeapon = value; }
        }

        protected String _mGameplayFireSpecialWeaponGamepad = "";

        [PropertySortOrder(3)]
        [DisplayName("GameplayFireSpecialWeaponGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayFireSpecialWeaponGamepad
        {
            get { return _mGameplayFireSpecialWeaponGamepad; }
            set { _mGameplayFireSpecialWeaponGamepad = value; }
        }

        protected String _mGameplayToggleGameSpeed = "";

        [PropertySortOrder(34)]
        [DisplayName("GameplayToggleGameSpeed")]
        [Description("Key / Button binding")]
        public String mGameplayToggleGameSpeed
        {
            get { return _mGameplayToggleGameSpeed; }
            set { _mGameplayToggleGameSpeed = value; }
        }

        protected String _mGameplayToggleGameSpeedGamepad = "";

        [PropertySortOrder(8)]
        [DisplayName("GameplayToggleGameSpeedGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayToggleGameSpeedGamepad
        {
            get { return _mGameplayToggleGameSpeedGamepad; }
            set { _mGameplayToggleGameSpeedGamepad = value; }
        }

        protected String _mGameplayToggleHeatmapVisibility = "";

        [PropertySortOrder(25)]
        [DisplayName("GameplayToggleHeatmapVisibility")]
        [Description("Key / Button binding")]
        public String mGameplayToggleHeatmapVisibility
        {
            get { return _mGameplayToggleHeatmapVisibility; }
            set { _mGameplayToggleHeatmapVisibility = value; }
        }

        protected String _mGameplayToggleHeatmapVisibilityGamepad = "";

        [PropertySortOrder(2)]
        [DisplayName("GameplayToggleHeatmapVisibilityGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayToggleHeatmapVisibilityGamepad
        {
            get { return _mGameplayToggleHeatmapVisibilityGamepad; }
            set { _mGameplayToggleHeatmapVisibilityGamepad = value; }
        }

        protected String _mGameplayToggleMobHealthBars = "";

        [PropertySortOrder(27)]
        [DisplayName("GameplayToggleMobHealthBars")]
        [Description("Key / Button binding")]
        public String mGameplayToggleMobHealthBars
        {
            get { return _mGameplayToggleMobHealthBars; }
            set { _mGameplayToggleMobHealthBars = value; }
        }

        protected String _mGameplayToggleMobHealthBarsGamepad = "";

        [PropertySortOrder(4)]
        [DisplayName("GameplayToggleMobHealthBarsGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayToggleMobHealthBarsGamepad
        {
            get { return _mGameplayToggleMobHealthBarsGamepad; }
            set { _mGameplayToggleMobHealthBarsGamepad = value; }
        }

        protected String _mGameplayTogglePathVisibility = "";

        [PropertySortOrder(24)]
        [DisplayName("GameplayTogglePathVisibility")]
        [Description("Key / Button binding")]
        public String mGameplayTogglePathVisibility
        {
            get { return _mGameplayTogglePathVisibility; }
            set { _mGameplayTogglePathVisibility = value; }
        }

        protected String _mGameplayTogglePathVisibilityGamepad = "";

        [PropertySortOrder(1)]
        [DisplayName("GameplayTogglePathVisibilityGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayTogglePathVisibilityGamepad
        {
            get { return _mGameplayTogglePathVisibilityGamepad; }
            set { _mGameplayTogglePathVisibilityGamepad = value; }
        }

        protected String _mGameplayTogglePIP = "";

        [PropertySortOrder(30)]
        [DisplayName("GameplayTogglePIP")]
        [Description("Key / Button binding")]
        public String mGameplayTogglePIP
        {
            get { return _mGameplayTogglePIP; }
            set { _mGameplayTogglePIP = value; }
        }

        protected String _mGameplayTowerMenuGamepad = "";

        [PropertySortOrder(0)]
        [DisplayName("GameplayTowerMenuGamepad")]
        [Description("Key / Button binding")]
        public String mGameplayTowerMenuGamepad
        {
            get { return _mGameplayTowerMenuGamepad; }
            set { _mGameplayTowerMenuGamepad = value; }
        }

        protected String _mGameplayTowerMenuPrimary = "";

        [PropertySortOrder(17)]
        [DisplayName("GameplayTowerMenuPrimary")]
        [Description("Key / Button binding")]
        public String mGameplayTowerMenuPrimary
        {
            get { return _mGameplayTowerMenuPrimary; }
            set { _mGameplayTowerMenuPrimary = value; }
        }

        protected String _mGameplayTowerMenuSecondary = "";

        [PropertySortOrder(18)]
        [DisplayName("GameplayTowerMenuSecondary")]
        [Description("Key / Button binding")]
        public String mGameplayTowerMenuSecondary
        {
            get { return _mGameplayTowerMenuSecondary; }
            set { _mGameplayTowerMenuSecondary = value; }
        }

        /// <summary>
        /// Master, music, effects and story voice volumes all default to 0.5, while game-event
        /// voice and voice chat volumes default to 1.0.
        /// </summary>
        protected float _mMasterVolume = 0.500000f;

        [PropertySortOrder(48)]
        [DisplayName("MasterVolume")]
        [Description("")]
        public float mMasterVolume
        {
            get { return _mMasterVolume; }
            set { _mMasterVolume = value; }
        }

        /// <summary>
        /// The DisplayName contains a space, but serialization keys stay mMouseSensitivity. Passing
        /// "Mouse Sensitivity" to SerializeMember would fall through to the base class.
        /// </summary>
        protected float _mMouseSensitivity = 2.000000f;

        [PropertySortOrder(35)]
        [DisplayName("Mouse Sensitivity")]
        [Description("How sensitive the mouse is.")]
        public float mMouseSensitivity
        {
            get { return _mMouseSensitivity; }
            set { _mMouseSensitivity = value; }
        }

        protected float _mMusicVolume = 0.500000f;

        [PropertySortOrder(49)]
        [DisplayName("MusicVolume")]
        [Description("")]
        public float mMusicVolume
        {
            get { return _mMusicVolume; }
            set { _mMusicVolume = value; }
        }

        /// <summary>
        /// Defaults to 1, as does mShowSubtitles. Both follow the uint flag pattern described
        /// above.
        /// </summary>
        protected uint _mShowGameTips = 0x00000001;

        [PropertySortOrder(56)]
        [DisplayName("ShowGameTips")]
        [Description("")]
        public uint mShowGameTips
        {
            get { return _mShowGameTips; }
            set { _mShowGameTips = value; }
        }

        protected uint _mShowSubtitles = 0x00000001;

        [PropertySortOrder(55)]
        [DisplayName("ShowSubtitles")]
        [Description("")]
        public uint mShowSubtitles
        {
            get { return _mShowSubtitles; }
            set { _mShowSubtitles = value; }
        }

        protected float _mStoryVoiceVolume = 0.500000f;

        [PropertySortOrder(51)]
        [DisplayName("StoryVoiceVolume")]
        [Description("")]
        public float mStoryVoiceVolume
        {
            get { return _mStoryVoiceVolume; }
            set { _mStoryVoiceVolume = value; }
        }

        /// <summary>
        /// The XML loader parses this member with Enum.Parse, which requires an enum type. For an
        /// enum, new produces the value 0, whether or not a member is named for it.
        /// </summary>
        protected SummaryCurveType _mSummaryCurveType = new SummaryCurveType();

        [PropertySortOrder(60)]
        [DisplayName("SummaryCurveType")]
        [Description("")]
        public SummaryCurveType mSummaryCurveType
        {
            get { return _mSummaryCurveType; }
            set { _mSummaryCurveType = value; }
        }

        /// <summary>
        /// Defaults to 0. Stored as a uint like the other on/off options, with no restriction to 0
        /// or 1.
        /// </summary>
        protected uint _mUseFastForwardToggle = 0x00000000;

        [PropertySortOrder(38)]
        [DisplayName("UseFastForwardToggle")]
        [Description("Choose between toggle or hold to fast forward.")]
        public uint mUseFastForwardToggle
        {
            get { return _mUseFastForwardToggle; }
            set { _mUseFastForwardToggle = value; }
        }

        protected uint _mUseVisuallyImpairedMode = 0x00000000;

        [PropertySortOrder(46)]
        [DisplayName("UseVisuallyImpairedMode")]
        [Description("")]
        public uint mUseVisuallyImpairedMode
        {
            get { return _mUseVisuallyImpairedMode; }
            set { _mUseVisuallyImpairedMode = value; }
        }

        /// <summary>
        /// Defaults to 0.5 and is written in XML through float.ToString under the current culture.
        /// </summary>
        protected float _mVideoContrast = 0.500000f;

        [PropertySortOrder(47)]
        [DisplayName("VideoContrast")]
        [Description("")]
        public float mVideoContrast
        {
            get { return _mVideoContrast; }
            set { _mVideoContrast = value; }
        }

        /// <summary>
        /// Full screen and VSync default to 1. Both are plain uint fields with no checks.
        /// </summary>
        protected uint _mVideoFullScreen = 0x00000001;

        [PropertySortOrder(43)]
        [DisplayName("VideoFullScreen")]
        [Description("")]
        public uint mVideoFullScreen
        {
            get { return _mVideoFullScreen; }
            set { _mVideoFullScreen = value; }
        }

        protected uint _mVideoQuality = 0x00000003;

        [PropertySortOrder(44)]
        [DisplayName("VideoQuality")]
        [Description("")]
        public uint mVideoQuality
        {
            get { return _mVideoQuality; }
            set { _mVideoQuality = value; }
        }

        /// <summary>
        /// Height is declared, and therefore serialized, before width. The binary layout follows
        /// declaration order, so swapping these declarations together with their Serialize calls
        /// would change where each value sits in saved blocks.
        /// </summary>
        protected uint _mVideoResolutionHeight = 0x00000000;

        [PropertySortOrder(42)]
        [DisplayName("VideoResolutionHeight")]
        [Description("")]
        public uint mVideoResolutionHeight
        {
            get { return _mVideoResolutionHeight; }
            set { _mVideoResolutionHeight = value; }
        }

        protected uint _mVideoResolutionWidth = 0x00000000;

        [PropertySortOrder(41)]
        [DisplayName("VideoResolutionWidth")]
        [Description("")]
        public uint mVideoResolutionWidth
        {
            get { return _mVideoResolutionWidth; }
            set { _mVideoResolutionWidth = value; }
        }

        protected uint _mVideoVSync = 0x00000001;

        [PropertySortOrder(45)]
        [DisplayName("VideoVSync")]
        [Description("")]
        public uint mVideoVSync
        {
            get { return _mVideoVSync; }
            set { _mVideoVSync = value; }
        }

        /// <summary>
        /// Defaults to 1.0. This is the last field, so it is the final field read or written before
        /// the base class data in the binary block.
        /// </summary>
        protected float _mVoiceChatVolume = 1.000000f;

        [PropertySortOrder(54)]
        [DisplayName("VoiceChatVolume")]
        [Description("")]
        public float mVoiceChatVolume
        {
            get { return _mVoiceChatVolume; }
            set { _mVoiceChatVolume = value; }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// One method serves both directions. With save true each ref field is written to the
        /// stream, and with save false it is read into, so the same call sequence defines the
        /// layout both ways. The block holds a uint packing version and size, then the class hash,
        /// then every field in declaration order, then the base class data. It returns false on a
        /// failed step, a version or hash mismatch, or a size mismatch on load.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // success gates each later step. After the first failure, the remaining field calls
            // are skipped, but the offset bookkeeping at the end still runs, so the stream can be
            // repositioned.
            bool success = true;

            // Get the starting offset for our serialized data
            long startingOffset = stream.GetOffset();

            // Check for a type match to our class hash code
            int tempClassHashCode = StaticClassHashCode;

            // Serialize our class version and size into a single uint32 data value, the size is overwritten once it is known
            uint tempVersionAndClassSize = StaticClassVersion << 24;
            // On save this writes a placeholder holding version 4 in the top byte and size 0
            // below, which is 0x04000000. The real size is patched in after everything is written.
            // On load, the value read from the stream replaces the placeholder.
            if (success)
                success = Serialize(context, stream, save, ref tempVersionAndClassSize);
            // Unpacking example: a stored 0x04000150 gives version 4 here and size 0x150, which is
            // 336, on the next line.
            uint tempClassVersion = tempVersionAndClassSize >> 24;
            // The mask keeps the low 24 bits, so the size field ranges from 0 to 16,777,215 bytes.
            uint classSize = tempVersionAndClassSize & 0x00FFFFFF;

            // The hash follows the version-and-size header. On save it is written straight from
            // StaticClassHashCode.
            if (success)
                success = Serialize(context, stream, save, ref tempClassHashCode);

            // Only loads are checked. A block whose version or hash differs makes success false
            // here, so every field read below is skipped and no field receives data laid out for
            // another class or version.
            if (!save)
            {
                if (tempClassVersion != StaticClassVersion || tempClassHashCode != StaticClassHashCode)
                    success = false;
            }


            // The order of the calls below is the binary layout, and save and load must agree on
            // it. Inserting, removing or reordering a call shifts every later field, so a block
            // saved before such a change would be read misaligned if it still carried the same
            // version.
            if (success)
                success = Serialize(context, stream, save, ref _mDefaultGameSpeed);
            if (success)
                success = Serialize(context, stream, save, ref _mEffectsVolume);
            if (success)
                success = Serialize(context, stream, save, ref _mEnableAllMissionsAndModes);
            if (success)
                success = Serialize(context, stream, save, ref _mEnableEliteDifficulty);
            if (success)
                success = Serialize(context, stream, save, ref _mEnableTemporalTowerVisEffect);
            if (success)
                success = Serialize(context, stream, save, ref _mEnableTextChat);
            if (success)
                success = Serialize(context, stream, save, ref _mEnableVoiceChat);
            if (success)
                success = Serialize(context, stream, save, ref _mFastForwardMultiplier);
            if (success)
                success = Serialize(context, stream, save, ref _mGameEventVoiceFrequency);
            if (success)
                success = Serialize(context, stream, save, ref _mGameEventVoiceVolume);
            // String fields begin here and go through the string overload of Serialize, in the
            // same declaration order as their fields.
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayActivateMobInfo);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayActivateMobInfoGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayBeginTypingChatMsg);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanBackwardPrimary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanBackwardSecondary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanForwardPrimary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanForwardSecondary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanLeftPrimary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanLeftSecondary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanRightPrimary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraPanRightSecondary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraRotateLeft);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraRotateRight);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraViewOpponent);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraZoomIn);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCameraZoomOut);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayChangeGraph);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayChangeGraphGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayChangePIPSize);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCheckpointBack);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayCheckpointBackGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayFireSpecialWeapon);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayFireSpecialWeaponGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleGameSpeed);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleGameSpeedGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleHeatmapVisibility);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleHeatmapVisibilityGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleMobHealthBars);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayToggleMobHealthBarsGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTogglePathVisibility);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTogglePathVisibilityGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTogglePIP);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTowerMenuGamepad);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTowerMenuPrimary);
            if (success)
                success = Serialize(context, stream, save, ref _mGameplayTowerMenuSecondary);
            // Floats and uints resume after the binding strings. The interleaving follows
            // declaration order, not type.
            if (success)
                success = Serialize(context, stream, save, ref _mMasterVolume);
            if (success)
                success = Serialize(context, stream, save, ref _mMouseSensitivity);
            if (success)
                success = Serialize(context, stream, save, ref _mMusicVolume);
            if (success)
                success = Serialize(context, stream, save, ref _mShowGameTips);
            if (success)
                success = Serialize(context, stream, save, ref _mShowSubtitles);
            if (success)
                success = Serialize(context, stream, save, ref _mStoryVoiceVolume);
            // The enum member goes through its own Serialize overload at this position in the
            // layout.
            if (success)
                success = Serialize(context, stream, save, ref _mSummaryCurveType);
            if (success)
                success = Serialize(context, stream, save, ref _mUseFastForwardToggle);
            if (success)
                success = Serialize(context, stream, save, ref _mUseVisuallyImpairedMode);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoContrast);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoFullScreen);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoQuality);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoResolutionHeight);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoResolutionWidth);
            if (success)
                success = Serialize(context, stream, save, ref _mVideoVSync);
            if (success)
                success = Serialize(context, stream, save, ref _mVoiceChatVolume);

            // Base class data comes after this class's fields in the binary block but before them
            // in XML. Each format reads in the same order it writes, so the difference causes no
            // conflict.
            if (success)
                success = base.Serialize(context, stream, save);

            // We've attempted to serialize all our data, grab the ending offset
            long endingOffset = stream.GetOffset();

            // Compute the actual size of our data
            long computedSize = endingOffset - startingOffset;

            // If we are writing out the data, write our class version and size to our "class version and size" that we've reserved space for
            if (save)
            {
                // Example: if the block spans offsets 1000 to 1336, computedSize is 336 and the
                // header becomes (4 << 24) | 336, which is 0x04000150. The size includes the
                // header and hash because startingOffset was taken before them. Only sizes up to
                // 0xFFFFFF fit below the version byte; a larger size would spill into it.
                tempVersionAndClassSize = (ClassVersion << 24) | (uint)computedSize;
                // Seeks back to the reserved header and overwrites it with the real size. The next
                // seek then returns to the end, so whoever writes next continues after this block.
                stream.SeekAbsolute(startingOffset);
                Serialize(context, stream, save, ref tempVersionAndClassSize);
                stream.SeekAbsolute(endingOffset);
            }

            // On load, a size mismatch moves the stream to where the stored header says the block
            // ends, and the load reports failure. The mismatch can come from a failed read or from
            // a block longer or shorter than this class reads. For example, with a stored size of
            // 336 and a read stopped early by a hash mismatch, the stream lands at startingOffset
            // + 336.
            if (!save && (long)classSize != computedSize)
            {
                stream.SeekAbsolute(startingOffset + classSize);
                success = false;
            }
            // When save is true, the result reflects the header, hash, fields and base data. The
            // patching write of the header does not affect it.
            return success;
        }

        /// <summary>
        /// Reads or writes one named field on its own, with no header, hash or size, using the same
        /// per-type overloads as Serialize. Names are compared with C# string equality, which is
        /// ordinal and case-sensitive, against the property names. Any other name, including a
        /// DisplayName text, falls through to base.SerializeMember.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Each name appears once in this chain, so the first match returns and the order of
            // the checks does not change the outcome.
            if (memberName == "mDefaultGameSpeed")
                return Serialize(context, stream, save, ref _mDefaultGameSpeed);
            if (memberName == "mEffectsVolume")
                return Serialize(context, stream, save, ref _mEffectsVolume);
            if (memberName == "mEnableAllMissionsAndModes")
                return Serialize(context, stream, save, ref _mEnableAllMissionsAndModes);
            if (memberName == "mEnableEliteDifficulty")
                return Serialize(context, stream, save, ref _mEnableEliteDifficulty);
            if (memberName == "mEnableTemporalTowerVisEffect")
                return Serialize(context, stream, save, ref _mEnableTemporalTowerVisEffect);
            if (memberName == "mEnableTextChat")
                return Serialize(context, stream, save, ref _mEnableTextChat);
            if (memberName == "mEnableVoiceChat")
                return Serialize(context, stream, save, ref _mEnableVoiceChat);
            if (memberName == "mFastForwardMultiplier")
                return Serialize(context, stream, save, ref _mFastForwardMultiplier);
            if (memberName == "mGameEventVoiceFrequency")
                return Serialize(context, stream, save, ref _mGameEventVoiceFrequency);
            if (memberName == "mGameEventVoiceVolume")
                return Serialize(context, stream, save, ref _mGameEventVoiceVolume);
            if (memberName == "mGameplayActivateMobInfo")
                return Serialize(context, stream, save, ref _mGameplayActivateMobInfo);
            if (memberName == "mGameplayActivateMobInfoGamepad")
                return Serialize(context, stream, save, ref _mGameplayActivateMobInfoGamepad);
            if (memberName == "mGameplayBeginTypingChatMsg")
                return Serialize(context, stream, save, ref _mGameplayBeginTypingChatMsg);
            if (memberName == "mGameplayCameraPanBackwardPrimary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanBackwardPrimary);
            if (memberName == "mGameplayCameraPanBackwardSecondary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanBackwardSecondary);
            if (memberName == "mGameplayCameraPanForwardPrimary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanForwardPrimary);
            if (memberName == "mGameplayCameraPanForwardSecondary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanForwardSecondary);
            if (memberName == "mGameplayCameraPanLeftPrimary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanLeftPrimary);
            if (memberName == "mGameplayCameraPanLeftSecondary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanLeftSecondary);
            if (memberName == "mGameplayCameraPanRightPrimary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanRightPrimary);
            if (memberName == "mGameplayCameraPanRightSecondary")
                return Serialize(context, stream, save, ref _mGameplayCameraPanRightSecondary);
            if (memberName == "mGameplayCameraRotateLeft")
                return Serialize(context, stream, save, ref _mGameplayCameraRotateLeft);
            if (memberName == "mGameplayCameraRotateRight")
                return Serialize(context, stream, save, ref _mGameplayCameraRotateRight);
            if (memberName == "mGameplayCameraViewOpponent")
                return Serialize(context, stream, save, ref _mGameplayCameraViewOpponent);
            if (memberName == "mGameplayCameraZoomIn")
                return Serialize(context, stream, save, ref _mGameplayCameraZoomIn);
            if (memberName == "mGameplayCameraZoomOut")
                return Serialize(context, stream, save, ref _mGameplayCameraZoomOut);
            if (memberName == "mGameplayChangeGraph")
                return Serialize(context, stream, save, ref _mGameplayChangeGraph);
            if (memberName == "mGameplayChangeGraphGamepad")
                return Serialize(context, stream, save, ref _mGameplayChangeGraphGamepad);
            if (memberName == "mGameplayChangePIPSize")
                return Serialize(context, stream, save, ref _mGameplayChangePIPSize);
            if (memberName == "mGameplayCheckpointBack")
                return Serialize(context, stream, save, ref _mGameplayCheckpointBack);
            if (memberName == "mGameplayCheckpointBackGamepad")
                return Serialize(context, stream, save, ref _mGameplayCheckpointBackGamepad);
            if (memberName == "mGameplayFireSpecialWeapon")
                return Serialize(context, stream, save, ref _mGameplayFireSpecialWeapon);
            if (memberName == "mGameplayFireSpecialWeaponGamepad")
                return Serialize(context, stream, save, ref _mGameplayFireSpecialWeaponGamepad);
            if (memberName == "mGameplayToggleGameSpeed")
                return Serialize(context, stream, save, ref _mGameplayToggleGameSpeed);
            if (memberName == "mGameplayToggleGameSpeedGamepad")
                return Serialize(context, stream, save, ref _mGameplayToggleGameSpeedGamepad);
            if (memberName == "mGameplayToggleHeatmapVisibility")
                return Serialize(context, stream, save, ref _mGameplayToggleHeatmapVisibility);
            if (memberName == "mGameplayToggleHeatmapVisibilityGamepad")
                return Serialize(context, stream, save, ref _mGameplayToggleHeatmapVisibilityGamepad);
            if (memberName == "mGameplayToggleMobHealthBars")
                return Serialize(context, stream, save, ref _mGameplayToggleMobHealthBars);
            if (memberName == "mGameplayToggleMobHealthBarsGamepad")
                return Serialize(context, stream, save, ref _mGameplayToggleMobHealthBarsGamepad);
            if (memberName == "mGameplayTogglePathVisibility")
                return Serialize(context, stream, save, ref _mGameplayTogglePathVisibility);
            if (memberName == "mGameplayTogglePathVisibilityGamepad")
                return Serialize(context, stream, save, ref _mGameplayTogglePathVisibilityGamepad);
            if (memberName == "mGameplayTogglePIP")
                return Serialize(context, stream, save, ref _mGameplayTogglePIP);
            if (memberName == "mGameplayTowerMenuGamepad")
                return Serialize(context, stream, save, ref _mGameplayTowerMenuGamepad);
            if (memberName == "mGameplayTowerMenuPrimary")
                return Serialize(context, stream, save, ref _mGameplayTowerMenuPrimary);
            if (memberName == "mGameplayTowerMenuSecondary")
                return Serialize(context, stream, save, ref _mGameplayTowerMenuSecondary);
            if (memberName == "mMasterVolume")
                return Serialize(context, stream, save, ref _mMasterVolume);
            if (memberName == "mMouseSensitivity")
                return Serialize(context, stream, save, ref _mMouseSensitivity);
            if (memberName == "mMusicVolume")
                return Serialize(context, stream, save, ref _mMusicVolume);
            if (memberName == "mShowGameTips")
                return Serialize(context, stream, save, ref _mShowGameTips);
            if (memberName == "mShowSubtitles")
                return Serialize(context, stream, save, ref _mShowSubtitles);
            if (memberName == "mStoryVoiceVolume")
                return Serialize(context, stream, save, ref _mStoryVoiceVolume);
            if (memberName == "mSummaryCurveType")
                return Serialize(context, stream, save, ref _mSummaryCurveType);
            if (memberName == "mUseFastForwardToggle")
                return Serialize(context, stream, save, ref _mUseFastForwardToggle);
            if (memberName == "mUseVisuallyImpairedMode")
                return Serialize(context, stream, save, ref _mUseVisuallyImpairedMode);
            if (memberName == "mVideoContrast")
                return Serialize(context, stream, save, ref _mVideoContrast);
            if (memberName == "mVideoFullScreen")
                return Serialize(context, stream, save, ref _mVideoFullScreen);
            if (memberName == "mVideoQuality")
                return Serialize(context, stream, save, ref _mVideoQuality);
            if (memberName == "mVideoResolutionHeight")
                return Serialize(context, stream, save, ref _mVideoResolutionHeight);
            if (memberName == "mVideoResolutionWidth")
                return Serialize(context, stream, save, ref _mVideoResolutionWidth);
            if (memberName == "mVideoVSync")
                return Serialize(context, stream, save, ref _mVideoVSync);
            if (memberName == "mVoiceChatVolume")
                return Serialize(context, stream, save, ref _mVoiceChatVolume);

            // Names not owned by this class are handed to the base class, which decides the result
            // for them.
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion

        #region XML
        /// <summary>
        /// Applies one child element of this object's XML node, chosen by element name. It is
        /// called once per element, so elements may come in any order, and missing ones leave
        /// fields unchanged. Numbers are parsed from InnerXml and strings taken from InnerText. A
        /// malformed number throws from Parse instead of returning false.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            // Only the base case assigns success and breaks to the final return. Every other case
            // returns directly.
            bool success;

            string memberName = node.Name;

            switch (memberName)
            {
                // The base element written by SerializeToXml holds the base class's members as its
                // children. Each child is handed to the base handler in turn. The &= keeps going
                // after a failure, so every child is still applied while the overall result
                // becomes false.
                case "base":
                    success = true;
                    foreach (XmlNode child in node.ChildNodes)
                        success &= base.SerializeMemberFromXml(context, child);
                    break;

                case "mDefaultGameSpeed":
                    // Single.Parse uses the current culture, as does float.ToString in
                    // SerializeToXml. A value such as 0.5 therefore round-trips only when writing
                    // and reading use the same decimal separator. An empty element throws
                    // FormatException.
                    mDefaultGameSpeed = Single.Parse(node.InnerXml);
                    return true;

                case "mEffectsVolume":
                    mEffectsVolume = Single.Parse(node.InnerXml);
                    return true;

                case "mEnableAllMissionsAndModes":
                    // UInt32.Parse throws OverflowException on text such as "-1" or "4294967296",
                    // and FormatException on empty or non-numeric text.
                    mEnableAllMissionsAndModes = UInt32.Parse(node.InnerXml);
                    return true;

                case "mEnableEliteDifficulty":
                    mEnableEliteDifficulty = UInt32.Parse(node.InnerXml);
                    return true;

                case "mEnableTemporalTowerVisEffect":
                    mEnableTemporalTowerVisEffect = UInt32.Parse(node.InnerXml);
                    return true;

                case "mEnableTextChat":
                    mEnableTextChat = UInt32.Parse(node.InnerXml);
                    return true;

                case "mEnableVoiceChat":
                    mEnableVoiceChat = UInt32.Parse(node.InnerXml);
                    return true;

                case "mFastForwardMultiplier":
                    mFastForwardMultiplier = Single.Parse(node.InnerXml);
                    return true;

                case "mGameEventVoiceFrequency":
                    mGameEventVoiceFrequency = Single.Parse(node.InnerXml);
                    return true;

                case "mGameEventVoiceVolume":
                    mGameEventVoiceVolume = Single.Parse(node.InnerXml);
                    return true;

                case "mGameplayActivateMobInfo":
                    // InnerText decodes entities, so a binding containing characters such as & or
                    // <, which the XmlWriter escapes on output, comes back as the original text.
                    // An empty element yields "".
                    mGameplayActivateMobInfo = node.InnerText;
                    return true;

                case "mGameplayActivateMobInfoGamepad":
                    mGameplayActivateMobInfoGamepad = node.InnerText;
                    return true;

                case "mGameplayBeginTypingChatMsg":
                    mGameplayBeginTypingChatMsg = node.InnerText;
                    return true;

                case "mGameplayCameraPanBackwardPrimary":
                    mGameplayCameraPanBackwardPrimary = node.InnerText;
                    return true;

                case "mGameplayCameraPanBackwardSecondary":
                    mGameplayCameraPanBackwardSecondary = node.InnerText;
                    return true;

                case "mGameplayCameraPanForwardPrimary":
                    mGameplayCameraPanForwardPrimary = node.InnerText;
                    return true;

                case "mGameplayCameraPanForwardSecondary":
                    mGameplayCameraPanForwardSecondary = node.InnerText;
                    return true;

                case "mGameplayCameraPanLeftPrimary":
                    mGameplayCameraPanLeftPrimary = node.InnerText;
                    return true;

                case "mGameplayCameraPanLeftSecondary":
                    mGameplayCameraPanLeftSecondary = node.InnerText;
                    return true;

                case "mGameplayCameraPanRightPrimary":
                    mGameplayCameraPanRightPrimary = node.InnerText;
                    return true;

                case "mGameplayCameraPanRightSecondary":
                    mGameplayCameraPanRightSecondary = node.InnerText;
                    return true;

                case "mGameplayCameraRotateLeft":
                    mGameplayCameraRotateLeft = node.InnerText;
                    return true;

                case "mGameplayCameraRotateRight":
                    mGameplayCameraRotateRight = node.InnerText;
                    return true;

                case "mGameplayCameraViewOpponent":
                    mGameplayCameraViewOpponent = node.InnerText;
                    return true;

                case "mGameplayCameraZoomIn":
                    mGameplayCameraZoomIn = node.InnerText;
                    return true;

                case "mGameplayCameraZoomOut":
                    mGameplayCameraZoomOut = node.InnerText;
                    return true;

                case "mGameplayChangeGraph":
                    mGameplayChangeGraph = node.InnerText;
                    return true;

                case "mGameplayChangeGraphGamepad":
                    mGameplayChangeGraphGamepad = node.InnerText;
                    return true;

                case "mGameplayChangePIPSize":
                    mGameplayChangePIPSize = node.InnerText;
                    return true;

                case "mGameplayCheckpointBack":
                    mGameplayCheckpointBack = node.InnerText;
                    return true;

                case "mGameplayCheckpointBackGamepad":
                    mGameplayCheckpointBackGamepad = node.InnerText;
                    return true;

                case "mGameplayFireSpecialWeapon":
                    mGameplayFireSpecialWeapon = node.InnerText;
                    return true;

                case "mGameplayFireSpecialWeaponGamepad":
                    mGameplayFireSpecialWeaponGamepad = node.InnerText;
                    return true;

                case "mGameplayToggleGameSpeed":
                    mGameplayToggleGameSpeed = node.InnerText;
                    return true;

                case "mGameplayToggleGameSpeedGamepad":
                    mGameplayToggleGameSpeedGamepad = node.InnerText;
                    return true;

                case "mGameplayToggleHeatmapVisibility":
                    mGameplayToggleHeatmapVisibility = node.InnerText;
                    return true;

                case "mGameplayToggleHeatmapVisibilityGamepad":
                    mGameplayToggleHeatmapVisibilityGamepad = node.InnerText;
                    return true;

                case "mGameplayToggleMobHealthBars":
                    mGameplayToggleMobHealthBars = node.InnerText;
                    return true;

                case "mGameplayToggleMobHealthBarsGamepad":
                    mGameplayToggleMobHealthBarsGamepad = node.InnerText;
                    return true;

                case "mGameplayTogglePathVisibility":
                    mGameplayTogglePathVisibility = node.InnerText;
                    return true;

                case "mGameplayTogglePathVisibilityGamepad":
                    mGameplayTogglePathVisibilityGamepad = node.InnerText;
                    return true;

                case "mGameplayTogglePIP":
                    mGameplayTogglePIP = node.InnerText;
                    return true;

                case "mGameplayTowerMenuGamepad":
                    mGameplayTowerMenuGamepad = node.InnerText;
                    return true;

                case "mGameplayTowerMenuPrimary":
                    mGameplayTowerMenuPrimary = node.InnerText;
                    return true;

                case "mGameplayTowerMenuSecondary":
                    mGameplayTowerMenuSecondary = node.InnerText;
                    return true;

                case "mMasterVolume":
                    // Same culture-dependent float parsing as mDefaultGameSpeed.
                    mMasterVolume = Single.Parse(node.InnerXml);
                    return true;

                case "mMouseSensitivity":
                    mMouseSensitivity = Single.Parse(node.InnerXml);
                    return true;

                case "mMusicVolume":
                    mMusicVolume = Single.Parse(node.InnerXml);
                    return true;

                case "mShowGameTips":
                    mShowGameTips = UInt32.Parse(node.InnerXml);
                    return true;

                case "mShowSubtitles":
                    mShowSubtitles = UInt32.Parse(node.InnerXml);
                    return true;

                case "mStoryVoiceVolume":
                    mStoryVoiceVolume = Single.Parse(node.InnerXml);
                    return true;

                case "mSummaryCurveType":
                    // Enum.Parse accepts either a member name or numeric text, and this overload
                    // matches names case-sensitively. An unknown name throws ArgumentException,
                    // while numeric text such as "7" parses even when no member has that value.
                    mSummaryCurveType = (SummaryCurveType)Enum.Parse(typeof(SummaryCurveType), node.InnerXml);
                    return true;

                case "mUseFastForwardToggle":
                    mUseFastForwardToggle = UInt32.Parse(node.InnerXml);
                    return true;

                case "mUseVisuallyImpairedMode":
                    mUseVisuallyImpairedMode = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVideoContrast":
                    mVideoContrast = Single.Parse(node.InnerXml);
                    return true;

                case "mVideoFullScreen":
                    mVideoFullScreen = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVideoQuality":
                    mVideoQuality = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVideoResolutionHeight":
                    mVideoResolutionHeight = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVideoResolutionWidth":
                    mVideoResolutionWidth = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVideoVSync":
                    mVideoVSync = UInt32.Parse(node.InnerXml);
                    return true;

                case "mVoiceChatVolume":
                    mVoiceChatVolume = Single.Parse(node.InnerXml);
                    return true;

                default:
                    // Element names this class does not own are passed to the base class, which
                    // decides whether they are valid.
                    return base.SerializeMemberFromXml(context, node);
            }

            // Reached only from the base case, carrying the combined result of all base children.
            return success;
        }

        /// <summary>
        /// Writes one element named nodeName. Inside it comes the base element first, then one
        /// child per setting in declaration order. The child element names are the property names
        /// that SerializeMemberFromXml switches on. The returned value reflects only
        /// base.SerializeToXml, since the WriteElementString calls return nothing.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            // This opens the element that WriteEndElement closes at the end. Every child written
            // below is nested inside it.
            context.XmlWriter.WriteStartElement(nodeName);

            // The Xref attribute is written only when RefCount is 2 or more. At 0 or 1 the element
            // carries no attribute.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            // success is still true here, so the base call always runs. It writes its own element
            // named base nested inside this one, which is the element the reading switch expands
            // child by child.
            success = success && base.SerializeToXml(context, "base");
            // float.ToString uses the current culture, so 0.5 is written as "0.5" or "0,5"
            // depending on the culture's decimal separator. The reader must use a matching
            // culture.
            context.XmlWriter.WriteElementString("mDefaultGameSpeed", mDefaultGameSpeed.ToString());
            context.XmlWriter.WriteElementString("mEffectsVolume", mEffectsVolume.ToString());
            // uint values are written as plain decimal text, for example 0 or 1 for the flags,
            // matching what UInt32.Parse reads back.
            context.XmlWriter.WriteElementString("mEnableAllMissionsAndModes", mEnableAllMissionsAndModes.ToString());
            context.XmlWriter.WriteElementString("mEnableEliteDifficulty", mEnableEliteDifficulty.ToString());
            context.XmlWriter.WriteElementString("mEnableTemporalTowerVisEffect", mEnableTemporalTowerVisEffect.ToString());
            context.XmlWriter.WriteElementString("mEnableTextChat", mEnableTextChat.ToString());
            context.XmlWriter.WriteElementString("mEnableVoiceChat", mEnableVoiceChat.ToString());
            context.XmlWriter.WriteElementString("mFastForwardMultiplier", mFastForwardMultiplier.ToString());
            context.XmlWriter.WriteElementString("mGameEventVoiceFrequency", mGameEventVoiceFrequency.ToString());
            context.XmlWriter.WriteElementString("mGameEventVoiceVolume", mGameEventVoiceVolume.ToString());
            // A null binding is written as an empty element, so loading restores "" rather than
            // null.
            context.XmlWriter.WriteElementString("mGameplayActivateMobInfo", mGameplayActivateMobInfo == null ? "" : mGameplayActivateMobInfo);
            context.XmlWriter.WriteElementString("mGameplayActivateMobInfoGamepad", mGameplayActivateMobInfoGamepad == null ? "" : mGameplayActivateMobInfoGamepad);
            context.XmlWriter.WriteElementString("mGameplayBeginTypingChatMsg", mGameplayBeginTypingChatMsg == null ? "" : mGameplayBeginTypingChatMsg);
            context.XmlWriter.WriteElementString("mGameplayCameraPanBackwardPrimary", mGameplayCameraPanBackwardPrimary == null ? "" : mGameplayCameraPanBackwardPrimary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanBackwardSecondary", mGameplayCameraPanBackwardSecondary == null ? "" : mGameplayCameraPanBackwardSecondary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanForwardPrimary", mGameplayCameraPanForwardPrimary == null ? "" : mGameplayCameraPanForwardPrimary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanForwardSecondary", mGameplayCameraPanForwardSecondary == null ? "" : mGameplayCameraPanForwardSecondary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanLeftPrimary", mGameplayCameraPanLeftPrimary == null ? "" : mGameplayCameraPanLeftPrimary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanLeftSecondary", mGameplayCameraPanLeftSecondary == null ? "" : mGameplayCameraPanLeftSecondary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanRightPrimary", mGameplayCameraPanRightPrimary == null ? "" : mGameplayCameraPanRightPrimary);
            context.XmlWriter.WriteElementString("mGameplayCameraPanRightSecondary", mGameplayCameraPanRightSecondary == null ? "" : mGameplayCameraPanRightSecondary);
            context.XmlWriter.WriteElementString("mGameplayCameraRotateLeft", mGameplayCameraRotateLeft == null ? "" : mGameplayCameraRotateLeft);
            context.XmlWriter.WriteElementString("mGameplayCameraRotateRight", mGameplayCameraRotateRight == null ? "" : mGameplayCameraRotateRight);
            context.XmlWriter.WriteElementString("mGameplayCameraViewOpponent", mGameplayCameraViewOpponent == null ? "" : mGameplayCameraViewOpponent);
            context.XmlWriter.WriteElementString("mGameplayCameraZoomIn", mGameplayCameraZoomIn == null ? "" : mGameplayCameraZoomIn);
            context.XmlWriter.WriteElementString("mGameplayCameraZoomOut", mGameplayCameraZoomOut == null ? "" : mGameplayCameraZoomOut);
            context.XmlWriter.WriteElementString("mGameplayChangeGraph", mGameplayChangeGraph == null ? "" : mGameplayChangeGraph);
            context.XmlWriter.WriteElementString("mGameplayChangeGraphGamepad", mGameplayChangeGraphGamepad == null ? "" : mGameplayChangeGraphGamepad);
            context.XmlWriter.WriteElementString("mGameplayChangePIPSize", mGameplayChangePIPSize == null ? "" : mGameplayChangePIPSize);
            context.XmlWriter.WriteElementString("mGameplayCheckpointBack", mGameplayCheckpointBack == null ? "" : mGameplayCheckpointBack);
            context.XmlWriter.WriteElementString("mGameplayCheckpointBackGamepad", mGameplayCheckpointBackGamepad == null ? "" : mGameplayCheckpointBackGamepad);
            context.XmlWriter.WriteElementString("mGameplayFireSpecialWeapon", mGameplayFireSpecialWeapon == null ? "" : mGameplayFireSpecialWeapon);
            context.XmlWriter.WriteElementString("mGameplayFireSpecialWeaponGamepad", mGameplayFireSpecialWeaponGamepad == null ? "" : mGameplayFireSpecialWeaponGamepad);
            context.XmlWriter.WriteElementString("mGameplayToggleGameSpeed", mGameplayToggleGameSpeed == null ? "" : mGameplayToggleGameSpeed);
            context.XmlWriter.WriteElementString("mGameplayToggleGameSpeedGamepad", mGameplayToggleGameSpeedGamepad == null ? "" : mGameplayToggleGameSpeedGamepad);
            context.XmlWriter.WriteElementString("mGameplayToggleHeatmapVisibility", mGameplayToggleHeatmapVisibility == null ? "" : mGameplayToggleHeatmapVisibility);
            context.XmlWriter.WriteElementString("mGameplayToggleHeatmapVisibilityGamepad", mGameplayToggleHeatmapVisibilityGamepad == null ? "" : mGameplayToggleHeatmapVisibilityGamepad);
            context.XmlWriter.WriteElementString("mGameplayToggleMobHealthBars", mGameplayToggleMobHealthBars == null ? "" : mGameplayToggleMobHealthBars);
            context.XmlWriter.WriteElementString("mGameplayToggleMobHealthBarsGamepad", mGameplayToggleMobHealthBarsGamepad == null ? "" : mGameplayToggleMobHealthBarsGamepad);
            context.XmlWriter.WriteElementString("mGameplayTogglePathVisibility", mGameplayTogglePathVisibility == null ? "" : mGameplayTogglePathVisibility);
            context.XmlWriter.WriteElementString("mGameplayTogglePathVisibilityGamepad", mGameplayTogglePathVisibilityGamepad == null ? "" : mGameplayTogglePathVisibilityGamepad);
            context.XmlWriter.WriteElementString("mGameplayTogglePIP", mGameplayTogglePIP == null ? "" : mGameplayTogglePIP);
            context.XmlWriter.WriteElementString("mGameplayTowerMenuGamepad", mGameplayTowerMenuGamepad == null ? "" : mGameplayTowerMenuGamepad);
            context.XmlWriter.WriteElementString("mGameplayTowerMenuPrimary", mGameplayTowerMenuPrimary == null ? "" : mGameplayTowerMenuPrimary);
            context.XmlWriter.WriteElementString("mGameplayTowerMenuSecondary", mGameplayTowerMenuSecondary == null ? "" : mGameplayTowerMenuSecondary);
            context.XmlWriter.WriteElementString("mMasterVolume", mMasterVolume.ToString());
            context.XmlWriter.WriteElementString("mMouseSensitivity", mMouseSensitivity.ToString());
            context.XmlWriter.WriteElementString("mMusicVolume", mMusicVolume.ToString());
            context.XmlWriter.WriteElementString("mShowGameTips", mShowGameTips.ToString());
            context.XmlWriter.WriteElementString("mShowSubtitles", mShowSubtitles.ToString());
            context.XmlWriter.WriteElementString("mStoryVoiceVolume", mStoryVoiceVolume.ToString());
            // Enum ToString writes the member name, or the number when the value has no named
            // member. Enum.Parse in the reader accepts both forms.
            context.XmlWriter.WriteElementString("mSummaryCurveType", mSummaryCurveType.ToString());
            context.XmlWriter.WriteElementString("mUseFastForwardToggle", mUseFastForwardToggle.ToString());
            context.XmlWriter.WriteElementString("mUseVisuallyImpairedMode", mUseVisuallyImpairedMode.ToString());
            context.XmlWriter.WriteElementString("mVideoContrast", mVideoContrast.ToString());
            context.XmlWriter.WriteElementString("mVideoFullScreen", mVideoFullScreen.ToString());
            context.XmlWriter.WriteElementString("mVideoQuality", mVideoQuality.ToString());
            context.XmlWriter.WriteElementString("mVideoResolutionHeight", mVideoResolutionHeight.ToString());
            context.XmlWriter.WriteElementString("mVideoResolutionWidth", mVideoResolutionWidth.ToString());
            context.XmlWriter.WriteElementString("mVideoVSync", mVideoVSync.ToString());
            context.XmlWriter.WriteElementString("mVoiceChatVolume", mVoiceChatVolume.ToString());
            // Closes the element opened with nodeName. Start and end must stay paired, or later
            // siblings written through the same XmlWriter would nest inside this element.
            context.XmlWriter.WriteEndElement();
            
            // Carries only the base class's XML result. A failure there does not stop this class's
            // own elements from being written.
            return success;
        }
        #endregion
    }
}
