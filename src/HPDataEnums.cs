/*
 * These enums serve the editor's rendering, material, particle, lighting and game-rule data. Each
 * has an explicit underlying type, so a value takes a fixed number of bytes when stored. Several
 * enums reuse numbers under second names, so two names can compare equal and Enum.ToString may
 * print either one. Count entries give the number of distinct slots, and Invalid 255 marks an
 * unset byte value.
 */
using System;

namespace DRARORO
{
	/// <summary>
	/// Blend settings come in blocks of eight per render target, and each block starts at 1 + 8 ×
	/// target. For example, target 2's DestinationBlend is 1 + 16 + 2 = 19, which is
	/// DestinationBlend2. The names without a number alias target 0, and Count is one past
	/// DepthBoundsTest.
	/// </summary>
	public enum HPRenderState : byte
	{
		IndependentBlendEnable = 0,
		BlendEnable0 = 1,
		SourceBlend0 = 2,
		DestinationBlend0 = 3,
		BlendOperation0 = 4,
		SourceBlendAlpha0 = 5,
		DestinationBlendAlpha0 = 6,
		BlendOperationAlpha0 = 7,
		ColorWriteChannels0 = 8,
		BlendEnable = 1,
		SourceBlend = 2,
		DestinationBlend = 3,
		BlendOperation = 4,
		SourceBlendAlpha = 5,
		DestinationBlendAlpha = 6,
		BlendOperationAlpha = 7,
		ColorWriteChannels = 8,
		BlendEnable1 = 9,
		SourceBlend1 = 10,
		DestinationBlend1 = 11,
		BlendOperation1 = 12,
		SourceBlendAlpha1 = 13,
		DestinationBlendAlpha1 = 14,
		BlendOperationAlpha1 = 15,
		ColorWriteChannels1 = 16,
		BlendEnable2 = 17,
		SourceBlend2 = 18,
		DestinationBlend2 = 19,
		BlendOperation2 = 20,
		SourceBlendAlpha2 = 21,
		DestinationBlendAlpha2 = 22,
		BlendOperationAlpha2 = 23,
		ColorWriteChannels2 = 24,
		BlendEnable3 = 25,
		SourceBlend3 = 26,
		DestinationBlend3 = 27,
		BlendOperation3 = 28,
		SourceBlendAlpha3 = 29,
		DestinationBlendAlpha3 = 30,
		BlendOperationAlpha3 = 31,
		ColorWriteChannels3 = 32,
		DepthTest = 33,
		DepthWrite = 34,
		DepthFunc = 35,
		FillMode = 36,
		CullMode = 37,
		DepthBoundsTest = 38,
		Count = 39,
		Invalid = 255
	}

	/// <summary>
	/// The same number means different things depending on which HPRenderState it is paired with,
	/// so a value can only be read alongside its state. Colour-write masks are ORed bits: Red |
	/// Green | Blue | Alpha = 15 = All. Red | Alpha = 9 has no mask name and equals
	/// InverseDestColor.
	/// </summary>
	public enum HPRenderStateValue : byte
	{
		False = 0, // HPRenderState::BlendEnable
		True = 1,

		Zero = 0, // HPRenderState::SourceBlend
		One = 1,
		SourceAlpha = 2,
		InverseSourceAlpha = 3,
		DestAlpha = 4,
		DestinationAlpha = 4,
		InverseDestAlpha = 5,
		InverseDestinationAlpha = 5,
		SourceColor = 6,
		InverseSourceColor = 7,
		DestColor = 8,
		DestinationColor = 8,
		InverseDestColor = 9,
		InverseDestinationColor = 9,

		Add = 0, // HPRenderState::BlendOperation
		Subtract = 1,
		ReverseSubtract = 2,
		Min = 3,
		Max = 4,

		Always = 0, // HPRenderState::DepthFunc
		Never = 1,
		Equal = 2,
		Greater = 3,
		GreaterEqual = 4,
		Less = 5,
		LessEqual = 6,
		None = 0, // HPRenderState::CullMode
		Front = 1,
		Back = 2,
		Wireframe = 0, // HPRenderState::FillMode
		Solid = 1,
		Red = 1, // HPRenderState::ColorWriteChannels
		Green = 2,
		Blue = 4,
		Alpha = 8,
		All = 15,

		Invalid = 255
	}

	public enum HPShaderFeature : byte
	{
		StructuredBuffer = 0,
		Count = 1
	}

	/// <summary>
	/// Count is 19 because slots 0 to 18 are distinct. Every name after Count reuses one of those
	/// slots, and the Packed names, Normal1 and Normal3 all fall in the Color0 to Color3 slots, 7
	/// to 10. Iterating from 0 to Count − 1 therefore visits each slot once.
	/// </summary>
	public enum HPVertexAttribute : byte
	{
		Position = 0,
		Normal = 1,
		BlendWeight = 2,
		BlendIndices0 = 3,
		BlendIndices1 = 4,
		BlendIndices2 = 5,
		BlendIndices3 = 6,
		Color0 = 7,
		Color1 = 8,
		Color2 = 9,
		Color3 = 10,
		TexCoord0 = 11,
		TexCoord1 = 12,
		TexCoord2 = 13,
		TexCoord3 = 14,
		TessFactor = 15,
		PointSize = 16,
		Tangent = 17,
		Binormal = 18,
		Count = 19,
		BlendIndices = 3,
		Color = 7,
		Diffuse = 7,
		TexCoord = 11,
		PackedNormal = 7,
		PackedTangent = 8,
		PackedBinormal = 9,
		PackedSigns = 10,
		PackedNormalSpecularAlpha = 7,
		PackedTerrainDepth = 8,
		PackedDepth = 9,
		Normal1 = 7,
		Normal3 = 8
	}

	/// <summary>
	/// Invalid is 0, so an unset field of this type reads as Invalid.
	/// </summary>
	public enum HPMaterialChannel : ushort
	{
		Invalid = 0,
		Diffuse = 1,
		Specular = 2,
		Normal = 3,
		Dark = 4,
		Glow = 5,
		CustomColor = 6,
		NormalRoughness = 7,
		ControlMask = 8,
		GlowLookup = 9,
		NormalSpecular = 10,
		Count = 11
	}

	public enum HPEffectConstantType : byte
	{
		Boolean = 0,
		Integer = 1,
		Float = 2,
		Float2 = 3,
		Float3 = 4,
		Float4 = 5,
		Matrix = 6,
		Count = 7,
		Invalid = 255
	}

	/// <summary>
	/// These single-bit values are meant to be ORed, for example Color | Glow = 17. The type has no
	/// [Flags] attribute, so ToString of a combination prints the number.
	/// </summary>
	public enum HPEmitterRenderFlag : uint
	{
		Color = 1,
		Distortion = 2,
		Lights = 4,
		ObjectShadows = 8,
		Glow = 16
	}

	public enum HPParticleEmitterShape : byte
	{
		Point = 0,
		Line = 1,
		Sphere = 2,
		SphereEdge = 3,
		Area = 4,
		AreaEdge = 5,
		Circle = 6,
		CircleEdge = 7,
		Cylinder = 8,
		CylinderEdge = 9,
		RectangleEdge = 10
	}

	public enum HPParticleEmitterShapeAxis : byte
	{
		X = 0,
		Y = 1,
		Z = 2
	}

	public enum HPEmitterParticleFacing : byte
	{
		Camera = 0,
		Up = 1
	}

	public enum HPEffectFileVersion : ushort
	{
		CurrentVersion = 10
	}

	public enum LightBlockType : byte
	{
		PointLight = 0,
		SpotLight = 1,
		LineLight = 2
	}

	public enum ModelShadowPass : byte
	{
		None = 0,
		Terrain = 1,
		Object = 2
	}

	#region game enums
	public enum HPLanguage : ushort
	{
		English = 0,
		Chinese_Simplified = 1,
		Chinese_Traditional = 2,
		French = 3,
		German = 4,
		Italian = 5,
		Japanese = 6,
		Korean = 7,
		Portuguese_Brazil = 8,
		Russian = 9,
		Spanish = 10
	}

	public enum HPPlayerId : uint
	{
		None = 0,
		Host = 1,
		Client = 2,
		All = unchecked((uint)~0)
	}

	public enum HPLeaderboardColumnAlignment : byte
	{
		Left = 0,
		Right = 1,
		Center = 2
	}

	public enum HPLeaderboardColumnType : byte
	{
		Rank = 0,
		Rating = 1,
		UserName = 2,
		UserId = 3,
		Other = 4
	}

	public enum SummaryCurveType : uint
	{
		Friend = 0,
		Best = 1,
		Last = 2,
		Count = 3
	}

	public enum MultiplayerMode : byte
	{
		None = 0,
		DGFighter = 1,        // old-style competitive multiplayer
		SharedSpace = 2,      // new-style cooperative multiplayer
		Doubles = 3           // new-style competitive multiplayer (2v2)
	}

	public enum MobStrength : byte
	{
		Normal = 0,
		Strong = 1,
		Boss = 2
	}

	public enum MobAbility : byte
	{
		Armored = 0,
		Fast = 1,
		Ghost = 2,
		Normal = 3,
		Regeneration = 4,
		Shielded = 5,
		DeathSpawn = 6,
		SpeedRush = 7,
		Stealth = 8,
		Swarmer = 9,
		PeriodicSpawning = 10
	}

	public enum TowerLOSImplementor : uint
	{
		None = 0,
		Tower = 1,
		Controller = 2,
		Projectile = 3
	}

	/// <summary>
	/// Mob, PowerCore and Tower are separate bits and are tested as a mask. All sets every bit, so
	/// it matches each of them.
	/// </summary>
	public enum TowerTargetType : uint
	{
		None = 0,
		Mob = (1 << 0),
		PowerCore = (1 << 1),
		Tower = (1 << 2),
		All = unchecked((uint)~0)
	}

	public enum TowerTargetingMode : uint
	{
		None = 0,
		GreatestThreat = 1,
		MostCores = 2,
		SoonestToCore = 3,
		SoonestToExit = 4,
		Slowest = 5,
		Fastest = 6,
		LowestHealth = 7,
		HighestHealth = 8
	}

	/// <summary>
	/// Members after None take implicit values counting upward, from DOT = 1 through BonusVS = 9,
	/// with Max = 10. Inserting a member renumbers everything after it.
	/// </summary>
	public enum ItemEffectStyle : byte
	{
		None = 0,
		DOT, // damage over time
		AOE, // area of effect
		AntiStealth,
		AntiShield,
		Temporal, // instant Gratification!
		TargetSpecific,
		CoreAffecting,
		SpecialDamage,
		BonusVS,
		Max
	}
	/// <summary>
	/// MAX is 4, one past VeryRare, and None is defined as MAX, so the two compare equal.
	/// </summary>
	public enum ItemSelectionWeightType : byte
	{
		Common = 0,
		Uncommon,
		Rare,
		VeryRare,
		MAX,
		None = MAX
	}

	public enum TowerTypeArrayMeaning : byte
	{
		None = 0,
		TowersAvailable = 1,
		TowersUnavailable = 2
	}

	public enum LoadoutRestriction : byte
	{
		AllowAll = 0,
		RestrictToList = 1
	}

	public enum LoadoutFlags : uint
	{
		None = 0,
		NoTowerSell = 1 << 0
	}

	public enum ScoreSettingsOverride : byte
	{
		MonteCarlo = 0,
		MountainClimber
	}

	public enum RoadSequenceMode : byte
	{
		Random = 0,
		RandomNoRepeat,
		Ordered
	}

	public enum ParticleEffectEvents : byte
	{
		Play,
		Stop
	}

	public enum PropertyUpdateType
	{
		Unspecified = 0,
		RealTime = 1, // editable at runtime
		Refresh = 2, // takes effect after restarting the game
		Restart = 3 // takes effect after restarting Local Server
	}

	#endregion
}
