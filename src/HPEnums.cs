// Type Info
// Enum Descriptions

using System;

namespace DRARORO
{
/// <summary>
/// Declares the enums and two small structs shared by the serialized types. Most enums give
/// explicit numeric values and use narrow underlying types such as byte, so each value has a fixed
/// width. Several flag enums use power-of-two values that combine bitwise, and some enums end with
/// a Count member.
/// </summary>
public enum AnimationBucketPlayBehavior : byte
{
	Sequential = 0,
	Random = 1,
	RandomNoRepeat = 2,
	Shuffle = 3,
	/// <summary>
	/// Count equals the number of members before it, one past Shuffle.
	/// </summary>
	Count = 4,
};
public enum AnimationLoopState : byte
{
	DEFAULT = 0,
	NOLOOP = 1,
	LOOP = 2,
	LOOP_LAST_FRAME = 3,
};
public enum AnimationEvents : byte
{
	Play = 0,
	Stop = 1,
};
public enum BoolValue : int
{
	False = 0,
	True = 1,
	Default = 2,
};
public enum CurveFollowMode : byte
{
	Stationary = 0,
	Forward = 1,
	Backwards = 2,
	Count = 3,
};
public enum FiringBeam : byte
{
	None = 0,
	Continuous = 1,
	Tracer = 2,
};
/// <summary>
/// Each flag is a distinct bit, so values combine with |. All sets every bit, including bits that
/// no named flag uses.
/// </summary>
public enum BlockAttributeFlags : uint
{
	PowerCoreHousing = 1,
	Walkable = 2,
	Buildable = 4,
	Annotation = 8,
	Road = 16,
	SpawnBlock = 32,
	Decorative = 64,
	Light = 128,
	NonCollidable = 256,
	MasterKey = 512,
	CollideWithReticle = 1024,
	All = uint.MaxValue,
};
/// <summary>
/// Unlike BoolValue, False here is 2 and True is 1, so casting between the two enums does not map
/// False to False.
/// </summary>
public enum BlockWalkableOverride : ushort
{
	Default = 0,
	True = 1,
	False = 2,
};
public enum AchievementMissionPlayMode : byte
{
    AnyMode = 0,
    SinglePlayer = 1,
    DGFighter = 2,
    SharedSpace = 3,
};
public enum GameStatAchievementTaskCompareOperator : byte
{
	LT = 0,
    LE = 1,
	EQ = 2,
	GE = 3,
	GT = 4,
};
/// <summary>
/// Values rise from NotPlayed at 0 to Gold at 6, so numeric comparison follows the order listed.
/// </summary>
public enum GameAchievementMissionCompletionLevel : byte
{
	NotPlayed = 0,
	Unfinished = 1,
	Lost = 2,
	Win = 3,
	Bronze = 4,
	Silver = 5,
	Gold = 6,
};
public struct ExpectedResponse
{
	public string Response;
	public DateTime Deadline;
};
public enum HPAmbientOcclusionBlurRadius : byte
{
	Radius2 = 0,
	Radius4 = 1,
	Radius8 = 2,
};
public enum CommanderCategory : uint
{
	Strategic = 1,
	Tactical = 2,
};
public enum HPAuraProperty : byte
{
	Damage = 0,
	Health = 1,
	RangeMin = 2,
	RangeMax = 3,
	RateOfFire = 4,
	Cooldown = 5,
	Shield = 6,
	Speed = 7,
	Suppression = 8,
	ShieldPenetrationPercentage = 9,
	ShieldBonusDamage = 10,
	ShieldEffectiveness = 11,
	ShieldEMP = 12,
	Stealth = 13,
	Detection = 14,
	Untargetable = 15,
	ConeAreaOfEffect = 16,
	ImpactDamageRange = 17,
	ConstantRadius = 18,
	FastBonusDamage = 19,
	SpawnDelayDeltaTime = 20,
	DeathBonusScore = 21,
	LaserTowerSlowDownSpeedScale = 22,
	CounterSuppression = 23,
	/// <summary>
	/// Count is 24, the number of properties listed before it.
	/// </summary>
	Count = 24,
};
public enum HPAuraTriggerEffect : byte
{
	DamageApply = 0,
	HealApply = 1,
	AuraStack = 2,
	AuraRemove = 3,
	AuraStackRandom = 4,
	AuraStackNotSelf = 5,
    PlayEvent = 6,
};
public enum HPAuraParticleEffectEvent : byte
{
	AlwaysOn = 0,
	OnFirstStackAdded = 1,
	OnEachStackAdded = 2,
	OnLastStackDecayed = 3,
	OnEachStackDecayed = 4,
};
public enum HPAuraFlags : uint
{
	None = 0,
	Mob = 1,
	Tower = 2,
	Block = 4,
	PowerCore = 8,
	AuraContainer = 16,
	AbsoluteStack = 32,
	Projectile = 64,
	AffectedByHealthMultiplier = 128,
	HideParticlesIfShieldPenTooLow = 256,
	MobWithCore = 512,
	DecayAllStacksAtOnce = 1024,
	All = uint.MaxValue,
};
public enum GamepadFeedbackEvent : ushort
{
	/// <summary>
	/// The only member, implicitly 0.
	/// </summary>
	SelectedArmyMarkerChanged,
};
public struct Command
{
    public delegate void Callback(object param);
    public int WorkerId;
    public Callback Method;
	public object Param;
};
}
