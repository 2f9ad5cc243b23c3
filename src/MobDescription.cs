/*
 * Holds one mob type's tuning data (health, speed, reward, radii, animation names, asset and
 * string-table references, and lists of auras, behaviors and event mappings) as an HPSerializable
 * record whose attributed properties are shown and edited in a property grid. Three storage paths
 * share the same private fields. Serialize reads or writes the whole record as a binary block led
 * by a version/length header and a class hash. SerializeMember handles one field picked by its
 * property name. SerializeToXml and SerializeMemberFromXml convert the record to and from XML
 * elements named after the properties. Both full-record paths visit fields in alphabetical order
 * of member name and hand base-class data to the HPSerializable overrides, after this class's
 * fields in binary and before them in XML.
 */
namespace DRARORO
{
	/// <summary>
	/// Every public m-prefixed property forwards straight to the matching underscore field, so the
	/// serializers and the property grid always see the same values.
	/// </summary>
	public class MobDescription: HPSerializable
	{
		/// <summary>
		/// Initializers give a fresh description its starting values: ability Normal, collision,
		/// shadow and shield radii 10, core capacity 1, decay time 1, fudge factor 1, health 100,
		/// reward 5 and speed 50. On an XML load into a fresh instance, any element that is absent
		/// keeps these values.
		/// </summary>
		private MobAbility _mAbility = MobAbility.Normal;
		/// <summary>
		/// String fields without an initializer start as null; SerializeToXml writes null as an
		/// empty element, so after an XML round trip they come back as "" rather than null.
		/// </summary>
		private string _mAnimate_Appear;
		private string _mAnimate_Die;
		private string _mAnimate_Idle;
		private string _mAnimate_Run;
		private string _mAnimate_Walk;
		private string _mAuraBoneAttachment;
		/// <summary>
		/// List fields start as empty lists. The property setters still accept null, so Serialize
		/// swaps any null list for an empty one before reading or writing.
		/// </summary>
		private SerializableList<BehaviorDescription> _mBehaviorDescriptions = new SerializableList<BehaviorDescription>();
		private float _mCollisionRadius = 10f;
		/// <summary>
		/// Stored as ushort, so the range is 0 to 65535; on XML load, ushort.Parse throws
		/// OverflowException for a negative or larger value instead of clamping it.
		/// </summary>
		private ushort _mCoreCapacity = 1;
		private float _mDecayTime = 1f;
		private SerializableList<HPAuraReference> _mDefaultAuras = new SerializableList<HPAuraReference>();
		/// <summary>
		/// String-table ids, the spawn particle effect and the sub-spawn event start as "" rather
		/// than null, unlike the asset and animation names above.
		/// </summary>
		private string _mDescriptionStringTableId = "";
		private float _mDifficultyFudgeFactor = 1f;
		private string _mEncyclopediaImageName;
		private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
		private float _mHealth = 100f;
		private float _mHealthBarOffsetFromDefault;
		private bool _mIgnoreNonBoostTowers;
		private bool _mIsDropPod;
		private bool _mIsImmobile;
		private string _mLongDescriptionStringTableId = "";
		private string _mMobInfoIconAssetName;
		private string _mMobName;
		private string _mMobSpawnParticleEffect = "";
		private float _mMobSpawnParticleEffectHeightOffset;
		private string _mModelAssetName;
		private string _mNameStringTableId = "";
		private SerializableList<HPAuraReference> _mOnDeathAuras = new SerializableList<HPAuraReference>();
		private string _mReconIconAssetName;
		private float _mReward = 5f;
		private float _mShadowRadius = 10f;
		private float _mShieldImpactRadius = 10f;
		private float _mSpeed = 50f;
		/// <summary>
		/// Has no initializer, so it starts at the MobStrength value whose underlying number is 0.
		/// </summary>
		private MobStrength _mStrength;
		private string _mTriggerEventOnSubSpawn = "";
		/// <summary>
		/// Browsable(false) keeps these identity properties out of the property grid; they exist
		/// for the serialization framework, not for editing.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				// Same constant as StaticClassHashCode. Serialize writes and checks the static
				// one, so the two values have to stay equal.
				return 434889024;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				// Version 8 goes into the top 8 bits of the binary header. Serialize rebuilds the
				// header on save from this instance property, but it checks loads against
				// StaticClassVersion.
				return 8;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension
		{
			get
			{
				// Extension given to files holding this record type, without a leading dot.
				return "mob";
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Mob Description";
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				// Written as the second value of every binary record and compared on load; any
				// other stored value makes the load fail and skip the record.
				return 434889024;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				// On load, a header whose top byte differs from this value is rejected before any
				// field is read.
				return 8u;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "mob";
			}
		}
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Mob Description";
			}
		}
		/// <summary>
		/// The ComponentModel attributes set the grid label, help text and position.
		/// PropertySortOrder orders the grid (mMobName is 0, mNameStringTableId is 1), which
		/// differs from the alphabetical order the serializers use.
		/// </summary>
		[System.ComponentModel.Description("Ability category of this mob."), System.ComponentModel.DisplayName("Ability"), PropertySortOrder(16)]
		public MobAbility mAbility
		{
			get
			{
				return this._mAbility;
			}
			set
			{
				this._mAbility = value;
			}
		}
		[System.ComponentModel.DisplayName("Animate:Appear Name"), System.ComponentModel.Description("Animation played when mob appears."), PropertySortOrder(25)]
		public string mAnimate_Appear
		{
			get
			{
				return this._mAnimate_Appear;
			}
			set
			{
				this._mAnimate_Appear = value;
			}
		}
		[System.ComponentModel.Description("Animation played when mob dies."), System.ComponentModel.DisplayName("Animate:Die Name"), PropertySortOrder(29)]
		public string mAnimate_Die
		{
			get
			{
				return this._mAnimate_Die;
			}
			set
			{
				this._mAnimate_Die = value;
			}
		}
		[System.ComponentModel.Description("Animation played when mob is idle/waiting."), System.ComponentModel.DisplayName("Animate:Idle Name"), PropertySortOrder(28)]
		public string mAnimate_Idle
		{
			get
			{
				return this._mAnimate_Idle;
			}
			set
			{
				this._mAnimate_Idle = value;
			}
		}
		[System.ComponentModel.Description("Animation played when mob is running/charging."), System.ComponentModel.DisplayName("Animate:Run Name"), PropertySortOrder(27)]
		public string mAnimate_Run
		{
			get
			{
				return this._mAnimate_Run;
			}
			set
			{
				this._mAnimate_Run = value;
			}
		}
		[System.ComponentModel.Description("Animation played when mob is walking."), System.ComponentModel.DisplayName("Animate:Walk Name"), PropertySortOrder(26)]
		public string mAnimate_Walk
		{
			get
			{
				return this._mAnimate_Walk;
			}
			set
			{
				this._mAnimate_Walk = value;
			}
		}
		[System.ComponentModel.Description("Bone name that auras should attach to."), System.ComponentModel.DisplayName("Aura Bone Attachment"), PropertySortOrder(20)]
		public string mAuraBoneAttachment
		{
			get
			{
				return this._mAuraBoneAttachment;
			}
			set
			{
				this._mAuraBoneAttachment = value;
			}
		}
		/// <summary>
		/// Setting this to null is allowed. Serialize replaces null with an empty list before I/O,
		/// and SerializeToXml writes no element for a null or empty list.
		/// </summary>
		[System.ComponentModel.Description("Array of behavior descriptions."), SelectableType, PropertySortOrder(23), System.ComponentModel.DisplayName("Behavior Descriptions")]
		public SerializableList<BehaviorDescription> mBehaviorDescriptions
		{
			get
			{
				return this._mBehaviorDescriptions;
			}
			set
			{
				this._mBehaviorDescriptions = value;
			}
		}
		[System.ComponentModel.Description("Collision radius for this mob.  Used as a buffer zone to help spread the aliens out."), System.ComponentModel.DisplayName("Collision Radius"), PropertySortOrder(5)]
		public float mCollisionRadius
		{
			get
			{
				return this._mCollisionRadius;
			}
			set
			{
				this._mCollisionRadius = value;
			}
		}
		/// <summary>
		/// The setter does not check the value against anything; any ushort is stored as given.
		/// </summary>
		[System.ComponentModel.Description("Maximum number of cores this mob can carry."), System.ComponentModel.DisplayName("Core Capacity"), PropertySortOrder(14)]
		public ushort mCoreCapacity
		{
			get
			{
				return this._mCoreCapacity;
			}
			set
			{
				this._mCoreCapacity = value;
			}
		}
		[System.ComponentModel.Description("Number of seconds it takes for the mob's body to decay and fade out."), System.ComponentModel.DisplayName("Decay Time"), PropertySortOrder(8)]
		public float mDecayTime
		{
			get
			{
				return this._mDecayTime;
			}
			set
			{
				this._mDecayTime = value;
			}
		}
		/// <summary>
		/// Holds HPAuraReference items that go through SerializePointer in binary and through
		/// per-item SerializeObjectFromXml in XML, the same as mOnDeathAuras.
		/// </summary>
		[System.ComponentModel.Description("Default auras that this mob will spawn with."), PropertySortOrder(21), System.ComponentModel.DisplayName("Default Auras")]
		public SerializableList<HPAuraReference> mDefaultAuras
		{
			get
			{
				return this._mDefaultAuras;
			}
			set
			{
				this._mDefaultAuras = value;
			}
		}
		[System.ComponentModel.Description("String table id for this mob's description."), DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues"), System.ComponentModel.DisplayName("Description String Id"), PropertySortOrder(2)]
		public string mDescriptionStringTableId
		{
			get
			{
				return this._mDescriptionStringTableId;
			}
			set
			{
				this._mDescriptionStringTableId = value;
			}
		}
		[System.ComponentModel.Description("Mob-specific multiplier for difficulty."), System.ComponentModel.DisplayName("Difficulty Fudge Factor"), PropertySortOrder(34)]
		public float mDifficultyFudgeFactor
		{
			get
			{
				return this._mDifficultyFudgeFactor;
			}
			set
			{
				this._mDifficultyFudgeFactor = value;
			}
		}
		[System.ComponentModel.Description("Image displayed for this mob in the encyclopedia."), System.ComponentModel.DisplayName("Encyclopedia Image"), SubAssetProperty(false), FileFilter("TGA Image File ( *.tga ) |*.tga"), PropertySortOrder(19)]
		public string mEncyclopediaImageName
		{
			get
			{
				return this._mEncyclopediaImageName;
			}
			set
			{
				this._mEncyclopediaImageName = value;
			}
		}
		/// <summary>
		/// Holds HPStringPair items. Unlike the other three lists, the binary path uses plain
		/// Serialize on this list rather than SerializePointer.
		/// </summary>
		[System.ComponentModel.Description("Key/value pairs mapping a generic event to a specific event for this mob type."), System.ComponentModel.DisplayName("EventMap"), PropertySortOrder(24)]
		public SerializableList<HPStringPair> mEventMap
		{
			get
			{
				return this._mEventMap;
			}
			set
			{
				this._mEventMap = value;
			}
		}
		/// <summary>
		/// Plain float with no range check; zero or negative values are stored and serialized
		/// unchanged.
		/// </summary>
		[System.ComponentModel.Description("Base health for this mob."), System.ComponentModel.DisplayName("Health"), PropertySortOrder(11)]
		public float mHealth
		{
			get
			{
				return this._mHealth;
			}
			set
			{
				this._mHealth = value;
			}
		}
		[System.ComponentModel.Description("Health bar offset from default value above mob in db units"), System.ComponentModel.DisplayName("Health bar height offset from default"), PropertySortOrder(32)]
		public float mHealthBarOffsetFromDefault
		{
			get
			{
				return this._mHealthBarOffsetFromDefault;
			}
			set
			{
				this._mHealthBarOffsetFromDefault = value;
			}
		}
		[System.ComponentModel.Description("Set true to make this mob path through regular towers"), System.ComponentModel.DisplayName("Ignore Non Boost Towers"), PropertySortOrder(33)]
		public bool mIgnoreNonBoostTowers
		{
			get
			{
				return this._mIgnoreNonBoostTowers;
			}
			set
			{
				this._mIgnoreNonBoostTowers = value;
			}
		}
		[System.ComponentModel.Description("If this mob is a drop pod, it has a lot of different behavior."), System.ComponentModel.DisplayName("Is Drop Pod"), PropertySortOrder(9)]
		public bool mIsDropPod
		{
			get
			{
				return this._mIsDropPod;
			}
			set
			{
				this._mIsDropPod = value;
			}
		}
		[System.ComponentModel.Description("If this is checked, the mob will not move, but will still take speed calculations/ priority into account. "), System.ComponentModel.DisplayName("Is Immobile"), PropertySortOrder(10)]
		public bool mIsImmobile
		{
			get
			{
				return this._mIsImmobile;
			}
			set
			{
				this._mIsImmobile = value;
			}
		}
		[System.ComponentModel.Description("String table id for this mob's long description."), System.ComponentModel.DisplayName("Long Description String Id"), PropertySortOrder(3), DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		public string mLongDescriptionStringTableId
		{
			get
			{
				return this._mLongDescriptionStringTableId;
			}
			set
			{
				this._mLongDescriptionStringTableId = value;
			}
		}
		[System.ComponentModel.Description("Large icon to display in the mob info ui."), System.ComponentModel.DisplayName("Mob Info Icon"), SubAssetProperty(false), FileFilter("TGA Image File ( *.tga ) |*.tga"), PropertySortOrder(18)]
		public string mMobInfoIconAssetName
		{
			get
			{
				return this._mMobInfoIconAssetName;
			}
			set
			{
				this._mMobInfoIconAssetName = value;
			}
		}
		/// <summary>
		/// A null name is written to XML as an empty element, so it reads back as "".
		/// </summary>
		[System.ComponentModel.Description("Mob names used to refer to this mob in level scripts."), System.ComponentModel.DisplayName("Mob Name"), PropertySortOrder(0)]
		public string mMobName
		{
			get
			{
				return this._mMobName;
			}
			set
			{
				this._mMobName = value;
			}
		}
		[System.ComponentModel.Description("Select particle effect to appear when a mob is spawned off of this one."), System.ComponentModel.DisplayName("Mob Spawn Particle Effect"), DropDownListFunction("AMP.FormMain", "GetParticleEffectNames"), PropertySortOrder(30)]
		public string mMobSpawnParticleEffect
		{
			get
			{
				return this._mMobSpawnParticleEffect;
			}
			set
			{
				this._mMobSpawnParticleEffect = value;
			}
		}
		[System.ComponentModel.Description("A height offset to create the mob spawn particle effect."), System.ComponentModel.DisplayName("Mob Spawn Particle Effect Height Offset"), PropertySortOrder(31)]
		public float mMobSpawnParticleEffectHeightOffset
		{
			get
			{
				return this._mMobSpawnParticleEffectHeightOffset;
			}
			set
			{
				this._mMobSpawnParticleEffectHeightOffset = value;
			}
		}
		[System.ComponentModel.Description("Model Interface Description asset to use for this mob."), System.ComponentModel.DisplayName("Model"), SubAssetProperty(true), FileFilter("Model Interface Description ( *.mid )|*.mid"), PropertySortOrder(4)]
		public string mModelAssetName
		{
			get
			{
				return this._mModelAssetName;
			}
			set
			{
				this._mModelAssetName = value;
			}
		}
		[System.ComponentModel.Description("String table id for this mob's name."), System.ComponentModel.DisplayName("Name String Id"), PropertySortOrder(1), DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		public string mNameStringTableId
		{
			get
			{
				return this._mNameStringTableId;
			}
			set
			{
				this._mNameStringTableId = value;
			}
		}
		[System.ComponentModel.Description("Auras to apply when this mob dies."), System.ComponentModel.DisplayName("On Death Auras"), PropertySortOrder(22)]
		public SerializableList<HPAuraReference> mOnDeathAuras
		{
			get
			{
				return this._mOnDeathAuras;
			}
			set
			{
				this._mOnDeathAuras = value;
			}
		}
		[System.ComponentModel.Description("Recon icon to display in the mob recon ui."), System.ComponentModel.DisplayName("Recon Icon"), PropertySortOrder(17), SubAssetProperty(false), FileFilter("TGA Image File ( *.tga ) |*.tga")]
		public string mReconIconAssetName
		{
			get
			{
				return this._mReconIconAssetName;
			}
			set
			{
				this._mReconIconAssetName = value;
			}
		}
		[System.ComponentModel.Description("Base resources awarded when this mob is killed."), System.ComponentModel.DisplayName("Reward"), PropertySortOrder(13)]
		public float mReward
		{
			get
			{
				return this._mReward;
			}
			set
			{
				this._mReward = value;
			}
		}
		[System.ComponentModel.Description("Radius of circle shadows render beneath mobs in Low graphics modes.  High graphics modes will render real shadows."), System.ComponentModel.DisplayName("Shadow Radius"), PropertySortOrder(6)]
		public float mShadowRadius
		{
			get
			{
				return this._mShadowRadius;
			}
			set
			{
				this._mShadowRadius = value;
			}
		}
		[System.ComponentModel.Description("Radius for this mob at which incoming weapons fire will impact and play a particle effect to make it look like the weapon's fire is impacting on the surface of the shield.  Weapon's fire with penetration values > 5% will impact on the mob and play the shield impact effect."), System.ComponentModel.DisplayName("Shield Impact Radius"), PropertySortOrder(7)]
		public float mShieldImpactRadius
		{
			get
			{
				return this._mShieldImpactRadius;
			}
			set
			{
				this._mShieldImpactRadius = value;
			}
		}
		[System.ComponentModel.Description("Base speed for this mob."), System.ComponentModel.DisplayName("Speed"), PropertySortOrder(12)]
		public float mSpeed
		{
			get
			{
				return this._mSpeed;
			}
			set
			{
				this._mSpeed = value;
			}
		}
		[System.ComponentModel.Description("Strength category of this mob."), System.ComponentModel.DisplayName("Strength"), PropertySortOrder(15)]
		public MobStrength mStrength
		{
			get
			{
				return this._mStrength;
			}
			set
			{
				this._mStrength = value;
			}
		}
		[System.ComponentModel.Description("The event to trigger in the event system when this mob spawns other mobs."), System.ComponentModel.DisplayName("Trigger Event On Sub Spawn"), PropertySortOrder(35)]
		public string mTriggerEventOnSubSpawn
		{
			get
			{
				return this._mTriggerEventOnSubSpawn;
			}
			set
			{
				this._mTriggerEventOnSubSpawn = value;
			}
		}
		/// <summary>
		/// Does nothing; all initial state comes from the field initializers above.
		/// </summary>
		public MobDescription()
		{
		}
		/// <summary>
		/// Reads or writes the whole record in one pass. The header is a uint with the version in
		/// the top 8 bits and the record's byte length in the low 24, followed by the class hash,
		/// every field in alphabetical order, and then the base class's data. With save false the
		/// same calls fill the fields from the stream. The return value is false if any step fails
		/// or the header does not match. On a failed load the stream is moved to the end of the
		/// record the header describes.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			// Each step runs only while flag is still true, so the first failure stops all later
			// field I/O. The header patch and the length check at the end still run.
			bool flag = true;
			// Start of the record, taken before the header. The length computed later therefore
			// counts the header and hash bytes as well as the fields.
			long offset = stream.GetOffset();
			// A local copy is needed so the hash can be passed by ref. On load it is overwritten
			// by the stored value, which is then compared below.
			int staticClassHashCode = MobDescription.StaticClassHashCode;
			// On save this writes a placeholder header with the version and a zero length, because
			// the length is not known until every field has been written. For example, 8 << 24 =
			// 134217728.
			uint num = MobDescription.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			// On load these split the stored header: the top byte is the version and the low 24
			// bits are the length. On save they only echo the placeholder.
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			// Only loads are checked. A wrong version or class hash sets flag false, so no field
			// is read into this object.
			if (!save)
			{
				if (num2 != MobDescription.StaticClassVersion || staticClassHashCode != MobDescription.StaticClassHashCode)
				{
					flag = false;
				}
			}
			// Replaces null lists with empty ones before I/O, so the list serializers always get
			// an instance to write from or fill.
			if (this._mBehaviorDescriptions == null)
			{
				this._mBehaviorDescriptions = new SerializableList<BehaviorDescription>();
			}
			if (this._mDefaultAuras == null)
			{
				this._mDefaultAuras = new SerializableList<HPAuraReference>();
			}
			if (this._mEventMap == null)
			{
				this._mEventMap = new SerializableList<HPStringPair>();
			}
			if (this._mOnDeathAuras == null)
			{
				this._mOnDeathAuras = new SerializableList<HPAuraReference>();
			}
			// This order sets the byte layout. Save and load walk the same sequence, so
			// reordering, adding or removing a field changes what a stored version-8 record means.
			if (flag)
			{
				flag = HPSerializable.Serialize<MobAbility>(context, stream, save, ref this._mAbility);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Appear);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Die);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Idle);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Run);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Walk);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAuraBoneAttachment);
			}
			if (flag)
			{
				// Behavior and aura lists use SerializePointer, while the HPStringPair list below
				// uses Serialize. Save and load must keep the same call for each field.
				flag = HPSerializable.SerializePointer<BehaviorDescription>(context, stream, save, ref this._mBehaviorDescriptions, false);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mCollisionRadius);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<ushort>(context, stream, save, ref this._mCoreCapacity);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mDecayTime);
			}
			if (flag)
			{
				flag = HPSerializable.SerializePointer<HPAuraReference>(context, stream, save, ref this._mDefaultAuras, false);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mDescriptionStringTableId);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mDifficultyFudgeFactor);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mEncyclopediaImageName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPStringPair>(context, stream, save, ref this._mEventMap);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mHealth);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mHealthBarOffsetFromDefault);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<bool>(context, stream, save, ref this._mIgnoreNonBoostTowers);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<bool>(context, stream, save, ref this._mIsDropPod);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<bool>(context, stream, save, ref this._mIsImmobile);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mLongDescriptionStringTableId);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mMobInfoIconAssetName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mMobName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mMobSpawnParticleEffect);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mMobSpawnParticleEffectHeightOffset);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mModelAssetName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mNameStringTableId);
			}
			if (flag)
			{
				flag = HPSerializable.SerializePointer<HPAuraReference>(context, stream, save, ref this._mOnDeathAuras, false);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mReconIconAssetName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mReward);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mShadowRadius);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mShieldImpactRadius);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mSpeed);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<MobStrength>(context, stream, save, ref this._mStrength);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mTriggerEventOnSubSpawn);
			}
			if (flag)
			{
				// Base-class data is written last and inside this record, so it counts toward the
				// length stored in the header.
				flag = base.Serialize(context, stream, save);
			}
			// Bytes actually processed by this call, including header and hash. For example, if
			// the stream moved from 1000 to 1300, num4 is 300.
			long offset2 = stream.GetOffset();
			long num4 = offset2 - offset;
			// Save goes back and overwrites the placeholder with the real length, then returns to
			// the end so later writes follow this record. The patch happens even if a step failed,
			// using the length actually written. Lengths fit only if below 16777216, the capacity
			// of 24 bits.
			if (save)
			{
				// With version 8 and a 300-byte record this gives 134217728 | 300 = 134218028; a
				// later load splits it back into version 8 and length 300.
				num = (this.ClassVersion << 24 | (uint)num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(offset2);
			}
			// When the bytes consumed differ from the stored length, the read position jumps to
			// the record's stated end and the call reports failure. For example, on a version
			// mismatch only the header and hash are read, so the position moves on to offset +
			// num3 and the caller can continue after this record.
			if (!save && (long)((ulong)num3) != num4)
			{
				stream.SeekAbsolute(offset + (long)((ulong)num3));
				flag = false;
			}
			return flag;
		}
		/// <summary>
		/// Serializes a single field selected by its public property name, using the same call as
		/// the full Serialize pass. It writes no header or hash, so callers must pair a save and
		/// load of the same member. Matching is exact and case-sensitive.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAbility")
			{
				return HPSerializable.Serialize<MobAbility>(context, stream, save, ref this._mAbility);
			}
			if (memberName == "mAnimate_Appear")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Appear);
			}
			if (memberName == "mAnimate_Die")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Die);
			}
			if (memberName == "mAnimate_Idle")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Idle);
			}
			if (memberName == "mAnimate_Run")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Run);
			}
			if (memberName == "mAnimate_Walk")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAnimate_Walk);
			}
			if (memberName == "mAuraBoneAttachment")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mAuraBoneAttachment);
			}
			if (memberName == "mBehaviorDescriptions")
			{
				// Same SerializePointer call and arguments as the full pass, so a member written
				// here reads back the same way as in a whole record.
				return HPSerializable.SerializePointer<BehaviorDescription>(context, stream, save, ref this._mBehaviorDescriptions, false);
			}
			if (memberName == "mCollisionRadius")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mCollisionRadius);
			}
			if (memberName == "mCoreCapacity")
			{
				return HPSerializable.Serialize<ushort>(context, stream, save, ref this._mCoreCapacity);
			}
			if (memberName == "mDecayTime")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mDecayTime);
			}
			if (memberName == "mDefaultAuras")
			{
				return HPSerializable.SerializePointer<HPAuraReference>(context, stream, save, ref this._mDefaultAuras, false);
			}
			if (memberName == "mDescriptionStringTableId")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mDescriptionStringTableId);
			}
			if (memberName == "mDifficultyFudgeFactor")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mDifficultyFudgeFactor);
			}
			if (memberName == "mEncyclopediaImageName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mEncyclopediaImageName);
			}
			if (memberName == "mEventMap")
			{
				return HPSerializable.Serialize<HPStringPair>(context, stream, save, ref this._mEventMap);
			}
			if (memberName == "mHealth")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mHealth);
			}
			if (memberName == "mHealthBarOffsetFromDefault")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mHealthBarOffsetFromDefault);
			}
			if (memberName == "mIgnoreNonBoostTowers")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mIgnoreNonBoostTowers);
			}
			if (memberName == "mIsDropPod")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mIsDropPod);
			}
			if (memberName == "mIsImmobile")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mIsImmobile);
			}
			if (memberName == "mLongDescriptionStringTableId")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mLongDescriptionStringTableId);
			}
			if (memberName == "mMobInfoIconAssetName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mMobInfoIconAssetName);
			}
			if (memberName == "mMobName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mMobName);
			}
			if (memberName == "mMobSpawnParticleEffect")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mMobSpawnParticleEffect);
			}
			if (memberName == "mMobSpawnParticleEffectHeightOffset")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mMobSpawnParticleEffectHeightOffset);
			}
			if (memberName == "mModelAssetName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mModelAssetName);
			}
			if (memberName == "mNameStringTableId")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mNameStringTableId);
			}
			if (memberName == "mOnDeathAuras")
			{
				return HPSerializable.SerializePointer<HPAuraReference>(context, stream, save, ref this._mOnDeathAuras, false);
			}
			if (memberName == "mReconIconAssetName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mReconIconAssetName);
			}
			if (memberName == "mReward")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mReward);
			}
			if (memberName == "mShadowRadius")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mShadowRadius);
			}
			if (memberName == "mShieldImpactRadius")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mShieldImpactRadius);
			}
			if (memberName == "mSpeed")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSpeed);
			}
			if (memberName == "mStrength")
			{
				return HPSerializable.Serialize<MobStrength>(context, stream, save, ref this._mStrength);
			}
			if (memberName == "mTriggerEventOnSubSpawn")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mTriggerEventOnSubSpawn);
			}
			// Names not matched above fall through to HPSerializable, which may handle members of
			// the base class.
			return base.SerializeMember(context, memberName, stream, save);
		}
		/// <summary>
		/// Applies one child element of the XML record to the field named by the element's tag,
		/// going through the public setters. Unmatched tags go to the base class. Parsing helpers
		/// throw on malformed text, so a bad value raises an exception rather than returning false.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			string name = node.Name;
			switch (name)
			{
			// The "base" element produced by SerializeToXml wraps the base class's members. Each
			// child is passed on separately, and the result is true only if every child succeeded.
			case "base":
				{
					bool result = true;
					foreach (System.Xml.XmlNode node2 in node.ChildNodes)
					{
						result &= base.SerializeMemberFromXml(context, node2);
					}
					return result;
				}
			case "mAbility":
				// Enum.Parse is case-sensitive here and throws on an unknown name. It matches the
				// ToString text that SerializeToXml writes.
				this.mAbility = (MobAbility)System.Enum.Parse(typeof(MobAbility), node.InnerXml);
				return true;
			case "mAnimate_Appear":
				// String fields take InnerText, so XML entities are decoded; numeric, bool and
				// enum fields parse InnerXml instead.
				this.mAnimate_Appear = node.InnerText;
				return true;
			case "mAnimate_Die":
				this.mAnimate_Die = node.InnerText;
				return true;
			case "mAnimate_Idle":
				this.mAnimate_Idle = node.InnerText;
				return true;
			case "mAnimate_Run":
				this.mAnimate_Run = node.InnerText;
				return true;
			case "mAnimate_Walk":
				this.mAnimate_Walk = node.InnerText;
				return true;
			case "mAuraBoneAttachment":
				this.mAuraBoneAttachment = node.InnerText;
				return true;
			case "mBehaviorDescriptions":
				// Builds a new list, so anything already in the property is dropped. Each child
				// element becomes one item through SerializeObjectFromXml and is cast to the
				// list's element type.
				this.mBehaviorDescriptions = new SerializableList<BehaviorDescription>();
				foreach (System.Xml.XmlNode xmlNode in node.ChildNodes)
				{
					this.mBehaviorDescriptions.Add((BehaviorDescription)((object)HPSerializable.SerializeObjectFromXml(context, xmlNode, null)));
				}
				return true;
			case "mCollisionRadius":
				// float.Parse without a culture uses the current culture, as does the ToString
				// used on write. A file therefore reads back correctly only under a culture with
				// the same decimal separator.
				this.mCollisionRadius = float.Parse(node.InnerXml);
				return true;
			case "mCoreCapacity":
				this.mCoreCapacity = ushort.Parse(node.InnerXml);
				return true;
			case "mDecayTime":
				this.mDecayTime = float.Parse(node.InnerXml);
				return true;
			case "mDefaultAuras":
				this.mDefaultAuras = new SerializableList<HPAuraReference>();
				foreach (System.Xml.XmlNode xmlNode2 in node.ChildNodes)
				{
					this.mDefaultAuras.Add((HPAuraReference)((object)HPSerializable.SerializeObjectFromXml(context, xmlNode2, null)));
				}
				return true;
			case "mDescriptionStringTableId":
				this.mDescriptionStringTableId = node.InnerText;
				return true;
			case "mDifficultyFudgeFactor":
				this.mDifficultyFudgeFactor = float.Parse(node.InnerXml);
				return true;
			case "mEncyclopediaImageName":
				this.mEncyclopediaImageName = node.InnerText;
				return true;
			case "mEventMap":
				this.mEventMap = new SerializableList<HPStringPair>();
				foreach (System.Xml.XmlNode xmlNode3 in node.ChildNodes)
				{
					this.mEventMap.Add((HPStringPair)((object)HPSerializable.SerializeObjectFromXml(context, xmlNode3, null)));
				}
				return true;
			case "mHealth":
				this.mHealth = float.Parse(node.InnerXml);
				return true;
			case "mHealthBarOffsetFromDefault":
				this.mHealthBarOffsetFromDefault = float.Parse(node.InnerXml);
				return true;
			case "mIgnoreNonBoostTowers":
				// bool.Parse accepts "True" and "False" in any case, matching the text
				// bool.ToString writes.
				this.mIgnoreNonBoostTowers = bool.Parse(node.InnerXml);
				return true;
			case "mIsDropPod":
				this.mIsDropPod = bool.Parse(node.InnerXml);
				return true;
			case "mIsImmobile":
				this.mIsImmobile = bool.Parse(node.InnerXml);
				return true;
			case "mLongDescriptionStringTableId":
				this.mLongDescriptionStringTableId = node.InnerText;
				return true;
			case "mMobInfoIconAssetName":
				this.mMobInfoIconAssetName = node.InnerText;
				return true;
			case "mMobName":
				this.mMobName = node.InnerText;
				return true;
			case "mMobSpawnParticleEffect":
				this.mMobSpawnParticleEffect = node.InnerText;
				return true;
			case "mMobSpawnParticleEffectHeightOffset":
				this.mMobSpawnParticleEffectHeightOffset = float.Parse(node.InnerXml);
				return true;
			case "mModelAssetName":
				this.mModelAssetName = node.InnerText;
				return true;
			case "mNameStringTableId":
				this.mNameStringTableId = node.InnerText;
				return true;
			case "mOnDeathAuras":
				this.mOnDeathAuras = new SerializableList<HPAuraReference>();
				foreach (System.Xml.XmlNode xmlNode4 in node.ChildNodes)
				{
					this.mOnDeathAuras.Add((HPAuraReference)((object)HPSerializable.SerializeObjectFromXml(context, xmlNode4, null)));
				}
				return true;
			case "mReconIconAssetName":
				this.mReconIconAssetName = node.InnerText;
				return true;
			case "mReward":
				this.mReward = float.Parse(node.InnerXml);
				return true;
			case "mShadowRadius":
				this.mShadowRadius = float.Parse(node.InnerXml);
				return true;
			case "mShieldImpactRadius":
				this.mShieldImpactRadius = float.Parse(node.InnerXml);
				return true;
			case "mSpeed":
				this.mSpeed = float.Parse(node.InnerXml);
				return true;
			case "mStrength":
				// Same parsing rules as mAbility; a number in the text is also accepted by
				// Enum.Parse.
				this.mStrength = (MobStrength)System.Enum.Parse(typeof(MobStrength), node.InnerXml);
				return true;
			case "mTriggerEventOnSubSpawn":
				this.mTriggerEventOnSubSpawn = node.InnerText;
				return true;
			default:
				// Tags this class does not know are offered to HPSerializable; its return value is
				// passed back unchanged.
				return base.SerializeMemberFromXml(context, node);
			}
		}
		/// <summary>
		/// Writes this record as one element named nodeName. It contains an optional Xref
		/// attribute, a "base" child holding the base-class members, and then one child per field
		/// in alphabetical order. The returned flag reflects only the base-class write.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only when the object's RefCount is above 1, so an
			// element carries its Xref value only when more than one reference exists.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", base.Xref.ToString());
			}
			// Base members go first, under the "base" tag that SerializeMemberFromXml unpacks
			// child by child.
			flag = (flag && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteElementString("mAbility", this.mAbility.ToString());
			// Null strings are written as empty elements, so the element is always present and
			// reads back as "".
			context.XmlWriter.WriteElementString("mAnimate_Appear", (this.mAnimate_Appear == null) ? "" : this.mAnimate_Appear);
			context.XmlWriter.WriteElementString("mAnimate_Die", (this.mAnimate_Die == null) ? "" : this.mAnimate_Die);
			context.XmlWriter.WriteElementString("mAnimate_Idle", (this.mAnimate_Idle == null) ? "" : this.mAnimate_Idle);
			context.XmlWriter.WriteElementString("mAnimate_Run", (this.mAnimate_Run == null) ? "" : this.mAnimate_Run);
			context.XmlWriter.WriteElementString("mAnimate_Walk", (this.mAnimate_Walk == null) ? "" : this.mAnimate_Walk);
			context.XmlWriter.WriteElementString("mAuraBoneAttachment", (this.mAuraBoneAttachment == null) ? "" : this.mAuraBoneAttachment);
			// A null or empty list writes no element at all. On load the property then keeps
			// whatever list it already had, which is the empty initializer on a fresh instance.
			if (this.mBehaviorDescriptions != null && this.mBehaviorDescriptions.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mBehaviorDescriptions");
				foreach (BehaviorDescription current in this.mBehaviorDescriptions)
				{
					// Each item's element is named after its runtime type, so subclasses stored in
					// the list keep their own tag.
					HPSerializable.SerializeObjectToXml(context, current, current.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			// Numbers use culture-dependent ToString, which is the format float.Parse and
			// ushort.Parse expect on load under the same culture.
			context.XmlWriter.WriteElementString("mCollisionRadius", this.mCollisionRadius.ToString());
			context.XmlWriter.WriteElementString("mCoreCapacity", this.mCoreCapacity.ToString());
			context.XmlWriter.WriteElementString("mDecayTime", this.mDecayTime.ToString());
			if (this.mDefaultAuras != null && this.mDefaultAuras.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mDefaultAuras");
				foreach (HPAuraReference current2 in this.mDefaultAuras)
				{
					HPSerializable.SerializeObjectToXml(context, current2, current2.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mDescriptionStringTableId", (this.mDescriptionStringTableId == null) ? "" : this.mDescriptionStringTableId);
			context.XmlWriter.WriteElementString("mDifficultyFudgeFactor", this.mDifficultyFudgeFactor.ToString());
			context.XmlWriter.WriteElementString("mEncyclopediaImageName", (this.mEncyclopediaImageName == null) ? "" : this.mEncyclopediaImageName);
			if (this.mEventMap != null && this.mEventMap.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mEventMap");
				foreach (HPStringPair current3 in this.mEventMap)
				{
					HPSerializable.SerializeObjectToXml(context, current3, current3.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mHealth", this.mHealth.ToString());
			context.XmlWriter.WriteElementString("mHealthBarOffsetFromDefault", this.mHealthBarOffsetFromDefault.ToString());
			context.XmlWriter.WriteElementString("mIgnoreNonBoostTowers", this.mIgnoreNonBoostTowers.ToString());
			context.XmlWriter.WriteElementString("mIsDropPod", this.mIsDropPod.ToString());
			context.XmlWriter.WriteElementString("mIsImmobile", this.mIsImmobile.ToString());
			context.XmlWriter.WriteElementString("mLongDescriptionStringTableId", (this.mLongDescriptionStringTableId == null) ? "" : this.mLongDescriptionStringTableId);
			context.XmlWriter.WriteElementString("mMobInfoIconAssetName", (this.mMobInfoIconAssetName == null) ? "" : this.mMobInfoIconAssetName);
			context.XmlWriter.WriteElementString("mMobName", (this.mMobName == null) ? "" : this.mMobName);
			context.XmlWriter.WriteElementString("mMobSpawnParticleEffect", (this.mMobSpawnParticleEffect == null) ? "" : this.mMobSpawnParticleEffect);
			context.XmlWriter.WriteElementString("mMobSpawnParticleEffectHeightOffset", this.mMobSpawnParticleEffectHeightOffset.ToString());
			context.XmlWriter.WriteElementString("mModelAssetName", (this.mModelAssetName == null) ? "" : this.mModelAssetName);
			context.XmlWriter.WriteElementString("mNameStringTableId", (this.mNameStringTableId == null) ? "" : this.mNameStringTableId);
			if (this.mOnDeathAuras != null && this.mOnDeathAuras.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mOnDeathAuras");
				foreach (HPAuraReference current4 in this.mOnDeathAuras)
				{
					HPSerializable.SerializeObjectToXml(context, current4, current4.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mReconIconAssetName", (this.mReconIconAssetName == null) ? "" : this.mReconIconAssetName);
			context.XmlWriter.WriteElementString("mReward", this.mReward.ToString());
			context.XmlWriter.WriteElementString("mShadowRadius", this.mShadowRadius.ToString());
			context.XmlWriter.WriteElementString("mShieldImpactRadius", this.mShieldImpactRadius.ToString());
			context.XmlWriter.WriteElementString("mSpeed", this.mSpeed.ToString());
			context.XmlWriter.WriteElementString("mStrength", this.mStrength.ToString());
			context.XmlWriter.WriteElementString("mTriggerEventOnSubSpawn", (this.mTriggerEventOnSubSpawn == null) ? "" : this.mTriggerEventOnSubSpawn);
			// Closes the element opened at the start; any nested list elements were already closed
			// as each list finished.
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
