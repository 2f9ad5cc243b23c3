/*
 * Exposes each backing field of the projectile description as a public read/write property,
 * annotated for display and editing in a property grid. The getters and setters pass values
 * straight through with no checks, clamping or change notification, so anything an editor or the
 * serialization code assigns is stored as given. The property names match the element and member
 * names used by the serialization methods, which go through these properties for XML and through
 * the backing fields for the binary stream.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace DRARORO
{
    public partial class ProjectileDescription : HPSerializable
    {
        #region Members
        #region Properties

            /// <summary>
            /// PropertySortOrder values across these properties run from 0 to 30 without repeats
            /// and do not follow declaration order; mProjectileTypeName carries 0 although it is
            /// declared second.
            /// </summary>
            [PropertySortOrder(1)]
            [FileFilter("Model Interface Description ( *.mid )|*.mid")]
            [SubAssetProperty(true)]
            [DisplayName("Model")]
            [Description("Model Interface Description asset to use for this projectile.")]
            public string mModelAssetName { get { return _mModelAssetName; } set { _mModelAssetName = value; } }

            /// <summary>
            /// Left null by the constructor; the XML writer emits null as an empty element, so
            /// after an XML save and load it becomes an empty string.
            /// </summary>
            [PropertySortOrder(0)]
            [DisplayName("ProjectileTypeName")]
            [Description("Name used to refer to this projectile as a type identifer.")]
            public string mProjectileTypeName { get { return _mProjectileTypeName; } set { _mProjectileTypeName = value; } }

            /// <summary>
            /// Written to XML with bool.ToString, giving True or False, which bool.Parse reads back
            /// regardless of letter case.
            /// </summary>
            [PropertySortOrder(7)]
            [DisplayName("Does damage to target")]
            [Description("Projectile causes damage to target.")]
            public bool mDoesDamageToTarget { get { return _mDoesDamageToTarget; } set { _mDoesDamageToTarget = value; } }

            /// <summary>
            /// Defaults to 5.0; the setter accepts any float, including negatives or values larger
            /// than mDamageRange.
            /// </summary>
            [PropertySortOrder(5)]
            [DisplayName("Target detonation range")]
            [Description("Projectile will detonate if it is within this range of target.")]
            public float mTargetDetonationRange { get { return _mTargetDetonationRange; } set { _mTargetDetonationRange = value; } }

            [PropertySortOrder(8)]
            [DisplayName("Damage Range")]
            [Description("The range of damage for this projectile.")]
            public float mDamageRange { get { return _mDamageRange; } set { _mDamageRange = value; } }

            [PropertySortOrder(4)]
            [DisplayName("Lock on target")]
            [Description("Projectile tracks target as it moves.")]
            public bool mLockOnTarget { get { return _mLockOnTarget; } set { _mLockOnTarget = value; } }

            [PropertySortOrder(6)]
            [DisplayName("Position target vertical offset")]
            [Description("When targeting a position, offset will be added to target position for detonation.")]
            public float mPositionTargetZOffset { get { return _mPositionTargetZOffset; } set { _mPositionTargetZOffset = value; } }

            /// <summary>
            /// The only bool that defaults to true; the other two bool fields start false.
            /// </summary>
            [PropertySortOrder(2)]
            [DisplayName("Show model")]
            [Description("Should model be rendered in-game?")]
            public bool mShowModel { get { return _mShowModel; } set { _mShowModel = value; } }

            /// <summary>
            /// Defaults to "l_hiteffect"; a loaded empty element replaces it with an empty string,
            /// not with the default.
            /// </summary>
            [PropertySortOrder(3)]
            [DisplayName("Mob Target Node Name")]
            [Description("This is the name of the node on the mob model that is used for targetting.")]
            public string mMobTargetNodeName { get { return _mMobTargetNodeName; } set { _mMobTargetNodeName = value; } }

            [PropertySortOrder(9)]
            [DisplayName("Launch stage time")]
            [Description("How long after launch before projectile can begin target tracking.")]
            public float mLaunchStageTime { get { return _mLaunchStageTime; } set { _mLaunchStageTime = value; } }

            /// <summary>
            /// Min and max flight times both default to 0 and are stored independently; no setter
            /// keeps the minimum at or below the maximum.
            /// </summary>
            [PropertySortOrder(10)]
            [DisplayName("Min Flight time")]
            [Description("Min time to fly thru the air before detonating.")]
            public float mMinFlightTime { get { return _mMinFlightTime; } set { _mMinFlightTime = value; } }

            [PropertySortOrder(11)]
            [DisplayName("Max Flight time")]
            [Description("Max time to fly thru the air before detonating.")]
            public float mMaxFlightTime { get { return _mMaxFlightTime; } set { _mMaxFlightTime = value; } }

            [PropertySortOrder(12)]
            [DisplayName("Gravity")]
            [Description("Gravity value.")]
            public float mGravity { get { return _mGravity; } set { _mGravity = value; } }

            /// <summary>
            /// Fire speed defaults span 5 to 50 and fire angle defaults span 20 to 80 degrees; as
            /// with the other min/max pairs, the range is only as ordered as the assigned values
            /// make it.
            /// </summary>
            [PropertySortOrder(13)]
            [DisplayName("Min fire speed")]
            [Description("Minimum value for initial fire speed.")]
            public float mMinFireSpeed { get { return _mMinFireSpeed; } set { _mMinFireSpeed = value; } }

            [PropertySortOrder(14)]
            [DisplayName("Max fire speed")]
            [Description("Maximum value for initial fire speed.")]
            public float mMaxFireSpeed { get { return _mMaxFireSpeed; } set { _mMaxFireSpeed = value; } }

            [PropertySortOrder(17)]
            [DisplayName("Min fire angle")]
            [Description("Minimum value for fire angle in degrees.")]
            public float mMinFireAngle { get { return _mMinFireAngle; } set { _mMinFireAngle = value; } }

            [PropertySortOrder(18)]
            [DisplayName("Max fire angle")]
            [Description("Maximum value for fire angle in degrees.")]
            public float mMaxFireAngle { get { return _mMaxFireAngle; } set { _mMaxFireAngle = value; } }

            [PropertySortOrder(15)]
            [DisplayName("Acceleration")]
            [Description("Acceleration (units/sec) of speed.")]
            public float mAcceleration { get { return _mAcceleration; } set { _mAcceleration = value; } }

            [PropertySortOrder(16)]
            [DisplayName("Damage bonus per 100m")]
            [Description("The additional fraction of damage this projectile does per 100m of distance (max range of tower)")]
            public float mDamageBonusPer100m { get { return _mDamageBonusPer100m; } set { _mDamageBonusPer100m = value; } }

            /// <summary>
            /// Defaults to 360 degrees per second, one full turn each second.
            /// </summary>
            [PropertySortOrder(19)]
            [DisplayName("Turn Rate Per Second")]
            [Description("Rate of turn per second in degrees.")]
            public float mTurnRatePerSecond { get { return _mTurnRatePerSecond; } set { _mTurnRatePerSecond = value; } }

            [PropertySortOrder(20)]
            [DisplayName("Min spin speed")]
            [Description("Minimum value for projectile spin rotation in degrees.")]
            public float mMinSpinSpeed { get { return _mMinSpinSpeed; } set { _mMinSpinSpeed = value; } }

            [PropertySortOrder(21)]
            [DisplayName("Max spin speed")]
            [Description("Maximum value for projectile spin rotation in degrees.")]
            public float mMaxSpinSpeed { get { return _mMaxSpinSpeed; } set { _mMaxSpinSpeed = value; } }

            [PropertySortOrder(22)]
            [DisplayName("Pre-Impact detonation distance")]
            [Description("Distance at which a pre-detonation event will occur.")]
            public float mPreImpactDetonationDistance { get { return _mPreImpactDetonationDistance; } set { _mPreImpactDetonationDistance = value; } }

            [PropertySortOrder(23)]
            [DisplayName("Pre-Impact velocity scale")]
            [Description("Apply scale to velocity between pre-impact and impact.")]
            public float mPreImpactVelocityScale { get { return _mPreImpactVelocityScale; } set { _mPreImpactVelocityScale = value; } }

            /// <summary>
            /// DropDownListFunction names a type and a method by string, so renaming or moving that
            /// method is not caught at compile time.
            /// </summary>
            [PropertySortOrder(24)]
            [DropDownListFunction("AMP.FormMain", "GetParticleEffectNames")]
            [DisplayName("Pre-Impact Streamer Particle Name")]
            [Description("Select Particle Effect to spawn at pre-impact.")]
            public string mPreImpactStreamerParticleName { get { return _mPreImpactStreamerParticleName; } set { _mPreImpactStreamerParticleName = value; } }

            /// <summary>
            /// Being unsigned, a negative count cannot be stored; an XML value such as -1 makes
            /// uint.Parse throw during loading.
            /// </summary>
            [PropertySortOrder(25)]
            [DisplayName("Pre-Impact Streamer Particle Count")]
            [Description("Count of pre-impact streamer particles to create.")]
            public uint mPreImpactStreamerParticleCount { get { return _mPreImpactStreamerParticleCount; } set { _mPreImpactStreamerParticleCount = value; } }

            [PropertySortOrder(26)]
            [DisplayName("Pre-Impact Streamer Particle Separation Distance")]
            [Description("Distance of streamer impact from main impact.")]
            public float mPreImpactStreamerParticleSeparationDistance { get { return _mPreImpactStreamerParticleSeparationDistance; } set { _mPreImpactStreamerParticleSeparationDistance = value; } }

            /// <summary>
            /// Names the same type and method as the pre-impact particle name property.
            /// </summary>
            [PropertySortOrder(27)]
            [DropDownListFunction("AMP.FormMain", "GetParticleEffectNames")]
            [DisplayName("Streamer Impact Particle Name")]
            [Description("Select Particle Effect to spawn at streamer impact.")]
            public string mStreamerImpactParticleName { get { return _mStreamerImpactParticleName; } set { _mStreamerImpactParticleName = value; } }

            [PropertySortOrder(28)]
            [DisplayName("Aura Bone Attachment")]
            [Description("Bone name that auras should attach to.")]
            public string mAuraBoneAttachment { get { return _mAuraBoneAttachment; } set { _mAuraBoneAttachment = value; } }

            /// <summary>
            /// The setter accepts null; the binary Serialize method replaces a null list with an
            /// empty one before use, and the XML writer omits the element for a null or empty list.
            /// </summary>
            [PropertySortOrder(29)]
            [DisplayName("Default Auras")]
            [Description("Default auras that this projectile will spawn with.")]
            public SerializableList<HPAuraReference> mDefaultAuras { get { return _mDefaultAuras; } set { _mDefaultAuras = value; } }

            /// <summary>
            /// Each entry is written to XML as its own child element named after its runtime type,
            /// and each child is read back through SerializeObjectFromXml and cast to HPStringPair,
            /// so every child must produce that type.
            /// </summary>
            [PropertySortOrder(30)]
            [DisplayName("EventMap")]
            [Description("Key/value pairs mapping a generic event to a specific event for this projectile type.")]
            public SerializableList<HPStringPair> mEventMap { get { return _mEventMap; } set { _mEventMap = value; } }

        #endregion // Properties
        #endregion // Members
    }
}
