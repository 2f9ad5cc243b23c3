/*
 * Fixes the type identity and default field values of a projectile description handled by the
 * HPSerializable machinery. Each instance override returns its static twin, so callers holding a
 * base reference and callers holding only the type see the same hash code, version, extension and
 * display name. The fields below are the storage that the property and serialization code read and
 * write.
 */
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace DRARORO
{
    public partial class ProjectileDescription : HPSerializable
    {
        #region Constructors

            public ProjectileDescription() { }

        #endregion // Constructors

        #region Member Variables
        #region Properties

            /// <summary>
            /// Browsable(false) hides these identity values from a property grid, leaving only the
            /// projectile settings editable there.
            /// </summary>
            [Browsable(false)]
            public override int ClassHashCode { get { return StaticClassHashCode; } }
            [Browsable(false)]
            public override uint ClassVersion { get { return StaticClassVersion; } }
            [Browsable(false)]
            public override string FileExtension { get { return StaticFileExtension; } }
            [Browsable(false)]
            public override string DisplayName { get { return StaticDisplayName; } }

        #endregion // Properties
        #region Members

            float _mAcceleration;
            string _mAuraBoneAttachment;
            float _mDamageBonusPer100m;
            float _mDamageRange = 100.0f;
            /// <summary>
            /// The lists start empty rather than null, so an XML load that lacks their elements
            /// still leaves usable lists.
            /// </summary>
            SerializableList<HPAuraReference> _mDefaultAuras = new SerializableList<HPAuraReference>();
            bool _mDoesDamageToTarget;
            SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
            float _mGravity = 9.8f;
            float _mLaunchStageTime = 0.125f;
            bool _mLockOnTarget;
            float _mMaxFireAngle = 80.0f;
            float _mMaxFireSpeed = 50.0f;
            float _mMaxFlightTime;
            float _mMaxSpinSpeed;
            float _mMinFireAngle = 20.0f;
            float _mMinFireSpeed = 5.0f;
            float _mMinFlightTime;
            float _mMinSpinSpeed;
            string _mMobTargetNodeName = "l_hiteffect";
            string _mModelAssetName;
            float _mPositionTargetZOffset = 5.0f;
            float _mPreImpactDetonationDistance;
            uint _mPreImpactStreamerParticleCount;
            string _mPreImpactStreamerParticleName = "";
            float _mPreImpactStreamerParticleSeparationDistance;
            float _mPreImpactVelocityScale = 1.0f;
            string _mProjectileTypeName;
            bool _mShowModel = true;
            string _mStreamerImpactParticleName = "";
            float _mTargetDetonationRange = 5.0f;
            float _mTurnRatePerSecond = 360.0f;

        #endregion // Members
        #endregion // Member Variables

        #region Class Methods

            [Browsable(false)]
            static public int StaticClassHashCode { get { return -1460780832; } }
            [Browsable(false)]
            static public uint StaticClassVersion { get { return 5; } }
            [Browsable(false)]
            static public string StaticFileExtension { get { return "projectile"; } }
            [Browsable(false)]
            static public string StaticDisplayName { get { return "Projectile Description"; } }

        #endregion // Class Methods
    }
}
