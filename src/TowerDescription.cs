/*
 * Holds the editable, saveable description of one tower type. It is a set of plain get/set
 * properties over private fields, with attributes that label, order and limit them for a
 * property-grid editor, plus four ways to serialize those same fields. Serialize reads or writes
 * the whole record on an HPStream as a block stamped with version and size. SerializeMember moves
 * one named field through the same per-field call. SerializeMemberFromXml and SerializeToXml read
 * and write one XML element per field. The binary path stores fields in alphabetical order of
 * their backing names with base-class data after them, so save and load must keep that order; the
 * XML writer puts base-class data first, and XML reading matches elements by name.
 */
using System.ComponentModel;
using System;
using System.Linq;
using System.Xml;
using System.IO;

namespace DRARORO
{
	/// <summary>
	/// Record type for tower assets. The hash code and version below are the values Serialize
	/// writes into each binary header and checks on load.
	/// </summary>
	public class TowerDescription : HPSerializable
	{
		/// <summary>
		/// Returns the same constant as StaticClassHashCode. Serialize writes and checks the static
		/// one, so keep the two equal.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -152149419;
			}
		}
		/// <summary>
		/// Serialize packs this into the top 8 bits of a uint, so it must stay within 0 to 255.
		/// Save uses this instance value, but load compares against StaticClassVersion, so both
		/// must return the same number.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 6;
			}
		}
		/// <summary>
		/// Extension given without a leading dot.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return "tower";
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Tower Description";
			}
		}
		/// <summary>
		/// Static twins of the overrides above, readable without an instance. Serialize takes the
		/// hash code and version it writes and checks from these.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return -152149419;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 6;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "tower";
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Tower Description";
			}
		}
		/// <summary>
		/// A plain pass-through property, like every property in this class. The setter stores
		/// whatever it is given, including null, with no validation and no change notification.
		/// </summary>
		[PropertySortOrder(26)]
		[System.ComponentModel.DisplayName("Animate:Deploy Name")]
		[System.ComponentModel.Description("Animation played when tower is created.")]
		public string mAnimate_Deploy
		{
			get
			{
				return _mAnimate_Deploy;
			}
			set
			{
				_mAnimate_Deploy = value;
			}
		}
		/// <summary>
		/// Null until set. An XML round trip turns null into "" because SerializeToXml writes null
		/// strings as empty elements.
		/// </summary>
		private string _mAnimate_Deploy;
		
		[PropertySortOrder(28)]
		[System.ComponentModel.DisplayName("Animate:Fire Weapon Name")]
		[System.ComponentModel.Description("Animation played when tower is firing its weapon.")]
		public string mAnimate_FireWeapon
		{
			get
			{
				return _mAnimate_FireWeapon;
			}
			set
			{
				_mAnimate_FireWeapon = value;
			}
		}
		private string _mAnimate_FireWeapon;
		
		[PropertySortOrder(30)]
		[System.ComponentModel.DisplayName("Animate:Idle Name")]
		[System.ComponentModel.Description("Animation played when tower deployed and not firing.")]
		public string mAnimate_Idle
		{
			get
			{
				return _mAnimate_Idle;
			}
			set
			{
				_mAnimate_Idle = value;
			}
		}
		private string _mAnimate_Idle;
		
		[PropertySortOrder(29)]
		[System.ComponentModel.DisplayName("Animate:Reload Weapon Name")]
		[System.ComponentModel.Description("Animation played when tower is reloading its weapon.")]
		public string mAnimate_ReloadWeapon
		{
			get
			{
				return _mAnimate_ReloadWeapon;
			}
			set
			{
				_mAnimate_ReloadWeapon = value;
			}
		}
		private string _mAnimate_ReloadWeapon;
		
		/// <summary>
		/// This is a uint, so negative values cannot be stored. XML reading uses uint.Parse, which
		/// throws on text such as -1. The setter accepts 0; nothing here guards it.
		/// </summary>
		[PropertySortOrder(31)]
		[System.ComponentModel.DisplayName("Animate:Reload Weapon Period")]
		[System.ComponentModel.Description("Play reload anim after n plays of fire anim.")]
		public uint mAnimate_ReloadWeaponPeriod
		{
			get
			{
				return _mAnimate_ReloadWeaponPeriod;
			}
			set
			{
				_mAnimate_ReloadWeaponPeriod = value;
			}
		}
		/// <summary>
		/// New instances start at 3. A successful binary load always overwrites it; an XML load
		/// overwrites it only if its element is present.
		/// </summary>
		private uint _mAnimate_ReloadWeaponPeriod = 3;
		
		[PropertySortOrder(27)]
		[System.ComponentModel.DisplayName("Animate:Retract Name")]
		[System.ComponentModel.Description("Animation played when tower is to be deleted.")]
		public string mAnimate_Retract
		{
			get
			{
				return _mAnimate_Retract;
			}
			set
			{
				_mAnimate_Retract = value;
			}
		}
		private string _mAnimate_Retract;
		
		[PropertySortOrder(47)]
		[System.ComponentModel.DisplayName("Aura Bone Attachment")]
		[System.ComponentModel.Description("Bone name that auras should attach to.")]
		public string mAuraBoneAttachment
		{
			get
			{
				return _mAuraBoneAttachment;
			}
			set
			{
				_mAuraBoneAttachment = value;
			}
		}
		private string _mAuraBoneAttachment;
		
		[PropertySortOrder(41)]
		[System.ComponentModel.DisplayName("AutoDetectionRange")]
		[System.ComponentModel.Description("Range that tower will automatically detect stealthed mobx")]
		public float mAutoDetectionRange
		{
			get
			{
				return _mAutoDetectionRange;
			}
			set
			{
				_mAutoDetectionRange = value;
			}
		}
		/// <summary>
		/// Starts at 95 in the same units as the other ranges.
		/// </summary>
		private float _mAutoDetectionRange = 95;
		
		/// <summary>
		/// SliderRange offers 0.5 to 50 in the editor, but the setter does not clamp. Code or
		/// loaded files can store values outside that range.
		/// </summary>
		[PropertySortOrder(23)]
		[System.ComponentModel.DisplayName("Beam Intensity")]
		[System.ComponentModel.Description("Controls the brightness of the beam")]
		[SliderRange(0.500000F, 50.000000F, -1)]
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
		/// Starts at 1, inside the slider range.
		/// </summary>
		private float _mBeamIntensity = 1;
		
		/// <summary>
		/// FileFilter limits the editor's file picker to .png files. The stored value is only the
		/// chosen path string.
		/// </summary>
		[PropertySortOrder(20)]
		[System.ComponentModel.DisplayName("Beam Texture")]
		[System.ComponentModel.Description("Texture to use for laser beams or tracers.")]
		[SubAssetProperty(false)]
		[FileFilter("Image File ( *.png )|*.png")]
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
		private string _mBeamTexture;
		
		[PropertySortOrder(24)]
		[System.ComponentModel.DisplayName("Beam Texture Cycle Distance")]
		[System.ComponentModel.Description("World distance in which the texture is repeated across the beam.")]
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
		/// Starts at 60 world units per texture repeat.
		/// </summary>
		private float _mBeamTextureCycleDistance = 60;
		
		[PropertySortOrder(25)]
		[System.ComponentModel.DisplayName("Beam Vertical Offset Speed Multiplier")]
		[System.ComponentModel.Description("Rate at which the texture will be looked up with a vertical offset (for animating a sweeping effect).")]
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
		/// Starts at 5.
		/// </summary>
		private float _mBeamVerticalOffsetSpeedMultiplier = 5;
		
		[PropertySortOrder(21)]
		[System.ComponentModel.DisplayName("Beam Width")]
		[System.ComponentModel.Description("Width of the laser beam.")]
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
		/// Starts at 2.75.
		/// </summary>
		private float _mBeamWidth = 2.75F;
		
		/// <summary>
		/// Starts as an empty list, but the setter accepts null. Serialize replaces a null list
		/// with a new empty one before reading or writing. Items are moved with SerializePointer
		/// rather than Serialize.
		/// </summary>
		[PropertySortOrder(49)]
		[System.ComponentModel.DisplayName("Controller Descriptions")]
		[System.ComponentModel.Description("Array of tower controller descriptions.")]
		[SelectableType]
		public SerializableList<TowerControllerDescription> mControllerDescriptions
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
		private SerializableList<TowerControllerDescription> _mControllerDescriptions = new SerializableList<TowerControllerDescription>();
		
		/// <summary>
		/// No initializer, so new instances cost 0 until set.
		/// </summary>
		[PropertySortOrder(12)]
		[System.ComponentModel.DisplayName("Cost")]
		[System.ComponentModel.Description("Base cost in resource units required to construct the tower.")]
		public float mCost
		{
			get
			{
				return _mCost;
			}
			set
			{
				_mCost = value;
			}
		}
		private float _mCost;
		
		/// <summary>
		/// Behaves like mControllerDescriptions: starts empty, and Serialize replaces null with an
		/// empty list and moves it through SerializePointer.
		/// </summary>
		[PropertySortOrder(48)]
		[System.ComponentModel.DisplayName("Default Auras")]
		[System.ComponentModel.Description("Default auras that this tower will spawn with.")]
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
		private SerializableList<HPAuraReference> _mDefaultAuras = new SerializableList<HPAuraReference>();
		
		/// <summary>
		/// Starts as "" rather than null, like the other string-table ids and the death-animation
		/// override.
		/// </summary>
		[PropertySortOrder(3)]
		[System.ComponentModel.DisplayName("Description String Id")]
		[System.ComponentModel.Description("String table id for this tower's description.")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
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
		private string _mDescriptionStringTableId = "";
		
		[PropertySortOrder(7)]
		[System.ComponentModel.DisplayName("Encyclopedia Image")]
		[System.ComponentModel.Description("Image displayed for this tower in the encyclopedia.")]
		[SubAssetProperty(false)]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		public string mEncyclopediaImage
		{
			get
			{
				return _mEncyclopediaImage;
			}
			set
			{
				_mEncyclopediaImage = value;
			}
		}
		private string _mEncyclopediaImage;
		
		/// <summary>
		/// Unlike the controller and aura lists, this list is moved with plain Serialize in the
		/// binary paths. The XML paths treat all three the same way.
		/// </summary>
		[PropertySortOrder(50)]
		[System.ComponentModel.DisplayName("EventMap")]
		[System.ComponentModel.Description("Key/value pairs mapping a generic event to a specific event for this tower type.")]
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
		private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
		
		/// <summary>
		/// Defaults to 0, so checks start at the firing node itself until this is set.
		/// </summary>
		[PropertySortOrder(40)]
		[System.ComponentModel.DisplayName("Extended LOS Z")]
		[System.ComponentModel.Description("How far above the firing node the LOS checks are done from")]
		public float mExtendedLOSZ
		{
			get
			{
				return _mExtendedLOSZ;
			}
			set
			{
				_mExtendedLOSZ = value;
			}
		}
		private float _mExtendedLOSZ;
		
		[PropertySortOrder(16)]
		[System.ComponentModel.DisplayName("Fire Point height above tower base")]
		[System.ComponentModel.Description("Height of fire point above tower base for reference.")]
		public float mFirePointHeight
		{
			get
			{
				return _mFirePointHeight;
			}
			set
			{
				_mFirePointHeight = value;
			}
		}
		private float _mFirePointHeight;
		
		/// <summary>
		/// In XML each name is written as a &lt;string&gt; element. On read, every child's text is
		/// taken, whatever the child element is named.
		/// </summary>
		[PropertySortOrder(15)]
		[System.ComponentModel.DisplayName("Fire point node names.")]
		[System.ComponentModel.Description("Array of names of firepoint nodes on the model.")]
		public SerializableList<string> mFirePointNodeNameArray
		{
			get
			{
				return _mFirePointNodeNameArray;
			}
			set
			{
				_mFirePointNodeNameArray = value;
			}
		}
		private SerializableList<string> _mFirePointNodeNameArray = new SerializableList<string>();
		
		/// <summary>
		/// Defaults to the FiringBeam value 0. XML stores the enum by its ToString name.
		/// </summary>
		[PropertySortOrder(19)]
		[System.ComponentModel.DisplayName("Firing beam type")]
		[System.ComponentModel.Description("Type of firing beam to use for this tower.")]
		public FiringBeam mFiringBeamType
		{
			get
			{
				return _mFiringBeamType;
			}
			set
			{
				_mFiringBeamType = value;
			}
		}
		private FiringBeam _mFiringBeamType;
		
		/// <summary>
		/// Defaults to 4, paired with the minimum of 0.5 below. The setters do not keep the minimum
		/// at or below the maximum.
		/// </summary>
		[PropertySortOrder(36)]
		[System.ComponentModel.DisplayName("IdleSeekMaxTargetLockOnTime")]
		[System.ComponentModel.Description("The maximum time to lock onto idle seek target position.")]
		public float mIdleSeekMaxTargetLockOnTime
		{
			get
			{
				return _mIdleSeekMaxTargetLockOnTime;
			}
			set
			{
				_mIdleSeekMaxTargetLockOnTime = value;
			}
		}
		private float _mIdleSeekMaxTargetLockOnTime = 4;
		
		[PropertySortOrder(35)]
		[System.ComponentModel.DisplayName("IdleSeekMinTargetLockOnTime")]
		[System.ComponentModel.Description("The minimum time to lock onto idle seek target position.")]
		public float mIdleSeekMinTargetLockOnTime
		{
			get
			{
				return _mIdleSeekMinTargetLockOnTime;
			}
			set
			{
				_mIdleSeekMinTargetLockOnTime = value;
			}
		}
		private float _mIdleSeekMinTargetLockOnTime = 0.5F;
		
		/// <summary>
		/// Starts at 0.1, a tenth of the normal rates, per its description.
		/// </summary>
		[PropertySortOrder(34)]
		[System.ComponentModel.DisplayName("IdleSeekRotationRateScale")]
		[System.ComponentModel.Description("Scale rotation rates when idly seeking targets.")]
		public float mIdleSeekRotationRateScale
		{
			get
			{
				return _mIdleSeekRotationRateScale;
			}
			set
			{
				_mIdleSeekRotationRateScale = value;
			}
		}
		private float _mIdleSeekRotationRateScale = 0.1F;
		
		[PropertySortOrder(22)]
		[System.ComponentModel.DisplayName("Internal beam height")]
		[System.ComponentModel.Description("Internal beam height from base of beam.")]
		public float mInternalBeamHeight
		{
			get
			{
				return _mInternalBeamHeight;
			}
			set
			{
				_mInternalBeamHeight = value;
			}
		}
		/// <summary>
		/// Starts at 67.
		/// </summary>
		private float _mInternalBeamHeight = 67;
		
		[PropertySortOrder(4)]
		[System.ComponentModel.DisplayName("Long Description String Id")]
		[System.ComponentModel.Description("String table id for this tower's long description.")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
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
		private string _mLongDescriptionStringTableId = "";
		
		[PropertySortOrder(18)]
		[System.ComponentModel.DisplayName("Mob Death Anim Override Name")]
		[System.ComponentModel.Description("This is the name of the death animation on the mob model to play instead of the default death animation. Leave blank to play the default.")]
		public string mMobDeathAnimOverrideName
		{
			get
			{
				return _mMobDeathAnimOverrideName;
			}
			set
			{
				_mMobDeathAnimOverrideName = value;
			}
		}
		/// <summary>
		/// The default "" is the blank value the description says selects the default death
		/// animation.
		/// </summary>
		private string _mMobDeathAnimOverrideName = "";
		
		[PropertySortOrder(17)]
		[System.ComponentModel.DisplayName("Mob Target Node Name")]
		[System.ComponentModel.Description("This is the name of the node on the mob model that is used for targetting.")]
		public string mMobTargetNodeName
		{
			get
			{
				return _mMobTargetNodeName;
			}
			set
			{
				_mMobTargetNodeName = value;
			}
		}
		/// <summary>
		/// Defaults to a node name string; it must match a node on the mob model for the
		/// description to hold.
		/// </summary>
		private string _mMobTargetNodeName = "l_hiteffect";
		
		/// <summary>
		/// Only this asset property carries SubAssetProperty(true); the image properties pass
		/// false.
		/// </summary>
		[PropertySortOrder(9)]
		[System.ComponentModel.DisplayName("Model")]
		[System.ComponentModel.Description("Model Interface Description asset to use for this tower.")]
		[SubAssetProperty(true)]
		[FileFilter("Model Interface Description ( *.mid )|*.mid")]
		public string mModelAssetName
		{
			get
			{
				return _mModelAssetName;
			}
			set
			{
				_mModelAssetName = value;
			}
		}
		private string _mModelAssetName;
		
		[PropertySortOrder(1)]
		[System.ComponentModel.DisplayName("Name String Id")]
		[System.ComponentModel.Description("String table id for this tower's name.")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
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
		private string _mNameStringTableId = "";
		
		[PropertySortOrder(14)]
		[System.ComponentModel.DisplayName("Pitch Aim Node Name")]
		[System.ComponentModel.Description("This is the name of the node on the model that is used for aiming the tower with pitch.")]
		public string mPitchAimNodeName
		{
			get
			{
				return _mPitchAimNodeName;
			}
			set
			{
				_mPitchAimNodeName = value;
			}
		}
		/// <summary>
		/// Defaults to "b_pitch", paired with mYawAimNodeName's "b_yaw".
		/// </summary>
		private string _mPitchAimNodeName = "b_pitch";
		
		/// <summary>
		/// Both pitch limits default to 45 degrees. The setter checks neither sign nor range.
		/// </summary>
		[PropertySortOrder(38)]
		[System.ComponentModel.DisplayName("PitchDownLimit")]
		[System.ComponentModel.Description("Maximum pitch down angle in degrees.")]
		public float mPitchDownLimit
		{
			get
			{
				return _mPitchDownLimit;
			}
			set
			{
				_mPitchDownLimit = value;
			}
		}
		private float _mPitchDownLimit = 45;
		
		[PropertySortOrder(33)]
		[System.ComponentModel.DisplayName("PitchRatePerSecond")]
		[System.ComponentModel.Description("Rate of Pitch rotation per second in degrees.")]
		public float mPitchRatePerSecond
		{
			get
			{
				return _mPitchRatePerSecond;
			}
			set
			{
				_mPitchRatePerSecond = value;
			}
		}
		/// <summary>
		/// Defaults to 180 degrees per second, half the yaw default of 360.
		/// </summary>
		private float _mPitchRatePerSecond = 180;
		
		[PropertySortOrder(37)]
		[System.ComponentModel.DisplayName("PitchUpLimit")]
		[System.ComponentModel.Description("Maximum pitch up angle in degrees.")]
		public float mPitchUpLimit
		{
			get
			{
				return _mPitchUpLimit;
			}
			set
			{
				_mPitchUpLimit = value;
			}
		}
		private float _mPitchUpLimit = 45;
		
		[PropertySortOrder(51)]
		[System.ComponentModel.DisplayName("Shield Impact Effect")]
		[System.ComponentModel.Description("Shield impact effect that should be played when this tower hits shields.")]
		public string mShieldImpactEffect
		{
			get
			{
				return _mShieldImpactEffect;
			}
			set
			{
				_mShieldImpactEffect = value;
			}
		}
		private string _mShieldImpactEffect = "mob_shield_impact_small";
		
		/// <summary>
		/// A ushort, so 0 to 65535. ushort.Parse in the XML reader throws OverflowException outside
		/// that range. Defaults to 0, the front of the order.
		/// </summary>
		[PropertySortOrder(10)]
		[System.ComponentModel.DisplayName("UI Menu Sort Value")]
		[System.ComponentModel.Description("Value used for sorting towers for presenting to the user. Smaller numbers appear first.")]
		public ushort mSortValue
		{
			get
			{
				return _mSortValue;
			}
			set
			{
				_mSortValue = value;
			}
		}
		private ushort _mSortValue;
		
		/// <summary>
		/// The slider offers 0 to 80, but the setter does not clamp. Defaults to 0.
		/// </summary>
		[PropertySortOrder(39)]
		[System.ComponentModel.DisplayName("Lead Angle for Norm. Speed")]
		[System.ComponentModel.Description("Lead angle for normal speed mobs")]
		[SliderRange(0.000000F, 80.000000F, -1)]
		public float mTowerLeadAngle
		{
			get
			{
				return _mTowerLeadAngle;
			}
			set
			{
				_mTowerLeadAngle = value;
			}
		}
		private float _mTowerLeadAngle;
		
		/// <summary>
		/// PropertySortOrder values in this class run from 0 to 51, each used once. This one is 0,
		/// so it leads the editor list even though storage order is alphabetical.
		/// </summary>
		[PropertySortOrder(0)]
		[System.ComponentModel.DisplayName("TowerTypeName")]
		[System.ComponentModel.Description("Name used to refer to this tower as a type identifer.")]
		public string mTowerTypeName
		{
			get
			{
				return _mTowerTypeName;
			}
			set
			{
				_mTowerTypeName = value;
			}
		}
		private string _mTowerTypeName;
		
		/// <summary>
		/// The tracer delays default to 0.3 maximum and 0.05 minimum. The setters do not enforce
		/// min at or below max.
		/// </summary>
		[PropertySortOrder(44)]
		[System.ComponentModel.DisplayName("Max delay time between tracers")]
		[System.ComponentModel.Description("Maximum time after end of one tracer and spawning of next one.")]
		public float mTracerMaxDelayBetweenTracers
		{
			get
			{
				return _mTracerMaxDelayBetweenTracers;
			}
			set
			{
				_mTracerMaxDelayBetweenTracers = value;
			}
		}
		private float _mTracerMaxDelayBetweenTracers = 0.300000F;
		
		[PropertySortOrder(45)]
		[System.ComponentModel.DisplayName("Max tracer offset from target in XY axes.")]
		[System.ComponentModel.Description("Maximum offset distance of tracer from target in XY axes.")]
		public float mTracerMaxTargetOffsetXY
		{
			get
			{
				return _mTracerMaxTargetOffsetXY;
			}
			set
			{
				_mTracerMaxTargetOffsetXY = value;
			}
		}
		/// <summary>
		/// Both tracer offsets default to 6.
		/// </summary>
		private float _mTracerMaxTargetOffsetXY = 6;
		
		[PropertySortOrder(46)]
		[System.ComponentModel.DisplayName("Max tracer offset from target in Z axis.")]
		[System.ComponentModel.Description("Maximum offset distance of tracer from target in Z axis.")]
		public float mTracerMaxTargetOffsetZ
		{
			get
			{
				return _mTracerMaxTargetOffsetZ;
			}
			set
			{
				_mTracerMaxTargetOffsetZ = value;
			}
		}
		private float _mTracerMaxTargetOffsetZ = 6;
		
		[PropertySortOrder(43)]
		[System.ComponentModel.DisplayName("Min delay time between tracers")]
		[System.ComponentModel.Description("Minimum time after end of one tracer and spawning of next one.")]
		public float mTracerMinDelayBetweenTracers
		{
			get
			{
				return _mTracerMinDelayBetweenTracers;
			}
			set
			{
				_mTracerMinDelayBetweenTracers = value;
			}
		}
		private float _mTracerMinDelayBetweenTracers = 0.050000F;
		
		[PropertySortOrder(42)]
		[System.ComponentModel.DisplayName("Tracer Speed")]
		[System.ComponentModel.Description("Speed of tracer in DB units.")]
		public float mTracerSpeed
		{
			get
			{
				return _mTracerSpeed;
			}
			set
			{
				_mTracerSpeed = value;
			}
		}
		/// <summary>
		/// Defaults to 1600 DB units.
		/// </summary>
		private float _mTracerSpeed = 1600;
		
		[PropertySortOrder(2)]
		[System.ComponentModel.DisplayName("Type String Id")]
		[System.ComponentModel.Description("String table id for this tower damage type.")]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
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
		private string _mTypeStringTableId = "";
		
		[PropertySortOrder(5)]
		[System.ComponentModel.DisplayName("UI Icon")]
		[System.ComponentModel.Description("UI Icon used in the tower build and upgrade screens.")]
		[SubAssetProperty(false)]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		public string mUIIcon
		{
			get
			{
				return _mUIIcon;
			}
			set
			{
				_mUIIcon = value;
			}
		}
		private string _mUIIcon;
		
		[PropertySortOrder(8)]
		[System.ComponentModel.DisplayName("UI Summary Icon")]
		[System.ComponentModel.Description("UI Icon used in the mission summary graph to denote build events.")]
		[SubAssetProperty(false)]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		public string mUISummaryIcon
		{
			get
			{
				return _mUISummaryIcon;
			}
			set
			{
				_mUISummaryIcon = value;
			}
		}
		private string _mUISummaryIcon;
		
		[PropertySortOrder(6)]
		[System.ComponentModel.DisplayName("UI Type Icon")]
		[System.ComponentModel.Description("UI Icon used in the tower build and upgrade screens.")]
		[SubAssetProperty(false)]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		public string mUITypeIcon
		{
			get
			{
				return _mUITypeIcon;
			}
			set
			{
				_mUITypeIcon = value;
			}
		}
		private string _mUITypeIcon;
		
		/// <summary>
		/// A ushort, so 0 to 65535. 0 is the buildable base tower and the default.
		/// </summary>
		[PropertySortOrder(11)]
		[System.ComponentModel.DisplayName("Upgrade Level")]
		[System.ComponentModel.Description("Upgrade level of this tower description.  0 is the base tower that can be built.")]
		public ushort mUpgrade
		{
			get
			{
				return _mUpgrade;
			}
			set
			{
				_mUpgrade = value;
			}
		}
		private ushort _mUpgrade;
		
		[PropertySortOrder(13)]
		[System.ComponentModel.DisplayName("Yaw Aim Node Name")]
		[System.ComponentModel.Description("This is the name of the node on the model that is used for aiming the tower with yaw.")]
		public string mYawAimNodeName
		{
			get
			{
				return _mYawAimNodeName;
			}
			set
			{
				_mYawAimNodeName = value;
			}
		}
		private string _mYawAimNodeName = "b_yaw";
		
		[PropertySortOrder(32)]
		[System.ComponentModel.DisplayName("YawRatePerSecond")]
		[System.ComponentModel.Description("Rate of Yaw rotation per second in degrees.")]
		public float mYawRatePerSecond
		{
			get
			{
				return _mYawRatePerSecond;
			}
			set
			{
				_mYawRatePerSecond = value;
			}
		}
		/// <summary>
		/// Defaults to 360 degrees per second.
		/// </summary>
		private float _mYawRatePerSecond = 360;
		/// <summary>
		/// Writes (save true) or reads (save false) this record at the stream's current offset. It
		/// returns false once any step fails. Each step runs only while ok is still true, so one
		/// failure skips every field and the base call after it.
		/// </summary>
		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool ok = true;
			// The record's start. The size stored in the header is measured from here, header
			// included.
			long dataoffset = stream.GetOffset();
			int hashcode = StaticClassHashCode;
			// Puts the version in the top 8 bits of a uint: 6 << 24 is 0x06000000. On save this is
			// a placeholder with size 0, patched at the end. On load the stream's header replaces
			// it.
			uint classversion = StaticClassVersion << 24;
			
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref classversion );
			}
			// Splits the header. For a stored 0x060001A4, the version is 0x06 and the size is
			// 0x1A4, which is 420 bytes. The low 24 bits can hold sizes up to 16,777,215.
			uint thisclassversion = classversion >> 24;
			uint thisclasssize = classversion & 0x00ffffff;
			
			if ( ok ) {
				// The class hash code comes right after the header word, inside the measured size.
				ok = HPSerializable.Serialize( context, stream, save, ref hashcode );
			}
			// Load only. A version other than exactly 6, or a hash from another class, sets ok to
			// false, and every field read below is skipped. No path reads older versions. The size
			// check at the end then moves the stream past the record.
			if ( !save ) {
				if ( thisclassversion != StaticClassVersion ||
				     hashcode != StaticClassHashCode ) {
					ok = false;
				}
			}
			// The lists must exist before the per-field calls, both for writing a null list and
			// for giving a load somewhere to put items. These run on save and load alike, even
			// when ok is already false.
			if ( this._mControllerDescriptions == null ) {
				this._mControllerDescriptions = new SerializableList<TowerControllerDescription>();
			}
			if ( this._mDefaultAuras == null ) {
				this._mDefaultAuras = new SerializableList<HPAuraReference>();
			}
			if ( this._mEventMap == null ) {
				this._mEventMap = new SerializableList<HPStringPair>();
			}
			if ( this._mFirePointNodeNameArray == null ) {
				this._mFirePointNodeNameArray = new SerializableList<string>();
			}
			// This step order is the stored layout: alphabetical by backing field name. Adding,
			// removing or reordering a step changes the layout. Old files would then be read into
			// the wrong fields unless ClassVersion and StaticClassVersion also change, which makes
			// the check above reject them.
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Deploy );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_FireWeapon );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Idle );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_ReloadWeapon );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_ReloadWeaponPeriod );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Retract );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAuraBoneAttachment );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mAutoDetectionRange );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mBeamIntensity );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mBeamTexture );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mBeamTextureCycleDistance );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mBeamVerticalOffsetSpeedMultiplier );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mBeamWidth );
			}
			if ( ok ) {
				// Controller descriptions and default auras go through SerializePointer with
				// false. Keep SerializeMember on the same call for each field so single-field
				// reads match this layout.
				ok = HPSerializable.SerializePointer( context, stream, save, ref this._mControllerDescriptions, false );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mCost );
			}
			if ( ok ) {
				ok = HPSerializable.SerializePointer( context, stream, save, ref this._mDefaultAuras, false );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mDescriptionStringTableId );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mEncyclopediaImage );
			}
			if ( ok ) {
				// The event map uses plain Serialize, although it is a list like the two
				// SerializePointer fields above.
				ok = HPSerializable.Serialize( context, stream, save, ref this._mEventMap );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mExtendedLOSZ );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mFirePointHeight );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mFirePointNodeNameArray );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mFiringBeamType );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekMaxTargetLockOnTime );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekMinTargetLockOnTime );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekRotationRateScale );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mInternalBeamHeight );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mLongDescriptionStringTableId );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mMobDeathAnimOverrideName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mMobTargetNodeName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mModelAssetName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mNameStringTableId );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mPitchAimNodeName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mPitchDownLimit );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mPitchRatePerSecond );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mPitchUpLimit );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mShieldImpactEffect );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mSortValue );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTowerLeadAngle );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTowerTypeName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxDelayBetweenTracers );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxTargetOffsetXY );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxTargetOffsetZ );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTracerMinDelayBetweenTracers );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTracerSpeed );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mTypeStringTableId );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mUIIcon );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mUISummaryIcon );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mUITypeIcon );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mUpgrade );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mYawAimNodeName );
			}
			if ( ok ) {
				ok = HPSerializable.Serialize( context, stream, save, ref this._mYawRatePerSecond );
			}
			
			// Base-class data follows this class's fields, inside the same size-stamped block.
			if ( ok ) {
				ok = base.Serialize( context, stream, save );
			}
			long classend = stream.GetOffset();
			// Bytes written or read for the whole record, header and base data included.
			long classsize = classend - dataoffset;
			
			// Save only. Rewrites the header now that the size is known, then seeks back to the
			// end so later writes follow this record. For example, a record starting at 1000 and
			// ending at 1420 gets the header 0x060001A4. This runs even when an earlier step
			// failed.
			if ( save ) {
				classversion = (ClassVersion << 24) | (uint)classsize;
				stream.SeekAbsolute( dataoffset );
				HPSerializable.Serialize( context, stream, save, ref classversion );
				stream.SeekAbsolute( classend );
			}
			// Load only. If the bytes read differ from the header's size, this seeks to where the
			// header says the record ends and reports failure, keeping the caller's stream at the
			// next record. For example, with size 420 stored at offset 1000 and reading stopped at
			// 1100 after a version mismatch, the stream moves to 1420.
			if ( !save ) {
				if ( (long)thisclasssize != classsize ) {
					stream.SeekAbsolute( dataoffset + (long)thisclasssize );
					ok = false;
				}
			}
			return ok;
		}
		/// <summary>
		/// Moves one field, chosen by its public property name, through the same call Serialize
		/// uses for it, with no header, version or size. Names are compared case-sensitively, and
		/// any name not matched here goes to the base class. Unlike Serialize, this does not
		/// replace a null list before the call.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if ( memberName == "mAnimate_Deploy" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Deploy );
			}
			if ( memberName == "mAnimate_FireWeapon" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_FireWeapon );
			}
			if ( memberName == "mAnimate_Idle" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Idle );
			}
			if ( memberName == "mAnimate_ReloadWeapon" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_ReloadWeapon );
			}
			if ( memberName == "mAnimate_ReloadWeaponPeriod" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_ReloadWeaponPeriod );
			}
			if ( memberName == "mAnimate_Retract" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAnimate_Retract );
			}
			if ( memberName == "mAuraBoneAttachment" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAuraBoneAttachment );
			}
			if ( memberName == "mAutoDetectionRange" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mAutoDetectionRange );
			}
			if ( memberName == "mBeamIntensity" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mBeamIntensity );
			}
			if ( memberName == "mBeamTexture" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mBeamTexture );
			}
			if ( memberName == "mBeamTextureCycleDistance" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mBeamTextureCycleDistance );
			}
			if ( memberName == "mBeamVerticalOffsetSpeedMultiplier" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mBeamVerticalOffsetSpeedMultiplier );
			}
			if ( memberName == "mBeamWidth" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mBeamWidth );
			}
			// Uses SerializePointer with false, matching the full-record path, so data written by
			// either path has the same shape for this field.
			if ( memberName == "mControllerDescriptions" ) {
				return HPSerializable.SerializePointer( context, stream, save, ref this._mControllerDescriptions, false );
			}
			if ( memberName == "mCost" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mCost );
			}
			if ( memberName == "mDefaultAuras" ) {
				return HPSerializable.SerializePointer( context, stream, save, ref this._mDefaultAuras, false );
			}
			if ( memberName == "mDescriptionStringTableId" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mDescriptionStringTableId );
			}
			if ( memberName == "mEncyclopediaImage" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mEncyclopediaImage );
			}
			if ( memberName == "mEventMap" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mEventMap );
			}
			if ( memberName == "mExtendedLOSZ" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mExtendedLOSZ );
			}
			if ( memberName == "mFirePointHeight" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mFirePointHeight );
			}
			if ( memberName == "mFirePointNodeNameArray" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mFirePointNodeNameArray );
			}
			if ( memberName == "mFiringBeamType" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mFiringBeamType );
			}
			if ( memberName == "mIdleSeekMaxTargetLockOnTime" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekMaxTargetLockOnTime );
			}
			if ( memberName == "mIdleSeekMinTargetLockOnTime" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekMinTargetLockOnTime );
			}
			if ( memberName == "mIdleSeekRotationRateScale" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mIdleSeekRotationRateScale );
			}
			if ( memberName == "mInternalBeamHeight" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mInternalBeamHeight );
			}
			if ( memberName == "mLongDescriptionStringTableId" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mLongDescriptionStringTableId );
			}
			if ( memberName == "mMobDeathAnimOverrideName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mMobDeathAnimOverrideName );
			}
			if ( memberName == "mMobTargetNodeName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mMobTargetNodeName );
			}
			if ( memberName == "mModelAssetName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mModelAssetName );
			}
			if ( memberName == "mNameStringTableId" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mNameStringTableId );
			}
			if ( memberName == "mPitchAimNodeName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mPitchAimNodeName );
			}
			if ( memberName == "mPitchDownLimit" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mPitchDownLimit );
			}
			if ( memberName == "mPitchRatePerSecond" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mPitchRatePerSecond );
			}
			if ( memberName == "mPitchUpLimit" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mPitchUpLimit );
			}
			if ( memberName == "mShieldImpactEffect" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mShieldImpactEffect );
			}
			if ( memberName == "mSortValue" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mSortValue );
			}
			if ( memberName == "mTowerLeadAngle" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTowerLeadAngle );
			}
			if ( memberName == "mTowerTypeName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTowerTypeName );
			}
			if ( memberName == "mTracerMaxDelayBetweenTracers" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxDelayBetweenTracers );
			}
			if ( memberName == "mTracerMaxTargetOffsetXY" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxTargetOffsetXY );
			}
			if ( memberName == "mTracerMaxTargetOffsetZ" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTracerMaxTargetOffsetZ );
			}
			if ( memberName == "mTracerMinDelayBetweenTracers" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTracerMinDelayBetweenTracers );
			}
			if ( memberName == "mTracerSpeed" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTracerSpeed );
			}
			if ( memberName == "mTypeStringTableId" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mTypeStringTableId );
			}
			if ( memberName == "mUIIcon" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mUIIcon );
			}
			if ( memberName == "mUISummaryIcon" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mUISummaryIcon );
			}
			if ( memberName == "mUITypeIcon" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mUITypeIcon );
			}
			if ( memberName == "mUpgrade" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mUpgrade );
			}
			if ( memberName == "mYawAimNodeName" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mYawAimNodeName );
			}
			if ( memberName == "mYawRatePerSecond" ) {
				return HPSerializable.Serialize( context, stream, save, ref this._mYawRatePerSecond );
			}
		
			// Names not declared in this class, including base-class members, are resolved by the
			// base implementation.
			return base.SerializeMember( context, memberName, stream, save );
		}
		/// <summary>
		/// Applies one child element of this object's XML node, chosen by element name, by
		/// assigning through the public property. Parse errors are not caught, so malformed numbers
		/// or enum names throw instead of returning false.
		/// </summary>
		protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node )
		{
			bool ok;
			string nodename = node.Name;
			switch ( nodename ) {
				// Holds the base-class members written by SerializeToXml. Each child is handed to
				// the base separately. The &= keeps going after a failure but reports false if any
				// child failed.
				case "base":	
					ok = true;
					foreach ( XmlNode subnode in node.ChildNodes ) {
						ok &= base.SerializeMemberFromXml( context, subnode );
					}
					break;
				case "mAnimate_Deploy":
					// Text values use InnerText, so an empty element gives "" rather than null.
					this.mAnimate_Deploy = node.InnerText;
					return true;
				case "mAnimate_FireWeapon":
					this.mAnimate_FireWeapon = node.InnerText;
					return true;
				case "mAnimate_Idle":
					this.mAnimate_Idle = node.InnerText;
					return true;
				case "mAnimate_ReloadWeapon":
					this.mAnimate_ReloadWeapon = node.InnerText;
					return true;
				case "mAnimate_ReloadWeaponPeriod":
					// Parsed from InnerXml with uint.Parse, which throws on negative or
					// non-numeric text and on values above 4,294,967,295.
					this.mAnimate_ReloadWeaponPeriod = uint.Parse( node.InnerXml );
					return true;
				case "mAnimate_Retract":
					this.mAnimate_Retract = node.InnerText;
					return true;
				case "mAuraBoneAttachment":
					this.mAuraBoneAttachment = node.InnerText;
					return true;
				case "mAutoDetectionRange":
					// float.Parse here and the float ToString calls in SerializeToXml both use the
					// current culture. The decimal separator in a file therefore depends on the
					// culture it was written under, and the value reads back under that same
					// culture.
					this.mAutoDetectionRange = float.Parse( node.InnerXml );
					return true;
				case "mBeamIntensity":
					this.mBeamIntensity = float.Parse( node.InnerXml );
					return true;
				case "mBeamTexture":
					this.mBeamTexture = node.InnerText;
					return true;
				case "mBeamTextureCycleDistance":
					this.mBeamTextureCycleDistance = float.Parse( node.InnerXml );
					return true;
				case "mBeamVerticalOffsetSpeedMultiplier":
					this.mBeamVerticalOffsetSpeedMultiplier = float.Parse( node.InnerXml );
					return true;
				case "mBeamWidth":
					this.mBeamWidth = float.Parse( node.InnerXml );
					return true;
				case "mControllerDescriptions": {
						// The list is replaced, not appended to, so a repeated element keeps only
						// the last one's items. Each child is rebuilt by SerializeObjectFromXml
						// and cast; a child of another type throws InvalidCastException.
						this.mControllerDescriptions = new SerializableList<TowerControllerDescription>();
						foreach ( XmlNode subnode in node.ChildNodes ) {
							this.mControllerDescriptions.Add( (TowerControllerDescription)HPSerializable.SerializeObjectFromXml( context, subnode, null ) );
						}
					} return true;
				case "mCost":
					this.mCost = float.Parse( node.InnerXml );
					return true;
				case "mDefaultAuras": {
						// Same replace-then-fill rule as the controller list, with each item cast
						// to HPAuraReference.
						this.mDefaultAuras = new SerializableList<HPAuraReference>();
						foreach ( XmlNode subnode in node.ChildNodes ) {
							this.mDefaultAuras.Add( (HPAuraReference)HPSerializable.SerializeObjectFromXml( context, subnode, null ) );
						}
					} return true;
				case "mDescriptionStringTableId":
					this.mDescriptionStringTableId = node.InnerText;
					return true;
				case "mEncyclopediaImage":
					this.mEncyclopediaImage = node.InnerText;
					return true;
				case "mEventMap": {
						// Same replace-then-fill rule, with each item cast to HPStringPair.
						this.mEventMap = new SerializableList<HPStringPair>();
						foreach ( XmlNode subnode in node.ChildNodes ) {
							this.mEventMap.Add( (HPStringPair)HPSerializable.SerializeObjectFromXml( context, subnode, null ) );
						}
					} return true;
				case "mExtendedLOSZ":
					this.mExtendedLOSZ = float.Parse( node.InnerXml );
					return true;
				case "mFirePointHeight":
					this.mFirePointHeight = float.Parse( node.InnerXml );
					return true;
				case "mFirePointNodeNameArray": {
						this.mFirePointNodeNameArray = new SerializableList<string>();
						// Every child counts, whatever its name, and its text is taken as it
						// stands.
						foreach ( XmlNode subnode in node.ChildNodes ) {
							this.mFirePointNodeNameArray.Add( subnode.InnerText );
						}
					} return true;
				case "mFiringBeamType":
					// Enum.Parse matches member names case-sensitively and also accepts numeric
					// text. An unknown name throws ArgumentException.
					this.mFiringBeamType = (FiringBeam)Enum.Parse( typeof( FiringBeam ), node.InnerXml );
					return true;
				case "mIdleSeekMaxTargetLockOnTime":
					this.mIdleSeekMaxTargetLockOnTime = float.Parse( node.InnerXml );
					return true;
				case "mIdleSeekMinTargetLockOnTime":
					this.mIdleSeekMinTargetLockOnTime = float.Parse( node.InnerXml );
					return true;
				case "mIdleSeekRotationRateScale":
					this.mIdleSeekRotationRateScale = float.Parse( node.InnerXml );
					return true;
				case "mInternalBeamHeight":
					this.mInternalBeamHeight = float.Parse( node.InnerXml );
					return true;
				case "mLongDescriptionStringTableId":
					this.mLongDescriptionStringTableId = node.InnerText;
					return true;
				case "mMobDeathAnimOverrideName":
					this.mMobDeathAnimOverrideName = node.InnerText;
					return true;
				case "mMobTargetNodeName":
					this.mMobTargetNodeName = node.InnerText;
					return true;
				case "mModelAssetName":
					this.mModelAssetName = node.InnerText;
					return true;
				case "mNameStringTableId":
					this.mNameStringTableId = node.InnerText;
					return true;
				case "mPitchAimNodeName":
					this.mPitchAimNodeName = node.InnerText;
					return true;
				case "mPitchDownLimit":
					this.mPitchDownLimit = float.Parse( node.InnerXml );
					return true;
				case "mPitchRatePerSecond":
					this.mPitchRatePerSecond = float.Parse( node.InnerXml );
					return true;
				case "mPitchUpLimit":
					this.mPitchUpLimit = float.Parse( node.InnerXml );
					return true;
				case "mShieldImpactEffect":
					this.mShieldImpactEffect = node.InnerText;
					return true;
				case "mSortValue":
					// ushort.Parse throws on values outside 0 to 65535, as for mUpgrade below.
					this.mSortValue = ushort.Parse( node.InnerXml );
					return true;
				case "mTowerLeadAngle":
					this.mTowerLeadAngle = float.Parse( node.InnerXml );
					return true;
				case "mTowerTypeName":
					this.mTowerTypeName = node.InnerText;
					return true;
				case "mTracerMaxDelayBetweenTracers":
					this.mTracerMaxDelayBetweenTracers = float.Parse( node.InnerXml );
					return true;
				case "mTracerMaxTargetOffsetXY":
					this.mTracerMaxTargetOffsetXY = float.Parse( node.InnerXml );
					return true;
				case "mTracerMaxTargetOffsetZ":
					this.mTracerMaxTargetOffsetZ = float.Parse( node.InnerXml );
					return true;
				case "mTracerMinDelayBetweenTracers":
					this.mTracerMinDelayBetweenTracers = float.Parse( node.InnerXml );
					return true;
				case "mTracerSpeed":
					this.mTracerSpeed = float.Parse( node.InnerXml );
					return true;
				case "mTypeStringTableId":
					this.mTypeStringTableId = node.InnerText;
					return true;
				case "mUIIcon":
					this.mUIIcon = node.InnerText;
					return true;
				case "mUISummaryIcon":
					this.mUISummaryIcon = node.InnerText;
					return true;
				case "mUITypeIcon":
					this.mUITypeIcon = node.InnerText;
					return true;
				case "mUpgrade":
					this.mUpgrade = ushort.Parse( node.InnerXml );
					return true;
				case "mYawAimNodeName":
					this.mYawAimNodeName = node.InnerText;
					return true;
				case "mYawRatePerSecond":
					this.mYawRatePerSecond = float.Parse( node.InnerXml );
					return true;
				// Elements this class does not declare are passed to the base class one at a time.
				default:
					return base.SerializeMemberFromXml( context, node );
			}
			// Reached only from the "base" case; every other case returns directly.
			return ok;
		}
		/// <summary>
		/// Writes this object as one element named nodeName. It holds a "base" element with the
		/// base-class data, then one element per property in the same alphabetical order as the
		/// binary path. Returns false only when the base part fails, and the remaining elements are
		/// still written in that case.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool ok = true;
			
			context.XmlWriter.WriteStartElement( nodeName );
			// Adds the Xref attribute only when RefCount is above 1.
			if ( this.RefCount > 1 ) {
				context.XmlWriter.WriteAttributeString( "Xref", this.Xref.ToString() );
			}
			// The name "base" matches the case in SerializeMemberFromXml that forwards its
			// children to the base class.
			ok = ok && base.SerializeToXml( context, "base" );
			// Null strings are written as empty elements, so after an XML round trip a null value
			// comes back as "".
			context.XmlWriter.WriteElementString( "mAnimate_Deploy", this.mAnimate_Deploy == null ? "" : (string)this.mAnimate_Deploy );
			context.XmlWriter.WriteElementString( "mAnimate_FireWeapon", this.mAnimate_FireWeapon == null ? "" : (string)this.mAnimate_FireWeapon );
			context.XmlWriter.WriteElementString( "mAnimate_Idle", this.mAnimate_Idle == null ? "" : (string)this.mAnimate_Idle );
			context.XmlWriter.WriteElementString( "mAnimate_ReloadWeapon", this.mAnimate_ReloadWeapon == null ? "" : (string)this.mAnimate_ReloadWeapon );
			// Numbers use ToString, so a period of 3 is written as "3" and read back by
			// uint.Parse.
			context.XmlWriter.WriteElementString( "mAnimate_ReloadWeaponPeriod", this.mAnimate_ReloadWeaponPeriod.ToString() );
			context.XmlWriter.WriteElementString( "mAnimate_Retract", this.mAnimate_Retract == null ? "" : (string)this.mAnimate_Retract );
			context.XmlWriter.WriteElementString( "mAuraBoneAttachment", this.mAuraBoneAttachment == null ? "" : (string)this.mAuraBoneAttachment );
			context.XmlWriter.WriteElementString( "mAutoDetectionRange", this.mAutoDetectionRange.ToString() );
			context.XmlWriter.WriteElementString( "mBeamIntensity", this.mBeamIntensity.ToString() );
			context.XmlWriter.WriteElementString( "mBeamTexture", this.mBeamTexture == null ? "" : (string)this.mBeamTexture );
			context.XmlWriter.WriteElementString( "mBeamTextureCycleDistance", this.mBeamTextureCycleDistance.ToString() );
			context.XmlWriter.WriteElementString( "mBeamVerticalOffsetSpeedMultiplier", this.mBeamVerticalOffsetSpeedMultiplier.ToString() );
			context.XmlWriter.WriteElementString( "mBeamWidth", this.mBeamWidth.ToString() );
			// A null or empty list writes no element at all. On read, a missing element leaves the
			// property as it was before reading; for a new instance that is the empty list from
			// its initializer.
			if ( this.mControllerDescriptions != null && this.mControllerDescriptions.Count > 0 ) {
				context.XmlWriter.WriteStartElement( "mControllerDescriptions" );
				foreach ( TowerControllerDescription element in this.mControllerDescriptions ) {
					// Each item's element is named after its runtime type, so subclasses in the
					// list keep distinct element names.
					HPSerializable.SerializeObjectToXml( context, element, element.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString( "mCost", this.mCost.ToString() );
			if ( this.mDefaultAuras != null && this.mDefaultAuras.Count > 0 ) {
				context.XmlWriter.WriteStartElement( "mDefaultAuras" );
				foreach ( HPAuraReference element in this.mDefaultAuras ) {
					HPSerializable.SerializeObjectToXml( context, element, element.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString( "mDescriptionStringTableId", this.mDescriptionStringTableId == null ? "" : (string)this.mDescriptionStringTableId );
			context.XmlWriter.WriteElementString( "mEncyclopediaImage", this.mEncyclopediaImage == null ? "" : (string)this.mEncyclopediaImage );
			if ( this.mEventMap != null && this.mEventMap.Count > 0 ) {
				context.XmlWriter.WriteStartElement( "mEventMap" );
				foreach ( HPStringPair element in this.mEventMap ) {
					HPSerializable.SerializeObjectToXml( context, element, element.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString( "mExtendedLOSZ", this.mExtendedLOSZ.ToString() );
			context.XmlWriter.WriteElementString( "mFirePointHeight", this.mFirePointHeight.ToString() );
			if ( this.mFirePointNodeNameArray != null && this.mFirePointNodeNameArray.Count > 0 ) {
				context.XmlWriter.WriteStartElement( "mFirePointNodeNameArray" );
				foreach ( string element in this.mFirePointNodeNameArray ) {
					// Each name becomes a <string> element. A null entry makes element.ToString()
					// throw NullReferenceException.
					context.XmlWriter.WriteElementString( "string", element.ToString() );
				}
				context.XmlWriter.WriteEndElement();
			}
			// Written as the enum member name. A value with no named member is written as its
			// number, which Enum.Parse also accepts.
			context.XmlWriter.WriteElementString( "mFiringBeamType", this.mFiringBeamType.ToString() );
			context.XmlWriter.WriteElementString( "mIdleSeekMaxTargetLockOnTime", this.mIdleSeekMaxTargetLockOnTime.ToString() );
			context.XmlWriter.WriteElementString( "mIdleSeekMinTargetLockOnTime", this.mIdleSeekMinTargetLockOnTime.ToString() );
			context.XmlWriter.WriteElementString( "mIdleSeekRotationRateScale", this.mIdleSeekRotationRateScale.ToString() );
			context.XmlWriter.WriteElementString( "mInternalBeamHeight", this.mInternalBeamHeight.ToString() );
			context.XmlWriter.WriteElementString( "mLongDescriptionStringTableId", this.mLongDescriptionStringTableId == null ? "" : (string)this.mLongDescriptionStringTableId );
			context.XmlWriter.WriteElementString( "mMobDeathAnimOverrideName", this.mMobDeathAnimOverrideName == null ? "" : (string)this.mMobDeathAnimOverrideName );
			context.XmlWriter.WriteElementString( "mMobTargetNodeName", this.mMobTargetNodeName == null ? "" : (string)this.mMobTargetNodeName );
			context.XmlWriter.WriteElementString( "mModelAssetName", this.mModelAssetName == null ? "" : (string)this.mModelAssetName );
			context.XmlWriter.WriteElementString( "mNameStringTableId", this.mNameStringTableId == null ? "" : (string)this.mNameStringTableId );
			context.XmlWriter.WriteElementString( "mPitchAimNodeName", this.mPitchAimNodeName == null ? "" : (string)this.mPitchAimNodeName );
			context.XmlWriter.WriteElementString( "mPitchDownLimit", this.mPitchDownLimit.ToString() );
			context.XmlWriter.WriteElementString( "mPitchRatePerSecond", this.mPitchRatePerSecond.ToString() );
			context.XmlWriter.WriteElementString( "mPitchUpLimit", this.mPitchUpLimit.ToString() );
			context.XmlWriter.WriteElementString( "mShieldImpactEffect", this.mShieldImpactEffect == null ? "" : (string)this.mShieldImpactEffect );
			context.XmlWriter.WriteElementString( "mSortValue", this.mSortValue.ToString() );
			context.XmlWriter.WriteElementString( "mTowerLeadAngle", this.mTowerLeadAngle.ToString() );
			context.XmlWriter.WriteElementString( "mTowerTypeName", this.mTowerTypeName == null ? "" : (string)this.mTowerTypeName );
			context.XmlWriter.WriteElementString( "mTracerMaxDelayBetweenTracers", this.mTracerMaxDelayBetweenTracers.ToString() );
			context.XmlWriter.WriteElementString( "mTracerMaxTargetOffsetXY", this.mTracerMaxTargetOffsetXY.ToString() );
			context.XmlWriter.WriteElementString( "mTracerMaxTargetOffsetZ", this.mTracerMaxTargetOffsetZ.ToString() );
			context.XmlWriter.WriteElementString( "mTracerMinDelayBetweenTracers", this.mTracerMinDelayBetweenTracers.ToString() );
			context.XmlWriter.WriteElementString( "mTracerSpeed", this.mTracerSpeed.ToString() );
			context.XmlWriter.WriteElementString( "mTypeStringTableId", this.mTypeStringTableId == null ? "" : (string)this.mTypeStringTableId );
			context.XmlWriter.WriteElementString( "mUIIcon", this.mUIIcon == null ? "" : (string)this.mUIIcon );
			context.XmlWriter.WriteElementString( "mUISummaryIcon", this.mUISummaryIcon == null ? "" : (string)this.mUISummaryIcon );
			context.XmlWriter.WriteElementString( "mUITypeIcon", this.mUITypeIcon == null ? "" : (string)this.mUITypeIcon );
			context.XmlWriter.WriteElementString( "mUpgrade", this.mUpgrade.ToString() );
			context.XmlWriter.WriteElementString( "mYawAimNodeName", this.mYawAimNodeName == null ? "" : (string)this.mYawAimNodeName );
			context.XmlWriter.WriteElementString( "mYawRatePerSecond", this.mYawRatePerSecond.ToString() );
			// Closes the element opened with nodeName, after the last property.
			context.XmlWriter.WriteEndElement();
			return ok;
		}
	}
}
