/*
 * Holds every tunable setting of one particle emitter and moves those settings between memory, XML
 * elements and a binary stream. Scalar, string and enum settings live in plain fields. The
 * HPParticleValue and HPVector2 settings are created on first read by their property getters, and
 * all of them again at the start of a binary pass. SerializeToXml writes a "base" child and then
 * one child per setting; SerializeMemberFromXml reads them back one node at a time, matched by
 * element name. Serialize walks every field in a fixed order behind a header holding version, byte
 * size and class hash. SerializeMember reads or writes one named setting, or a dotted path into a
 * nested value.
 */
using System;

namespace DRARORO
{
	/// <summary>
	/// Overrides the identity properties and four serialization hooks of HPSerializable. Each hook
	/// handles this class's own settings and passes anything else, or the base-class portion, on to
	/// the base implementation.
	/// </summary>
	public class HPParticleEmitterData : HPSerializable
	{
		#region FIELDS

		/// <summary>
		/// Backing fields, declared in alphabetical order, which is also the order every serializer
		/// below visits them. Fields without an initializer start at their type default: false, 0,
		/// null, or the enum's zero value.
		/// </summary>
		private bool _mAlignKeepAligned;
		/// <summary>
		/// Object-typed settings such as this one start null. The property getter, or the
		/// null-filling block at the top of the binary Serialize, gives them an instance before
		/// use.
		/// </summary>
		private HPParticleValue _mAlphaGradient;
		private float _mAlphaRepeat;
		private float _mAngle;
		private bool _mAngleAlign;
		private float _mAngleOffset;
		private bool _mAngleRandom;
		private bool _mAttachedToEmitter;
		private HPParticleValue _mColorGradientB;
		private HPParticleValue _mColorGradientG;
		private HPParticleValue _mColorGradientR;
		private HPParticleValue _mColorIntensity;
		private HPParticleValue _mColorIntensityOverLife;
		private HPParticleValue _mColorIntensityVariation;
		private float _mColorRepeat;
		/// <summary>
		/// Starts at 10 rather than 0. An XML document with no mDepthBlend element leaves whatever
		/// the field already held, which for a fresh instance is this 10; a binary load always
		/// overwrites it from the stream.
		/// </summary>
		private float _mDepthBlend = 10;
		private bool _mDisableZTesting;
		private HPParticleValue _mDrag;
		private HPParticleValue _mDragOverLife;
		private HPParticleValue _mDragVariation;
		private HPParticleValue _mEmissionAngle;
		private bool _mEmissionFromEmitter;
		private HPParticleValue _mEmissionRadiusX;
		private HPParticleValue _mEmissionRadiusY;
		private HPParticleValue _mEmissionRadiusZ;
		private HPParticleValue _mEmissionRange;
		/// <summary>
		/// New emitters start enabled. As with the other initialized fields, this default only
		/// survives a load when the source has no element for it.
		/// </summary>
		private bool _mEnabled = true;
		private HPParticleValue _mEnergy;
		private HPParticleValue _mEnergyOverLife;
		private HPParticleValue _mEnergyVariation;
		/// <summary>
		/// Default fade range of 1.0. It pairs with the 10000 default of _mMaxVisibleDistance
		/// below, as the two distance settings shown last in sort order (87 and 88).
		/// </summary>
		private float _mFadeOutRange = 1.0f;
		private bool _mFlipX;
		private bool _mFlipY;
		private int _mFrameDelay;
		private HPParticleValue _mInitialSpeed;
		private HPParticleValue _mInitialSpeedVariation;
		private bool _mIntense;
		private bool _mIsRibbon;
		private bool _mKeyColorsOnly;
		private HPParticleValue _mLife;
		private HPParticleValue _mLifeVariation;
		private HPParticleValue _mLightIntensity;
		private HPParticleValue _mLightIntensityOverLife;
		private HPParticleValue _mLightIntensityVariation;
		private float _mLightScale;
		private bool _mLinkAlphaToColor;
		/// <summary>
		/// Unsigned, so the XML reader's uint.Parse rejects a negative number with an
		/// OverflowException instead of storing it.
		/// </summary>
		private uint _mMaxParticleCount;
		/// <summary>
		/// Default of 10000. Like every initialized field here, it is only a starting value that
		/// any load may replace.
		/// </summary>
		private float _mMaxVisibleDistance = 10000.0f;
		private HPParticleValue _mMotionRand;
		private HPParticleValue _mMotionRandOverLife;
		private HPParticleValue _mMotionRandVariation;
		/// <summary>
		/// May be null. The XML writer turns null into an empty element, so a round trip through
		/// XML yields an empty string rather than null.
		/// </summary>
		private string _mName;
		private bool _mNextKeyColor;
		private int _mNextKeyNumber;
		private HPParticleValue _mNumber;
		private HPParticleValue _mNumberVariation;
		private int _mNumFrames;
		/// <summary>
		/// Enum settings have no initializer and start at the enum's zero value. XML stores them by
		/// name through ToString, and the reader turns them back with Enum.Parse.
		/// </summary>
		private HPEmitterParticleFacing _mParticleFacing;
		private bool _mRandomColor;
		private bool _mRandomNextFrame;
		private float _mRandomOffset;
		private float _mRandomRange;
		private bool _mRandomStartFrame;
		/// <summary>
		/// The only object-typed setting that is not an HPParticleValue. It is created lazily as an
		/// HPVector2 and read from XML under that type name.
		/// </summary>
		private HPVector2 _mRefPt;
		private uint _mRenderFlags;
		private float _mRibbonTextureLength;
		private HPParticleEmitterShape _mShape;
		private HPParticleEmitterShapeAxis _mShapeAxis;
		private HPParticleValue _mSize;
		private HPParticleValue _mSizeOverLife;
		private HPParticleValue _mSizeVariation;
		private HPParticleValue _mSizeY;
		private HPParticleValue _mSizeYOverLife;
		private HPParticleValue _mSizeYVariation;
		/// <summary>
		/// Byte with a default of 10. The slider attribute on its property spans 0 to 20, but the
		/// field itself holds up to 255 and nothing here clamps it.
		/// </summary>
		private byte _mSortLayer = 10;
		private HPParticleValue _mSpin;
		private HPParticleValue _mSpinOverLife;
		private HPParticleValue _mSpinVariation;
		/// <summary>
		/// Also may be null. Like _mName, it is written as an empty element when null and read back
		/// with InnerText.
		/// </summary>
		private string _mTextureFileName;
		private float _mTextureHeight;
		private float _mTextureWidth;
		private HPParticleValue _mVelocity;
		private HPParticleValue _mVelocityOverLife;
		private HPParticleValue _mVelocityVariation;
		private HPParticleValue _mVisibility;
		private HPParticleValue _mWeight;
		private HPParticleValue _mWeightOverLife;
		private HPParticleValue _mWeightVariation;
		private HPParticleValue _mWind;
		private HPParticleValue _mWindOverLife;
		private HPParticleValue _mWindVariation;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Browsable(false) keeps this and the other identity properties out of property-grid
		/// editors, so only the emitter settings appear there.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public override int ClassHashCode
		{
			get
			{
				// Same constant as StaticClassHashCode. The binary header stores the static value
				// and compares it on load, so the two must be changed together to stay consistent.
				return 1886636029;
			}
		}

		[System.ComponentModel.Browsable( false )]
		public override uint ClassVersion
		{
			get
			{
				// Version 0 sits in the top 8 bits of the binary header counter (0 << 24 = 0), so
				// for this class the whole header word equals the record's byte size.
				return 0;
			}
		}

		[System.ComponentModel.Browsable( false )]
		public override string FileExtension
		{
			get
			{
				return "";
			}
		}

		[System.ComponentModel.Browsable( false )]
		public override string DisplayName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Static copies of the identity values, usable without an instance. Serialize uses these,
		/// not the virtual overrides, when it builds and checks the record header.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public static int StaticClassHashCode
		{
			get
			{
				return 1886636029;
			}
		}

		[System.ComponentModel.Browsable( false )]
		public static uint StaticClassVersion
		{
			get
			{
				// Serialize compares the version read from the stream with this value. A record
				// written under any other version makes the load fail.
				return 0;
			}
		}

		[System.ComponentModel.Browsable( false )]
		public static string StaticFileExtension
		{
			get
			{
				return "";
			}
		}

		[System.ComponentModel.Browsable( false )]
		public static string StaticDisplayName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Plain pass-through to its field, like every scalar setting here: no validation or
		/// clamping, so whatever is assigned is stored and serialized as is.
		/// </summary>
		[System.ComponentModel.Description("Keep aligned to the motion")]
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(11)]
		public bool mAlignKeepAligned { get { return _mAlignKeepAligned; } set { _mAlignKeepAligned = value; } }

		[PropertySortOrder(30)]
[System.ComponentModel.DisplayName("")]
[System.ComponentModel.Description("")]
public HPParticleValue mAlphaGradient
{
    get
    {
        // The first read of an unset gradient creates a default HPParticleValue and keeps it.
        // Later reads return that same instance, so edits made through it persist.
        if (_mAlphaGradient == null)
        {
            _mAlphaGradient = new HPParticleValue();
        }
        return _mAlphaGradient;
    }
    // Accepts null. The next get then replaces null with a new empty value, so readers still never
    // see null.
    set { _mAlphaGradient = value; }
}


		/// <summary>
		/// Paired with mColorRepeat (sort 25). Both are plain floats with no range check.
		/// </summary>
		[PropertySortOrder(26)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public float mAlphaRepeat { get { return _mAlphaRepeat; } set { _mAlphaRepeat = value; } }

		[PropertySortOrder(12)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public float mAngle { get { return _mAngle; } set { _mAngle = value; } }

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(10)]
		[System.ComponentModel.Description("Align particles to motion")]
		public bool mAngleAlign { get { return _mAngleAlign; } set { _mAngleAlign = value; } }

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(13)]
		public float mAngleOffset { get { return _mAngleOffset; } set { _mAngleOffset = value; } }


		[System.ComponentModel.Description("")]
		[PropertySortOrder(7)]
		[System.ComponentModel.DisplayName("")]
		public bool mAngleRandom { get { return _mAngleRandom; } set { _mAngleRandom = value; } }


		[System.ComponentModel.Description("")]
		[PropertySortOrder(73)]
		[System.ComponentModel.DisplayName("")]
		public bool mAttachedToEmitter { get { return _mAttachedToEmitter; } set { _mAttachedToEmitter = value; } }

		/// <summary>
		/// The channel gradients carry sort orders 27 (R), 28 (G) and 29 (B), with alpha at 30. By
		/// sort value they come out R, G, B, A, even though they are declared B, G, R.
		/// </summary>
		[PropertySortOrder(29)]
[System.ComponentModel.DisplayName("")]
[System.ComponentModel.Description("")]
public HPParticleValue mColorGradientB
{
    get
    {
        if (_mColorGradientB == null)
        {
            _mColorGradientB = new HPParticleValue();
        }
        return _mColorGradientB;
    }
    set { _mColorGradientB = value; }
}


		[PropertySortOrder(28)]
[System.ComponentModel.Description("")]
[System.ComponentModel.DisplayName("")]
public HPParticleValue mColorGradientG
{
    get
    {
        if (_mColorGradientG == null)
        {
            _mColorGradientG = new HPParticleValue();
        }
        return _mColorGradientG;
    }
    set { _mColorGradientG = value; }
}


		[PropertySortOrder(27)]
[System.ComponentModel.Description("")]
[System.ComponentModel.DisplayName("")]
public HPParticleValue mColorGradientR
{
    get
    {
        if (_mColorGradientR == null)
        {
            _mColorGradientR = new HPParticleValue();
        }
        return _mColorGradientR;
    }
    set { _mColorGradientR = value; }
}


		/// <summary>
		/// Many settings come in threes: a base value, a Variation and an OverLife value. Each is
		/// its own HPParticleValue with its own sort order, here 44, 62 and 72, and each is
		/// serialized and addressable separately.
		/// </summary>
		[PropertySortOrder(44)]
[System.ComponentModel.Description("")]
[System.ComponentModel.DisplayName("")]
public HPParticleValue mColorIntensity
{
    get
    {
        if (_mColorIntensity == null)
        {
            _mColorIntensity = new HPParticleValue();
        }
        return _mColorIntensity;
    }
    set { _mColorIntensity = value; }
}


		[PropertySortOrder(72)]
[System.ComponentModel.DisplayName("")]
[System.ComponentModel.Description("")]
public HPParticleValue mColorIntensityOverLife
{
    get
    {
        if (_mColorIntensityOverLife == null)
        {
            _mColorIntensityOverLife = new HPParticleValue();
        }
        return _mColorIntensityOverLife;
    }
    set { _mColorIntensityOverLife = value; }
}


		[PropertySortOrder(62)]
[System.ComponentModel.DisplayName("")]
[System.ComponentModel.Description("")]
public HPParticleValue mColorIntensityVariation
{
    get
    {
        if (_mColorIntensityVariation == null)
        {
            _mColorIntensityVariation = new HPParticleValue();
        }
        return _mColorIntensityVariation;
    }
    set { _mColorIntensityVariation = value; }
}


		[PropertySortOrder(25)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public float mColorRepeat { get { return _mColorRepeat; } set { _mColorRepeat = value; } }

		/// <summary>
		/// Property over the field that defaults to 10. It is read from XML with float.Parse and
		/// written back with float.ToString.
		/// </summary>
		[PropertySortOrder(86)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("The depth blend multiplier for this emitter")]
		public float mDepthBlend { get { return _mDepthBlend; } set { _mDepthBlend = value; } }

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(74)]
		[System.ComponentModel.Description("")]
		public bool mDisableZTesting { get { return _mDisableZTesting; } set { _mDisableZTesting = value; } }


		/// <summary>
		/// Same lazy pattern as mAlphaGradient. SerializeMember goes through this property for
		/// paths starting with "mDrag.", so such a call also creates the value if it was unset.
		/// </summary>
		[PropertySortOrder(40)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public HPParticleValue mDrag
		{
			get
			{
				if( _mDrag == null )
				{
					_mDrag = new HPParticleValue();
				}
				return _mDrag;
			}
			set { _mDrag = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(69)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mDragOverLife
		{
			get
			{
				if( _mDragOverLife == null )
				{
					_mDragOverLife = new HPParticleValue();
				}
				return _mDragOverLife;
			}
			set { _mDragOverLife = value; }
		}

		[PropertySortOrder(59)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public HPParticleValue mDragVariation
		{
			get
			{
				if( _mDragVariation == null )
				{
					_mDragVariation = new HPParticleValue();
				}
				return _mDragVariation;
			}
			set { _mDragVariation = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(45)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEmissionAngle
		{
			get
			{
				if( _mEmissionAngle == null )
				{
					_mEmissionAngle = new HPParticleValue();
				}
				return _mEmissionAngle;
			}
			set { _mEmissionAngle = value; }
		}

		/// <summary>
		/// One of the plain bool switches. In XML it is written as "True" or "False" by
		/// bool.ToString and read back with bool.Parse.
		/// </summary>
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(19)]
		[System.ComponentModel.Description("")]
		public bool mEmissionFromEmitter { get { return _mEmissionFromEmitter; } set { _mEmissionFromEmitter = value; } }

		/// <summary>
		/// The three radius values have consecutive sort orders 47, 48 and 49 for X, Y and Z. They
		/// follow mEmissionAngle (45) and mEmissionRange (46).
		/// </summary>
		[PropertySortOrder(47)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEmissionRadiusX
		{
			get
			{
				if( _mEmissionRadiusX == null )
				{
					_mEmissionRadiusX = new HPParticleValue();
				}
				return _mEmissionRadiusX;
			}
			set { _mEmissionRadiusX = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(48)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEmissionRadiusY
		{
			get
			{
				if( _mEmissionRadiusY == null )
				{
					_mEmissionRadiusY = new HPParticleValue();
				}
				return _mEmissionRadiusY;
			}
			set { _mEmissionRadiusY = value; }
		}

		[PropertySortOrder(49)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEmissionRadiusZ
		{
			get
			{
				if( _mEmissionRadiusZ == null )
				{
					_mEmissionRadiusZ = new HPParticleValue();
				}
				return _mEmissionRadiusZ;
			}
			set { _mEmissionRadiusZ = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(46)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEmissionRange
		{
			get
			{
				if( _mEmissionRange == null )
				{
					_mEmissionRange = new HPParticleValue();
				}
				return _mEmissionRange;
			}
			set { _mEmissionRange = value; }
		}

		/// <summary>
		/// Sort order 2, after the maximum particle count (0) and the name (1).
		/// </summary>
		[PropertySortOrder( 2 )]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public bool mEnabled { get { return _mEnabled; } set { _mEnabled = value; } }

		[PropertySortOrder(36)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public HPParticleValue mEnergy
		{
			get
			{
				if( _mEnergy == null )
				{
					_mEnergy = new HPParticleValue();
				}
				return _mEnergy;
			}
			set { _mEnergy = value; }
		}

		[PropertySortOrder(65)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public HPParticleValue mEnergyOverLife
		{
			get
			{
				if( _mEnergyOverLife == null )
				{
					_mEnergyOverLife = new HPParticleValue();
				}
				return _mEnergyOverLife;
			}
			set { _mEnergyOverLife = value; }
		}

		[PropertySortOrder(55)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public HPParticleValue mEnergyVariation
		{
			get
			{
				if( _mEnergyVariation == null )
				{
					_mEnergyVariation = new HPParticleValue();
				}
				return _mEnergyVariation;
			}
			set { _mEnergyVariation = value; }
		}

		/// <summary>
		/// One of the few settings with a non-empty display name. Its default of 1.0 comes from the
		/// field initializer.
		/// </summary>
		[PropertySortOrder(88)]
		[System.ComponentModel.Description( "The length over which we fade out emitters when they are at max distance." )]
		[System.ComponentModel.DisplayName( "Fade Out Distance" )]
		public float mFadeOutRange { get { return _mFadeOutRange; } set { _mFadeOutRange = value; } }

		[System.ComponentModel.Description("")]
		[PropertySortOrder(15)]
		[System.ComponentModel.DisplayName("")]
		public bool mFlipX { get { return _mFlipX; } set { _mFlipX = value; } }

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(16)]
		public bool mFlipY { get { return _mFlipY; } set { _mFlipY = value; } }

		/// <summary>
		/// Stored as int. The XML reader uses int.Parse, so a fractional value such as "1.5" throws
		/// a FormatException.
		/// </summary>
		[PropertySortOrder(14)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public int mFrameDelay { get { return _mFrameDelay; } set { _mFrameDelay = value; } }
		
		[System.ComponentModel.Description("")]
[System.ComponentModel.DisplayName("")]
[PropertySortOrder(35)]
public HPParticleValue mInitialSpeed
{
    get
    {
        if (_mInitialSpeed == null)
        {
            _mInitialSpeed = new HPParticleValue();
        }
        return _mInitialSpeed;
    }
    set { _mInitialSpeed = value; }
}


		/// <summary>
		/// mInitialSpeed has only this Variation partner and no OverLife value.
		/// </summary>
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder( 54 )]
		public				HPParticleValue		mInitialSpeedVariation
		{
			get
			{
				if( _mInitialSpeedVariation == null )
				{
					_mInitialSpeedVariation = new HPParticleValue();
				}
				return _mInitialSpeedVariation;
			}
			set { _mInitialSpeedVariation = value; }
		}
		/// <summary>
		/// Sort order 3. It is written in XML as "True"/"False" like the other bools.
		/// </summary>
		[PropertySortOrder( 3 )]
		[System.ComponentModel.DisplayName("Intense")]
		[System.ComponentModel.Description("")]
		public bool mIntense { get { return _mIntense; } set { _mIntense = value; } }

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(76)]
		public bool mIsRibbon { get { return _mIsRibbon; } set { _mIsRibbon = value; } }

		[PropertySortOrder(21)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public bool mKeyColorsOnly { get { return _mKeyColorsOnly; } set { _mKeyColorsOnly = value; } }
[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(31)]
[System.ComponentModel.Description("")]
public HPParticleValue mLife
{
    get
    {
        if (_mLife == null)
        {
            _mLife = new HPParticleValue();
        }
        return _mLife;
    }
    set { _mLife = value; }
}


		[PropertySortOrder(50)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public HPParticleValue mLifeVariation
		{
			get
			{
				if( _mLifeVariation == null )
				{
					_mLifeVariation = new HPParticleValue();
				}
				return _mLifeVariation;
			}
			set { _mLifeVariation = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(43)]
		public HPParticleValue mLightIntensity
		{
			get
			{
				if( _mLightIntensity == null )
				{
					_mLightIntensity = new HPParticleValue();
				}
				return _mLightIntensity;
			}
			set { _mLightIntensity = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(71)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mLightIntensityOverLife
		{
			get
			{
				if( _mLightIntensityOverLife == null )
				{
					_mLightIntensityOverLife = new HPParticleValue();
				}
				return _mLightIntensityOverLife;
			}
			set { _mLightIntensityOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(61)]
		public HPParticleValue mLightIntensityVariation
		{
			get
			{
				if( _mLightIntensityVariation == null )
				{
					_mLightIntensityVariation = new HPParticleValue();
				}
				return _mLightIntensityVariation;
			}
			set { _mLightIntensityVariation = value; }
		}

		[PropertySortOrder(85)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public float mLightScale { get { return _mLightScale; } set { _mLightScale = value; } }

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(24)]
		[System.ComponentModel.Description("")]
		public bool mLinkAlphaToColor { get { return _mLinkAlphaToColor; } set { _mLinkAlphaToColor = value; } }

		/// <summary>
		/// Lowest sort order in the class (0). Unsigned, so it can never be set negative.
		/// </summary>
		[PropertySortOrder( 0 )]
		[System.ComponentModel.DisplayName( "Max Particle Count" )]
		[System.ComponentModel.Description( "The maximum number of particles" )]
		public uint mMaxParticleCount { get { return _mMaxParticleCount; } set { _mMaxParticleCount = value; } }

		[PropertySortOrder(87)]
		[System.ComponentModel.DisplayName("Max Visible Distance")]
		[System.ComponentModel.Description("How far away an emitter is before we fade it out and stop rendering it.")]
		public float mMaxVisibleDistance { get { return _mMaxVisibleDistance; } set { _mMaxVisibleDistance = value; } }

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(41)]
		public HPParticleValue mMotionRand
		{
			get
			{
				if( _mMotionRand == null )
				{
					_mMotionRand = new HPParticleValue();
				}
				return _mMotionRand;
			}
			set { _mMotionRand = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(70)]
		[System.ComponentModel.Description("")]
		public HPParticleValue mMotionRandOverLife
		{
			get
			{
				if( _mMotionRandOverLife == null )
				{
					_mMotionRandOverLife = new HPParticleValue();
				}
				return _mMotionRandOverLife;
			}
			set { _mMotionRandOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder( 60 )]
		[System.ComponentModel.Description("")]
		public				HPParticleValue		mMotionRandVariation
		{
			get
			{
				if( _mMotionRandVariation == null )
				{
					_mMotionRandVariation = new HPParticleValue();
				}
				return _mMotionRandVariation;
			}
			set { _mMotionRandVariation = value; }
		}

		/// <summary>
		/// A string setting. Unlike numeric settings, the XML reader takes its text through
		/// InnerText, so escaped characters come back unescaped.
		/// </summary>
		[PropertySortOrder( 1 )]
		[System.ComponentModel.DisplayName( "Name" )]
		[System.ComponentModel.Description("")]
		public				string			mName
		{
			get { return _mName; }
			set { _mName= value; }
		}

		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(22)]
		public				bool				mNextKeyColor
		{
			get { return _mNextKeyColor; }
			set { _mNextKeyColor = value; }
		}
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(23)]
		public				int					mNextKeyNumber
		{
			get { return _mNextKeyNumber; }
			set { _mNextKeyNumber = value; }
		}
/// <summary>
/// Lazily created like the other particle values. Its Variation partner is mNumberVariation, and it
/// has no OverLife value.
/// </summary>
[System.ComponentModel.DisplayName("Number")]
		[System.ComponentModel.Description( "The number of particles to spawn per frame (every 1/30s)" )]
		[PropertySortOrder( 32 )]
		public				HPParticleValue		mNumber
		{
			get
			{
				if( _mNumber == null )
				{
					_mNumber = new HPParticleValue();
				}
				return _mNumber;
			}
			set { _mNumber = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(51)]
		public				HPParticleValue		mNumberVariation
		{
			get
			{
				if( _mNumberVariation == null )
				{
					_mNumberVariation = new HPParticleValue();
				}
				return _mNumberVariation;
			}
			set { _mNumberVariation = value; }
		}

		[PropertySortOrder(82)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public int mNumFrames { get { return _mNumFrames; } set { _mNumFrames = value; } }

		/// <summary>
		/// Highest sort order but one (89), just below mSortLayer (90).
		/// </summary>
		[PropertySortOrder(89)]
		[System.ComponentModel.DisplayName( "Particle Facing" )]
		[System.ComponentModel.Description("Which way do the particles face")]
		public				HPEmitterParticleFacing mParticleFacing { get { return _mParticleFacing; } set { _mParticleFacing= value; } }

		[PropertySortOrder(20)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				bool				mRandomColor
		{
			get { return _mRandomColor; }
			set { _mRandomColor = value; }
		}
		[PropertySortOrder(18)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				bool				mRandomNextFrame
		{
			get { return _mRandomNextFrame; }
			set { _mRandomNextFrame = value; }
		}
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(9)]
		[System.ComponentModel.Description("")]
		public				float				mRandomOffset
		{
			get { return _mRandomOffset; }
			set { _mRandomOffset = value; }
		}
		[PropertySortOrder(8)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public				float				mRandomRange
		{
			get { return _mRandomRange; }
			set { _mRandomRange = value; }
		}
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(17)]
		public				bool				mRandomStartFrame
		{
			get { return _mRandomStartFrame; }
			set { _mRandomStartFrame = value; }
		}
		/// <summary>
		/// Lazy like the particle values, but it creates an HPVector2. SerializeMember strips the
		/// 7-character prefix "mRefPt." before forwarding a nested path to it.
		/// </summary>
		[System.ComponentModel.DisplayName("RefPt")]
		[PropertySortOrder(4)]
		[System.ComponentModel.Description("")]
		public				HPVector2			mRefPt
		{
			get
			{
				if( _mRefPt == null )
				{
					_mRefPt = new HPVector2();
				}
				return _mRefPt;
			}
			set { _mRefPt = value; }
		}
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(75)]
		public				uint				mRenderFlags
		{
			get { return _mRenderFlags; }
			set { _mRenderFlags = value; }
		}
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(77)]
		public				float				mRibbonTextureLength
		{
			get { return _mRibbonTextureLength; }
			set { _mRibbonTextureLength = value; }
		}
		/// <summary>
		/// Enum setting with no lazy creation. Its value is always defined, starting at the enum's
		/// zero value.
		/// </summary>
		[System.ComponentModel.Description("")]
		[PropertySortOrder(5)]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleEmitterShape	mShape
		{
			get { return _mShape; }
			set { _mShape = value; }
		}
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(6)]
		public				HPParticleEmitterShapeAxis	mShapeAxis
		{
			get { return _mShapeAxis; }
			set { _mShapeAxis = value; }
		}
		[PropertySortOrder(33)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mSize
		{
			get
			{
				if( _mSize == null )
				{
					_mSize = new HPParticleValue();
				}
				return _mSize;
			}
			set { _mSize = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(63)]
		[System.ComponentModel.Description("")]
		public				HPParticleValue		mSizeOverLife
		{
			get
			{
				if( _mSizeOverLife == null )
				{
					_mSizeOverLife = new HPParticleValue();
				}
				return _mSizeOverLife;
			}
			set { _mSizeOverLife = value; }
		}

		[PropertySortOrder(52)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mSizeVariation
		{
			get
			{
				if( _mSizeVariation == null )
				{
					_mSizeVariation = new HPParticleValue();
				}
				return _mSizeVariation;
			}
			set { _mSizeVariation = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(34)]
		public				HPParticleValue		mSizeY
		{
			get
			{
				if( _mSizeY == null )
				{
					_mSizeY = new HPParticleValue();
				}
				return _mSizeY;
			}
			set { _mSizeY = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(64)]
		[System.ComponentModel.Description("")]
		public				HPParticleValue		mSizeYOverLife
		{
			get
			{
				if( _mSizeYOverLife == null )
				{
					_mSizeYOverLife = new HPParticleValue();
				}
				return _mSizeYOverLife;
			}
			set { _mSizeYOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(53)]
		public				HPParticleValue		mSizeYVariation
		{
			get
			{
				if( _mSizeYVariation == null )
				{
					_mSizeYVariation = new HPParticleValue();
				}
				return _mSizeYVariation;
			}
			set { _mSizeYVariation = value; }
		}

		/// <summary>
		/// SliderRange bounds an editor slider at 0 to 20, but the setter enforces nothing. The
		/// byte can hold up to 255, and the XML reader's byte.Parse accepts that range, throwing
		/// OverflowException above it.
		/// </summary>
		[System.ComponentModel.Description( "Tweaks the order particles are rendered in." )]
		[System.ComponentModel.DisplayName( "Sort Layer" )]
		[PropertySortOrder(90)]
		[SliderRange( 0.0f, 20.0f, -1 )]
		public byte mSortLayer { get { return _mSortLayer; } set { _mSortLayer = value; } }

		[PropertySortOrder(38)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mSpin
		{
			get
			{
				if( _mSpin == null )
				{
					_mSpin = new HPParticleValue();
				}
				return _mSpin;
			}
			set { _mSpin = value; }
		}

		[System.ComponentModel.Description("")]
		[PropertySortOrder(67)]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mSpinOverLife
		{
			get
			{
				if( _mSpinOverLife == null )
				{
					_mSpinOverLife = new HPParticleValue();
				}
				return _mSpinOverLife;
			}
			set { _mSpinOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(57)]
		public				HPParticleValue		mSpinVariation
		{
			get
			{
				if( _mSpinVariation == null )
				{
					_mSpinVariation = new HPParticleValue();
				}
				return _mSpinVariation;
			}
			set { _mSpinVariation = value; }
		}

		/// <summary>
		/// The FileFilter string uses the label|patterns pair layout of Windows file dialogs. Each
		/// label is followed by its semicolon-separated wildcard list, and the last pair matches
		/// all files.
		/// </summary>
		[System.ComponentModel.DisplayName("Texture File")]
		[FileFilter( "Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|PS3 Graphics Texture Format (*.gtf)|*.gtf|Portable Network Graphic (*.png)|*.png|Direct Draw Surface (*.dds)|*.dds|Targa (*.tga)|*.tga|JPEG (*.jpg)|*.jpg|TIFF (*.tiff)|*.tiff|ALL (*.*)|*.*" )]
		[System.ComponentModel.Description("The texture we use for this effect.")]
		[PropertySortOrder(81)]
		[SubAssetProperty( true )]
		public				string			mTextureFileName
		{
			get { return _mTextureFileName; }
			set { _mTextureFileName = value; }
		}

		/// <summary>
		/// Width (83) sorts just before height (84). Both are plain floats stored beside the
		/// texture file name (81).
		/// </summary>
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(84)]
		public				float				mTextureHeight
		{
			get { return _mTextureHeight; }
			set { _mTextureHeight = value; }
		}
		[PropertySortOrder(83)]
		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		public				float				mTextureWidth
		{
			get { return _mTextureWidth; }
			set { _mTextureWidth = value; }
		}

		/// <summary>
		/// The velocity group is ordered 78 for the base value, 79 for Variation and 80 for
		/// OverLife.
		/// </summary>
		[System.ComponentModel.Description("")]
		[PropertySortOrder(78)]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mVelocity
		{
			get
			{
				if( _mVelocity == null )
				{
					_mVelocity = new HPParticleValue();
				}
				return _mVelocity;
			}
			set { _mVelocity = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(80)]
		public				HPParticleValue		mVelocityOverLife
		{
			get
			{
				if( _mVelocityOverLife == null )
				{
					_mVelocityOverLife = new HPParticleValue();
				}
				return _mVelocityOverLife;
			}
			set { _mVelocityOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(79)]
		public				HPParticleValue		mVelocityVariation
		{
			get
			{
				if( _mVelocityVariation == null )
				{
					_mVelocityVariation = new HPParticleValue();
				}
				return _mVelocityVariation;
			}
			set { _mVelocityVariation = value; }
		}

		/// <summary>
		/// mVisibility has no Variation or OverLife companion. It is still lazily created and
		/// serialized like the rest.
		/// </summary>
		[PropertySortOrder(42)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mVisibility
		{
			get
			{
				if( _mVisibility == null )
				{
					_mVisibility = new HPParticleValue();
				}
				return _mVisibility;
			}
			set { _mVisibility = value; }
		}

		[System.ComponentModel.Description("")]
		[PropertySortOrder(37)]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mWeight
		{
			get
			{
				if( _mWeight == null )
				{
					_mWeight = new HPParticleValue();
				}
				return _mWeight;
			}
			set { _mWeight = value; }
		}

		[PropertySortOrder(66)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mWeightOverLife
		{
			get
			{
				if( _mWeightOverLife == null )
				{
					_mWeightOverLife = new HPParticleValue();
				}
				return _mWeightOverLife;
			}
			set { _mWeightOverLife = value; }
		}

		[System.ComponentModel.DisplayName("")]
		[System.ComponentModel.Description("")]
		[PropertySortOrder(56)]
		public				HPParticleValue		mWeightVariation
		{
			get
			{
				if( _mWeightVariation == null )
				{
					_mWeightVariation = new HPParticleValue();
				}
				return _mWeightVariation;
			}
			set { _mWeightVariation = value; }
		}

		[PropertySortOrder(39)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mWind
		{
			get
			{
				if( _mWind == null )
				{
					_mWind = new HPParticleValue();
				}
				return _mWind;
			}
			set { _mWind = value; }
		}

		[PropertySortOrder(68)]
		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		public				HPParticleValue		mWindOverLife
		{
			get
			{
				if( _mWindOverLife == null )
				{
					_mWindOverLife = new HPParticleValue();
				}
				return _mWindOverLife;
			}
			set { _mWindOverLife = value; }
		}

		[System.ComponentModel.Description("")]
		[System.ComponentModel.DisplayName("")]
		[PropertySortOrder(58)]
		public				HPParticleValue		mWindVariation
		{
			get
			{
				if( _mWindVariation == null )
				{
					_mWindVariation = new HPParticleValue();
				}
				return _mWindVariation;
			}
			set { _mWindVariation = value; }
		}

		#endregion
		#region METHODS

		/// <summary>
		/// Called once per child node of this object's element. It switches on the element name,
		/// parses the node into the matching property, returns true, and hands any unknown name to
		/// the base class. Bad text makes bool.Parse, float.Parse, int.Parse, Enum.Parse and the
		/// like throw, not return false, so one malformed element aborts the whole read.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			bool result;
			string nodeName = node.Name;
			switch( nodeName )
			{
				// The "base" element wraps the base class's own members, as written by
				// SerializeToXml. Each child goes to the base reader, and the results are combined
				// with &=, which does not short-circuit. Every child is still read after one
				// fails, and the method returns false if any child failed.
				case "base":
					result = true;
					foreach( System.Xml.XmlNode currentNode in node.ChildNodes )
					{
						result &= base.SerializeMemberFromXml( context, currentNode );
					}
					// Only this case breaks out to the shared return at the end; every other case
					// returns directly.
					break;
				case "mAlignKeepAligned":
					// InnerXml of a simple element is its raw text. bool.Parse ignores case and
					// surrounding white space, so it accepts the "True"/"False" that bool.ToString
					// writes.
					mAlignKeepAligned = bool.Parse( node.InnerXml );
					return true;
				case "mAlphaGradient":
					// The nested element goes to the shared object reader along with the expected
					// type name. The result replaces the whole value through the setter instead of
					// updating the existing instance. If the reader returns another type, the cast
					// throws InvalidCastException.
					mAlphaGradient = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mAlphaRepeat":
					// float.Parse here and float.ToString in the writer both use the current
					// culture. A document is therefore read back as written only under a culture
					// with the same decimal separator.
					mAlphaRepeat = float.Parse( node.InnerXml );
					return true;
				case "mAngle":
					mAngle = float.Parse( node.InnerXml );
					return true;
				case "mAngleAlign":
					mAngleAlign = bool.Parse( node.InnerXml );
					return true;
				case "mAngleOffset":
					mAngleOffset = float.Parse( node.InnerXml );
					return true;
				case "mAngleRandom":
					mAngleRandom = bool.Parse( node.InnerXml );
					return true;
				case "mAttachedToEmitter":
					mAttachedToEmitter = bool.Parse( node.InnerXml );
					return true;
				case "mColorGradientB":
					mColorGradientB = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorGradientG":
					mColorGradientG = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorGradientR":
					mColorGradientR = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorIntensity":
					mColorIntensity = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorIntensityOverLife":
					mColorIntensityOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorIntensityVariation":
					mColorIntensityVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mColorRepeat":
					mColorRepeat = float.Parse( node.InnerXml );
					return true;
				case "mDepthBlend":
					// Overwrites the default of 10 only when the element is present.
					mDepthBlend = float.Parse( node.InnerXml );
					return true;
				case "mDisableZTesting":
					mDisableZTesting = bool.Parse( node.InnerXml );
					return true;
				case "mDrag":
					mDrag = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mDragOverLife":
					mDragOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mDragVariation":
					mDragVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEmissionAngle":
					mEmissionAngle = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEmissionFromEmitter":
					mEmissionFromEmitter = bool.Parse( node.InnerXml );
					return true;
				case "mEmissionRadiusX":
					mEmissionRadiusX = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEmissionRadiusY":
					mEmissionRadiusY = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEmissionRadiusZ":
					mEmissionRadiusZ = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEmissionRange":
					mEmissionRange = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEnabled":
					mEnabled = bool.Parse( node.InnerXml );
					return true;
				case "mEnergy":
					mEnergy = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEnergyOverLife":
					mEnergyOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mEnergyVariation":
					mEnergyVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mFadeOutRange":
					mFadeOutRange = float.Parse( node.InnerXml );
					return true;
				case "mFlipX":
					mFlipX = bool.Parse( node.InnerXml );
					return true;
				case "mFlipY":
					mFlipY = bool.Parse( node.InnerXml );
					return true;
				case "mFrameDelay":
					// int.Parse rejects decimals and values outside the int range.
					mFrameDelay = int.Parse( node.InnerXml );
					return true;
				case "mInitialSpeed":
					mInitialSpeed = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mInitialSpeedVariation":
					mInitialSpeedVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mIntense":
					mIntense = bool.Parse( node.InnerXml );
					return true;
				case "mIsRibbon":
					mIsRibbon = bool.Parse( node.InnerXml );
					return true;
				case "mKeyColorsOnly":
					mKeyColorsOnly = bool.Parse( node.InnerXml );
					return true;
				case "mLife":
					mLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mLifeVariation":
					mLifeVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mLightIntensity":
					mLightIntensity = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mLightIntensityOverLife":
					mLightIntensityOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mLightIntensityVariation":
					mLightIntensityVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mLightScale":
					mLightScale = float.Parse( node.InnerXml );
					return true;
				case "mLinkAlphaToColor":
					mLinkAlphaToColor = bool.Parse( node.InnerXml );
					return true;
				case "mMaxParticleCount":
					// uint.Parse: "-1" or any value above 4294967295 throws OverflowException.
					mMaxParticleCount = uint.Parse( node.InnerXml );
					return true;
				case "mMaxVisibleDistance":
					mMaxVisibleDistance = float.Parse( node.InnerXml );
					return true;
				case "mMotionRand":
					mMotionRand = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mMotionRandOverLife":
					mMotionRandOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mMotionRandVariation":
					mMotionRandVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mName":
					// Reads InnerText, not InnerXml, which decodes entities. A name the writer
					// escaped as "A &amp; B" comes back as "A & B".
					mName = node.InnerText;
					return true;
				case "mNextKeyColor":
					mNextKeyColor = bool.Parse( node.InnerXml );
					return true;
				case "mNextKeyNumber":
					mNextKeyNumber = int.Parse( node.InnerXml );
					return true;
				case "mNumber":
					mNumber = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mNumberVariation":
					mNumberVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mNumFrames":
					mNumFrames = int.Parse( node.InnerXml );
					return true;
				case "mParticleFacing":
					// Enum.Parse is case-sensitive by default and throws ArgumentException for an
					// unknown name. It also accepts a numeric string and stores that number even
					// if no named member has it.
					mParticleFacing = (HPEmitterParticleFacing)Enum.Parse( typeof( HPEmitterParticleFacing ), node.InnerXml );
					return true;
				case "mRandomColor":
					mRandomColor = bool.Parse( node.InnerXml );
					return true;
				case "mRandomNextFrame":
					mRandomNextFrame = bool.Parse( node.InnerXml );
					return true;
				case "mRandomOffset":
					mRandomOffset = float.Parse( node.InnerXml );
					return true;
				case "mRandomRange":
					mRandomRange = float.Parse( node.InnerXml );
					return true;
				case "mRandomStartFrame":
					mRandomStartFrame = bool.Parse( node.InnerXml );
					return true;
				case "mRefPt":
					// The only object read with the type name "HPVector2" instead of
					// "HPParticleValue".
					mRefPt = (HPVector2)HPSerializable.SerializeObjectFromXml( context, node, "HPVector2" );
					return true;
				case "mRenderFlags":
					mRenderFlags = uint.Parse( node.InnerXml );
					return true;
				case "mRibbonTextureLength":
					mRibbonTextureLength = float.Parse( node.InnerXml );
					return true;
				case "mShape":
					mShape = (HPParticleEmitterShape)Enum.Parse( typeof( HPParticleEmitterShape ), node.InnerXml );
					return true;
				case "mShapeAxis":
					mShapeAxis = (HPParticleEmitterShapeAxis)Enum.Parse( typeof( HPParticleEmitterShapeAxis ), node.InnerXml );
					return true;
				case "mSize":
					mSize = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSizeOverLife":
					mSizeOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSizeVariation":
					mSizeVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSizeY":
					mSizeY = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSizeYOverLife":
					mSizeYOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSizeYVariation":
					mSizeYVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSortLayer":
					// byte.Parse accepts 0 to 255, wider than the property's 0 to 20 slider.
					mSortLayer = byte.Parse( node.InnerXml );
					return true;
				case "mSpin":
					mSpin = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSpinOverLife":
					mSpinOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mSpinVariation":
					mSpinVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mTextureFileName":
					// Uses InnerText like mName, so escaped path characters are decoded.
					mTextureFileName = node.InnerText;
					return true;
				case "mTextureHeight":
					mTextureHeight = float.Parse( node.InnerXml );
					return true;
				case "mTextureWidth":
					mTextureWidth = float.Parse( node.InnerXml );
					return true;
				case "mVelocity":
					mVelocity = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mVelocityOverLife":
					mVelocityOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mVelocityVariation":
					mVelocityVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mVisibility":
					mVisibility = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWeight":
					mWeight = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWeightOverLife":
					mWeightOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWeightVariation":
					mWeightVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWind":
					mWind = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWindOverLife":
					mWindOverLife = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				case "mWindVariation":
					mWindVariation = (HPParticleValue)HPSerializable.SerializeObjectFromXml( context, node, "HPParticleValue" );
					return true;
				default:
					// Unknown element names go to the base class, which decides whether the name
					// belongs to it.
					return base.SerializeMemberFromXml( context, node );
			}
			return result;
		}

		/// <summary>
		/// Writes one element named nodeName. It holds a "base" child with the base-class members,
		/// then one child per setting in alphabetical order. SerializeMemberFromXml reverses this
		/// node by node, so element order is free on read, but names must match its cases exactly.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool result = true;

			context.XmlWriter.WriteStartElement( nodeName );
			// An object referenced from more than one place gets an Xref attribute holding its
			// Xref value. An object held once is written without one.
			if( RefCount > 1 )
			{
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			}
			// result starts true, so this is just the base call's outcome. Passing "base" as the
			// element name is what the reader's "base" case expects.
			result = result && base.SerializeToXml( context, "base" );

			// bool.ToString writes "True" or "False", the form bool.Parse reads back.
			context.XmlWriter.WriteElementString ( "mAlignKeepAligned", mAlignKeepAligned.ToString() );
	// mAlphaGradient is read through its lazy getter, which never returns null. This test always
	// passes, and the element is written even for an untouched default value.
	if( mAlphaGradient != null )
	{
		HPSerializable.SerializeObjectToXml( context, mAlphaGradient, "mAlphaGradient" );
	}
	context.XmlWriter.WriteElementString ( "mAlphaRepeat", mAlphaRepeat.ToString() );
	context.XmlWriter.WriteElementString ( "mAngle", mAngle.ToString() );
	context.XmlWriter.WriteElementString ( "mAngleAlign", mAngleAlign.ToString() );
	context.XmlWriter.WriteElementString ( "mAngleOffset", mAngleOffset.ToString() );
	context.XmlWriter.WriteElementString ( "mAngleRandom", mAngleRandom.ToString() );
	context.XmlWriter.WriteElementString ( "mAttachedToEmitter", mAttachedToEmitter.ToString() );
	if( mColorGradientB != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorGradientB, "mColorGradientB" );
	}
	if( mColorGradientG != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorGradientG, "mColorGradientG" );
	}
	if( mColorGradientR != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorGradientR, "mColorGradientR" );
	}
	if( mColorIntensity != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorIntensity, "mColorIntensity" );
	}
	if( mColorIntensityOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorIntensityOverLife, "mColorIntensityOverLife" );
	}
	if( mColorIntensityVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mColorIntensityVariation, "mColorIntensityVariation" );
	}
	context.XmlWriter.WriteElementString ( "mColorRepeat", mColorRepeat.ToString() );
	// Written with float.ToString in the current culture, matching the float.Parse in the reader.
	context.XmlWriter.WriteElementString ( "mDepthBlend", mDepthBlend.ToString() );
	context.XmlWriter.WriteElementString ( "mDisableZTesting", mDisableZTesting.ToString() );
	if( mDrag != null )
	{
		HPSerializable.SerializeObjectToXml( context, mDrag, "mDrag" );
	}
	if( mDragOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mDragOverLife, "mDragOverLife" );
	}
	if( mDragVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mDragVariation, "mDragVariation" );
	}
	if( mEmissionAngle != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEmissionAngle, "mEmissionAngle" );
	}
	context.XmlWriter.WriteElementString ( "mEmissionFromEmitter", mEmissionFromEmitter.ToString() );
	if( mEmissionRadiusX != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEmissionRadiusX, "mEmissionRadiusX" );
	}
	if( mEmissionRadiusY != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEmissionRadiusY, "mEmissionRadiusY" );
	}
	if( mEmissionRadiusZ != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEmissionRadiusZ, "mEmissionRadiusZ" );
	}
	if( mEmissionRange != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEmissionRange, "mEmissionRange" );
	}
	context.XmlWriter.WriteElementString ( "mEnabled", mEnabled.ToString() );
	if( mEnergy != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEnergy, "mEnergy" );
	}
	if( mEnergyOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEnergyOverLife, "mEnergyOverLife" );
	}
	if( mEnergyVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mEnergyVariation, "mEnergyVariation" );
	}
	// Scalar settings are always written, whether or not they differ from their defaults.
	context.XmlWriter.WriteElementString ( "mFadeOutRange", mFadeOutRange.ToString() );
	context.XmlWriter.WriteElementString ( "mFlipX", mFlipX.ToString() );
	context.XmlWriter.WriteElementString ( "mFlipY", mFlipY.ToString() );
	context.XmlWriter.WriteElementString ( "mFrameDelay", mFrameDelay.ToString() );
	if( mInitialSpeed != null )
	{
		HPSerializable.SerializeObjectToXml( context, mInitialSpeed, "mInitialSpeed" );
	}
	if( mInitialSpeedVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mInitialSpeedVariation, "mInitialSpeedVariation" );
	}
	context.XmlWriter.WriteElementString ( "mIntense", mIntense.ToString() );
	context.XmlWriter.WriteElementString ( "mIsRibbon", mIsRibbon.ToString() );
	context.XmlWriter.WriteElementString ( "mKeyColorsOnly", mKeyColorsOnly.ToString() );
	if( mLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mLife, "mLife" );
	}
	if( mLifeVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mLifeVariation, "mLifeVariation" );
	}
	if( mLightIntensity != null )
	{
		HPSerializable.SerializeObjectToXml( context, mLightIntensity, "mLightIntensity" );
	}
	if( mLightIntensityOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mLightIntensityOverLife, "mLightIntensityOverLife" );
	}
	if( mLightIntensityVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mLightIntensityVariation, "mLightIntensityVariation" );
	}
	context.XmlWriter.WriteElementString ( "mLightScale", mLightScale.ToString() );
	context.XmlWriter.WriteElementString ( "mLinkAlphaToColor", mLinkAlphaToColor.ToString() );
	// uint text, read back by uint.Parse.
	context.XmlWriter.WriteElementString ( "mMaxParticleCount", mMaxParticleCount.ToString() );
	context.XmlWriter.WriteElementString ( "mMaxVisibleDistance", mMaxVisibleDistance.ToString() );
	if( mMotionRand != null )
	{
		HPSerializable.SerializeObjectToXml( context, mMotionRand, "mMotionRand" );
	}
	if( mMotionRandOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mMotionRandOverLife, "mMotionRandOverLife" );
	}
	if( mMotionRandVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mMotionRandVariation, "mMotionRandVariation" );
	}
	// A null name is written as an empty element, so reading the document back gives an empty
	// string rather than null.
	context.XmlWriter.WriteElementString ( "mName", mName == null ? "" : mName);
	context.XmlWriter.WriteElementString ( "mNextKeyColor", mNextKeyColor.ToString() );
	context.XmlWriter.WriteElementString ( "mNextKeyNumber", mNextKeyNumber.ToString() );
	if( mNumber != null )
	{
		HPSerializable.SerializeObjectToXml( context, mNumber, "mNumber" );
	}
	if( mNumberVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mNumberVariation, "mNumberVariation" );
	}
	context.XmlWriter.WriteElementString ( "mNumFrames", mNumFrames.ToString() );
	// Enum.ToString writes the member name, or the number if the value has no name. Enum.Parse in
	// the reader accepts both forms.
	context.XmlWriter.WriteElementString ( "mParticleFacing", mParticleFacing.ToString() );
	context.XmlWriter.WriteElementString ( "mRandomColor", mRandomColor.ToString() );
	context.XmlWriter.WriteElementString ( "mRandomNextFrame", mRandomNextFrame.ToString() );
	context.XmlWriter.WriteElementString ( "mRandomOffset", mRandomOffset.ToString() );
	context.XmlWriter.WriteElementString ( "mRandomRange", mRandomRange.ToString() );
	context.XmlWriter.WriteElementString ( "mRandomStartFrame", mRandomStartFrame.ToString() );
	// Same always-true test as the particle values, since the mRefPt getter creates an HPVector2
	// when the field is null.
	if( mRefPt != null )
	{
		HPSerializable.SerializeObjectToXml( context, mRefPt, "mRefPt" );
	}
	context.XmlWriter.WriteElementString ( "mRenderFlags", mRenderFlags.ToString() );
	context.XmlWriter.WriteElementString ( "mRibbonTextureLength", mRibbonTextureLength.ToString() );
	// mShape and mShapeAxis are written by name like mParticleFacing.
	context.XmlWriter.WriteElementString ( "mShape", mShape.ToString() );
	context.XmlWriter.WriteElementString ( "mShapeAxis", mShapeAxis.ToString() );
	if( mSize != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSize, "mSize" );
	}
	if( mSizeOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSizeOverLife, "mSizeOverLife" );
	}
	if( mSizeVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSizeVariation, "mSizeVariation" );
	}
	if( mSizeY != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSizeY, "mSizeY" );
	}
	if( mSizeYOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSizeYOverLife, "mSizeYOverLife" );
	}
	if( mSizeYVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSizeYVariation, "mSizeYVariation" );
	}
	// The full byte is written, so values above the slider's 20 survive an XML round trip.
	context.XmlWriter.WriteElementString ( "mSortLayer", mSortLayer.ToString() );
	if( mSpin != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSpin, "mSpin" );
	}
	if( mSpinOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSpinOverLife, "mSpinOverLife" );
	}
	if( mSpinVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mSpinVariation, "mSpinVariation" );
	}
	// Same null-to-empty handling as mName.
	context.XmlWriter.WriteElementString ( "mTextureFileName", mTextureFileName == null ? "" : mTextureFileName);
	context.XmlWriter.WriteElementString ( "mTextureHeight", mTextureHeight.ToString() );
	context.XmlWriter.WriteElementString ( "mTextureWidth", mTextureWidth.ToString() );
	if( mVelocity != null )
	{
		HPSerializable.SerializeObjectToXml( context, mVelocity, "mVelocity" );
	}
	if( mVelocityOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mVelocityOverLife, "mVelocityOverLife" );
	}
	if( mVelocityVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mVelocityVariation, "mVelocityVariation" );
	}
	if( mVisibility != null )
	{
		HPSerializable.SerializeObjectToXml( context, mVisibility, "mVisibility" );
	}
	if( mWeight != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWeight, "mWeight" );
	}
	if( mWeightOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWeightOverLife, "mWeightOverLife" );
	}
	if( mWeightVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWeightVariation, "mWeightVariation" );
	}
	if( mWind != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWind, "mWind" );
	}
	if( mWindOverLife != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWindOverLife, "mWindOverLife" );
	}
	if( mWindVariation != null )
	{
		HPSerializable.SerializeObjectToXml( context, mWindVariation, "mWindVariation" );
	}
			// Closes the element opened at the start. Every setting written above lies inside it.
			context.XmlWriter.WriteEndElement();
			// Returns only the base call's outcome; none of the element writes above change
			// result.
			return result;
		}
		/// <summary>
		/// Reads or writes the whole emitter as one binary record, depending on save. The layout is
		/// a uint counter (version in bits 24 to 31, record size in bits 0 to 23), the class hash,
		/// every field in the order below, then the base-class data. Each step runs only while
		/// result is still true, so the first failure skips all later fields.
		/// </summary>
		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool		result = true;
			// Offset before the header. The stored size is measured from here, so it covers the
			// header and hash as well as the fields.
			long		startOffset = stream.GetOffset();
			int			classHashCode = HPParticleEmitterData.StaticClassHashCode;
			// On save this is a placeholder with the version in the top byte and size 0; it is
			// overwritten once the real size is known. On load, the stored counter is read into it
			// by the call below.
			uint		counter = ( HPParticleEmitterData.StaticClassVersion << 24 );
			if( result )
			{
				result = Serialize( context, stream, save, ref counter );
			}
			// Unpacks the counter into the top 8 bits (version) and the low 24 bits (size). A
			// stored counter of 0x0000012C gives version 0 and size 300. These values are only
			// checked when loading.
			uint		defaultVersion = counter >> 24;
			uint		serialofy = counter & 0xFFFFFF;
			if( result )
			{
				// On save, writes the class hash. On load, reads the stored hash into
				// classHashCode for the comparison below.
				result = Serialize( context, stream, save, ref classHashCode );
			}
			if( !save )
			{
				// A record with a different version or hash fails here. result becomes false,
				// every member step below is skipped, and the size check at the end moves the
				// stream past the record.
				if( ( defaultVersion != HPParticleEmitterData.StaticClassVersion ) || ( classHashCode != StaticClassHashCode ) )
				{
					result = false;
				}
			}
		// Before any field is visited, each object-typed field that is still null gets a fresh
		// default instance, so every ref call below receives an instance on both save and load.
		// This runs even when the header check has already failed.
		if( _mAlphaGradient == null )
		{
		_mAlphaGradient= new HPParticleValue();
		}
		if( _mColorGradientB == null )
		{
		_mColorGradientB= new HPParticleValue();
		}
		if( _mColorGradientG == null )
		{
		_mColorGradientG= new HPParticleValue();
		}
		if( _mColorGradientR == null )
		{
		_mColorGradientR= new HPParticleValue();
		}
		if( _mColorIntensity == null )
		{
		_mColorIntensity= new HPParticleValue();
		}
		if( _mColorIntensityOverLife == null )
		{
		_mColorIntensityOverLife= new HPParticleValue();
		}
		if( _mColorIntensityVariation == null )
		{
		_mColorIntensityVariation= new HPParticleValue();
		}
		if( _mDrag == null )
		{
		_mDrag= new HPParticleValue();
		}
		if( _mDragOverLife == null )
		{
		_mDragOverLife= new HPParticleValue();
		}
		if( _mDragVariation == null )
		{
		_mDragVariation= new HPParticleValue();
		}
		if( _mEmissionAngle == null )
		{
		_mEmissionAngle= new HPParticleValue();
		}
		if( _mEmissionRadiusX == null )
		{
		_mEmissionRadiusX= new HPParticleValue();
		}
		if( _mEmissionRadiusY == null )
		{
		_mEmissionRadiusY= new HPParticleValue();
		}
		if( _mEmissionRadiusZ == null )
		{
		_mEmissionRadiusZ= new HPParticleValue();
		}
		if( _mEmissionRange == null )
		{
		_mEmissionRange= new HPParticleValue();
		}
		if( _mEnergy == null )
		{
		_mEnergy= new HPParticleValue();
		}
		if( _mEnergyOverLife == null )
		{
		_mEnergyOverLife= new HPParticleValue();
		}
		if( _mEnergyVariation == null )
		{
		_mEnergyVariation= new HPParticleValue();
		}
		if( _mInitialSpeed == null )
		{
		_mInitialSpeed= new HPParticleValue();
		}
		if( _mInitialSpeedVariation == null )
		{
		_mInitialSpeedVariation= new HPParticleValue();
		}
		if( _mLife == null )
		{
		_mLife= new HPParticleValue();
		}
		if( _mLifeVariation == null )
		{
		_mLifeVariation= new HPParticleValue();
		}
		if( _mLightIntensity == null )
		{
		_mLightIntensity= new HPParticleValue();
		}
		if( _mLightIntensityOverLife == null )
		{
		_mLightIntensityOverLife= new HPParticleValue();
		}
		if( _mLightIntensityVariation == null )
		{
		_mLightIntensityVariation= new HPParticleValue();
		}
		if( _mMotionRand == null )
		{
		_mMotionRand= new HPParticleValue();
		}
		if( _mMotionRandOverLife == null )
		{
		_mMotionRandOverLife= new HPParticleValue();
		}
		if( _mMotionRandVariation == null )
		{
		_mMotionRandVariation= new HPParticleValue();
		}
		if( _mNumber == null )
		{
		_mNumber= new HPParticleValue();
		}
		if( _mNumberVariation == null )
		{
		_mNumberVariation= new HPParticleValue();
		}
		// The only non-particle object in this block; it gets a default HPVector2.
		if( _mRefPt == null )
		{
		_mRefPt= new HPVector2();
		}
		if( _mSize == null )
		{
		_mSize= new HPParticleValue();
		}
		if( _mSizeOverLife == null )
		{
		_mSizeOverLife= new HPParticleValue();
		}
		if( _mSizeVariation == null )
		{
		_mSizeVariation= new HPParticleValue();
		}
		if( _mSizeY == null )
		{
		_mSizeY= new HPParticleValue();
		}
		if( _mSizeYOverLife == null )
		{
		_mSizeYOverLife= new HPParticleValue();
		}
		if( _mSizeYVariation == null )
		{
		_mSizeYVariation= new HPParticleValue();
		}
		if( _mSpin == null )
		{
		_mSpin= new HPParticleValue();
		}
		if( _mSpinOverLife == null )
		{
		_mSpinOverLife= new HPParticleValue();
		}
		if( _mSpinVariation == null )
		{
		_mSpinVariation= new HPParticleValue();
		}
		if( _mVelocity == null )
		{
		_mVelocity= new HPParticleValue();
		}
		if( _mVelocityOverLife == null )
		{
		_mVelocityOverLife= new HPParticleValue();
		}
		if( _mVelocityVariation == null )
		{
		_mVelocityVariation= new HPParticleValue();
		}
		if( _mVisibility == null )
		{
		_mVisibility= new HPParticleValue();
		}
		if( _mWeight == null )
		{
		_mWeight= new HPParticleValue();
		}
		if( _mWeightOverLife == null )
		{
		_mWeightOverLife= new HPParticleValue();
		}
		if( _mWeightVariation == null )
		{
		_mWeightVariation= new HPParticleValue();
		}
		if( _mWind == null )
		{
		_mWind= new HPParticleValue();
		}
		if( _mWindOverLife == null )
		{
		_mWindOverLife= new HPParticleValue();
		}
		if( _mWindVariation == null )
		{
		_mWindVariation= new HPParticleValue();
		}


			// This sequence is the binary format. Load reads fields back in exactly the order save
			// wrote them, so adding, removing or reordering a step changes the layout. Records
			// written before such a change would still pass an unchanged version and hash check
			// but be misread.
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAlignKeepAligned );
			}
			if( result )
			{
				// Object fields go through the same ref-taking Serialize as scalars, using the
				// overload for their type.
				result = Serialize ( context, stream, save, ref _mAlphaGradient );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAlphaRepeat );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAngle );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAngleAlign );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAngleOffset );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAngleRandom );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mAttachedToEmitter );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorGradientB );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorGradientG );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorGradientR );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorIntensity );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorIntensityOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorIntensityVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mColorRepeat );
			}
			if( result )
			{
				// The default of 10 matters only before a load; this step overwrites it with the
				// stored value.
				result = Serialize ( context, stream, save, ref _mDepthBlend );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mDisableZTesting );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mDrag );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mDragOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mDragVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionAngle );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionFromEmitter );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionRadiusX );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionRadiusY );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionRadiusZ );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEmissionRange );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEnabled );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEnergy );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEnergyOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mEnergyVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mFadeOutRange );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mFlipX );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mFlipY );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mFrameDelay );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mInitialSpeed );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mInitialSpeedVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mIntense );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mIsRibbon );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mKeyColorsOnly );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLifeVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLightIntensity );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLightIntensityOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLightIntensityVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLightScale );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mLinkAlphaToColor );
			}
			if( result )
			{
				// Stored with the unsigned overload, matching the field's uint type.
				result = Serialize ( context, stream, save, ref _mMaxParticleCount );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mMaxVisibleDistance );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mMotionRand );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mMotionRandOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mMotionRandVariation );
			}
			if( result )
			{
				// Strings go by ref like every other field, so a load can set _mName to whatever
				// the string overload produces.
				result = Serialize ( context, stream, save, ref _mName );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mNextKeyColor );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mNextKeyNumber );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mNumber );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mNumberVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mNumFrames );
			}
			if( result )
			{
				// Enum fields use an overload for their enum type. Their stored form is defined by
				// that overload, not by the names used in XML.
				result = Serialize ( context, stream, save, ref _mParticleFacing );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRandomColor );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRandomNextFrame );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRandomOffset );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRandomRange );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRandomStartFrame );
			}
			if( result )
			{
				// Serialized through the HPVector2 overload that matches the field's type.
				result = Serialize ( context, stream, save, ref _mRefPt );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRenderFlags );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mRibbonTextureLength );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mShape );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mShapeAxis );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSize );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSizeOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSizeVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSizeY );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSizeYOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSizeYVariation );
			}
			if( result )
			{
				// A single byte field. Unlike the XML path, no text parsing is involved.
				result = Serialize ( context, stream, save, ref _mSortLayer );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSpin );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSpinOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mSpinVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mTextureFileName );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mTextureHeight );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mTextureWidth );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mVelocity );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mVelocityOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mVelocityVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mVisibility );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mWeight );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mWeightOverLife );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mWeightVariation );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mWind );
			}
			if( result )
			{
				result = Serialize ( context, stream, save, ref _mWindOverLife );
			}
			if( result )
			{
				// Last field of this class. Its position must stay last unless the whole layout
				// changes.
				result = Serialize ( context, stream, save, ref _mWindVariation );
			}
		
			if( result )
			{
				// Base-class data follows this class's fields in the binary form, while the XML
				// form writes base first. Each format keeps its own fixed order.
				result = base.Serialize( context, stream, save );
			}
			long		endOffset = stream.GetOffset();
			// Bytes this record occupies, header included. A record that starts at offset 1000 and
			// ends at 1300 gives 300.
			long		actualSize = endOffset - startOffset;
			if( save )
			{
				// Builds the real header: version in the top byte OR'd with the size. With version
				// 0 and 300 bytes the counter is 300. A record of 16,777,216 bytes or more sets
				// bits in the version byte, and a later load of it then fails the version check.
				counter = ( ClassVersion << 24 ) | (uint)actualSize;
				// Seeks back to the placeholder and writes the counter over it, then returns to
				// the end so the next writer continues after this record.
				stream.SeekAbsolute( startOffset );
				Serialize( context, stream, save, ref counter );
				stream.SeekAbsolute( endOffset );
			}
			// On load, a size mismatch means the fields consumed a different number of bytes than
			// the writer recorded, or reading stopped early after a failure. The stream moves to
			// the recorded end of the record, and the load reports failure. For example, a
			// recorded size of 300 with reading stopped after 8 bytes seeks to startOffset + 300.
			if( ! save && (long)serialofy != actualSize )
			{
				stream.SeekAbsolute( startOffset + serialofy );
				result = false;
			}

			// True only if the header matched, every field and the base succeeded, and, on load,
			// the consumed size equals the recorded one.
			return result;
		}

		/// <summary>
		/// Reads or writes a single setting named by memberName. An exact field name serializes
		/// that field alone. A name that starts with an object field's name plus a dot forwards the
		/// rest to that object's own SerializeMember. Names matching nothing here go to the base
		/// class.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if( memberName == "mAlignKeepAligned" )
			{
 				return Serialize ( context, stream, save, ref _mAlignKeepAligned );
			}
			if( memberName == "mAlphaGradient" )
			{
 				return Serialize ( context, stream, save, ref _mAlphaGradient );
			}
			// Substring(15) drops "mAlphaGradient." (14 letters plus the dot) and leaves the
			// nested path. The exact-name test above runs first, and the trailing dot stops a
			// longer name that merely begins with "mAlphaGradient" from matching.
			if( memberName.StartsWith( "mAlphaGradient." ) )
			{
				// Goes through the property, so an unset gradient is created first rather than
				// dereferenced as null.
				return mAlphaGradient.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mAlphaRepeat" )
			{
 				return Serialize ( context, stream, save, ref _mAlphaRepeat );
			}
			if( memberName == "mAngle" )
			{
 				return Serialize ( context, stream, save, ref _mAngle );
			}
			if( memberName == "mAngleAlign" )
			{
 				return Serialize ( context, stream, save, ref _mAngleAlign );
			}
			if( memberName == "mAngleOffset" )
			{
 				return Serialize ( context, stream, save, ref _mAngleOffset );
			}
			if( memberName == "mAngleRandom" )
			{
 				return Serialize ( context, stream, save, ref _mAngleRandom );
			}
			if( memberName == "mAttachedToEmitter" )
			{
 				return Serialize ( context, stream, save, ref _mAttachedToEmitter );
			}
			if( memberName == "mColorGradientB" )
			{
 				return Serialize ( context, stream, save, ref _mColorGradientB );
			}
			// Substring(16) removes "mColorGradientB.", which is 15 letters plus the dot.
			if( memberName.StartsWith( "mColorGradientB." ) )
			{
				return mColorGradientB.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mColorGradientG" )
			{
 				return Serialize ( context, stream, save, ref _mColorGradientG );
			}
			if( memberName.StartsWith( "mColorGradientG." ) )
			{
				return mColorGradientG.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mColorGradientR" )
			{
 				return Serialize ( context, stream, save, ref _mColorGradientR );
			}
			if( memberName.StartsWith( "mColorGradientR." ) )
			{
				return mColorGradientR.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mColorIntensity" )
			{
 				return Serialize ( context, stream, save, ref _mColorIntensity );
			}
			// The dot also keeps related names apart. "mColorIntensityOverLife" does not start
			// with "mColorIntensity.", because the character after the shared part is 'O', not
			// '.'. It therefore falls through to its own tests below.
			if( memberName.StartsWith( "mColorIntensity." ) )
			{
				return mColorIntensity.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mColorIntensityOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mColorIntensityOverLife );
			}
			if( memberName.StartsWith( "mColorIntensityOverLife." ) )
			{
				// "mColorIntensityOverLife." is 23 letters plus the dot, hence Substring(24).
				return mColorIntensityOverLife.SerializeMember( context, memberName.Substring( 24 ), stream, save );
			}
			if( memberName == "mColorIntensityVariation" )
			{
 				return Serialize ( context, stream, save, ref _mColorIntensityVariation );
			}
			if( memberName.StartsWith( "mColorIntensityVariation." ) )
			{
				return mColorIntensityVariation.SerializeMember( context, memberName.Substring( 25 ), stream, save );
			}
			if( memberName == "mColorRepeat" )
			{
 				return Serialize ( context, stream, save, ref _mColorRepeat );
			}
			if( memberName == "mDepthBlend" )
			{
 				return Serialize ( context, stream, save, ref _mDepthBlend );
			}
			if( memberName == "mDisableZTesting" )
			{
 				return Serialize ( context, stream, save, ref _mDisableZTesting );
			}
			if( memberName == "mDrag" )
			{
 				return Serialize ( context, stream, save, ref _mDrag );
			}
			if( memberName.StartsWith( "mDrag." ) )
			{
				// "mDrag." is 6 characters, so the nested path starts at index 6.
				return mDrag.SerializeMember( context, memberName.Substring( 6 ), stream, save );
			}
			if( memberName == "mDragOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mDragOverLife );
			}
			if( memberName.StartsWith( "mDragOverLife." ) )
			{
				return mDragOverLife.SerializeMember( context, memberName.Substring( 14 ), stream, save );
			}
			if( memberName == "mDragVariation" )
			{
 				return Serialize ( context, stream, save, ref _mDragVariation );
			}
			if( memberName.StartsWith( "mDragVariation." ) )
			{
				return mDragVariation.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mEmissionAngle" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionAngle );
			}
			if( memberName.StartsWith( "mEmissionAngle." ) )
			{
				return mEmissionAngle.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			// Scalar settings have no nested members, so only an exact match is tested. A dotted
			// name that begins with "mEmissionFromEmitter." reaches the base class.
			if( memberName == "mEmissionFromEmitter" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionFromEmitter );
			}
			if( memberName == "mEmissionRadiusX" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionRadiusX );
			}
			if( memberName.StartsWith( "mEmissionRadiusX." ) )
			{
				return mEmissionRadiusX.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mEmissionRadiusY" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionRadiusY );
			}
			if( memberName.StartsWith( "mEmissionRadiusY." ) )
			{
				return mEmissionRadiusY.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mEmissionRadiusZ" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionRadiusZ );
			}
			if( memberName.StartsWith( "mEmissionRadiusZ." ) )
			{
				return mEmissionRadiusZ.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mEmissionRange" )
			{
 				return Serialize ( context, stream, save, ref _mEmissionRange );
			}
			if( memberName.StartsWith( "mEmissionRange." ) )
			{
				return mEmissionRange.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mEnabled" )
			{
 				return Serialize ( context, stream, save, ref _mEnabled );
			}
			if( memberName == "mEnergy" )
			{
 				return Serialize ( context, stream, save, ref _mEnergy );
			}
			if( memberName.StartsWith( "mEnergy." ) )
			{
				// "mEnergy." is 8 characters; Substring(8) leaves the remainder for the energy
				// value.
				return mEnergy.SerializeMember( context, memberName.Substring( 8 ), stream, save );
			}
			if( memberName == "mEnergyOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mEnergyOverLife );
			}
			if( memberName.StartsWith( "mEnergyOverLife." ) )
			{
				return mEnergyOverLife.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mEnergyVariation" )
			{
 				return Serialize ( context, stream, save, ref _mEnergyVariation );
			}
			if( memberName.StartsWith( "mEnergyVariation." ) )
			{
				return mEnergyVariation.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mFadeOutRange" )
			{
 				return Serialize ( context, stream, save, ref _mFadeOutRange );
			}
			if( memberName == "mFlipX" )
			{
 				return Serialize ( context, stream, save, ref _mFlipX );
			}
			if( memberName == "mFlipY" )
			{
 				return Serialize ( context, stream, save, ref _mFlipY );
			}
			if( memberName == "mFrameDelay" )
			{
 				return Serialize ( context, stream, save, ref _mFrameDelay );
			}
			if( memberName == "mInitialSpeed" )
			{
 				return Serialize ( context, stream, save, ref _mInitialSpeed );
			}
			if( memberName.StartsWith( "mInitialSpeed." ) )
			{
				return mInitialSpeed.SerializeMember( context, memberName.Substring( 14 ), stream, save );
			}
			if( memberName == "mInitialSpeedVariation" )
			{
 				return Serialize ( context, stream, save, ref _mInitialSpeedVariation );
			}
			if( memberName.StartsWith( "mInitialSpeedVariation." ) )
			{
				// Substring(23) matches "mInitialSpeedVariation." (22 letters plus the dot).
				return mInitialSpeedVariation.SerializeMember( context, memberName.Substring( 23 ), stream, save );
			}
			if( memberName == "mIntense" )
			{
 				return Serialize ( context, stream, save, ref _mIntense );
			}
			if( memberName == "mIsRibbon" )
			{
 				return Serialize ( context, stream, save, ref _mIsRibbon );
			}
			if( memberName == "mKeyColorsOnly" )
			{
 				return Serialize ( context, stream, save, ref _mKeyColorsOnly );
			}
			if( memberName == "mLife" )
			{
 				return Serialize ( context, stream, save, ref _mLife );
			}
			if( memberName.StartsWith( "mLife." ) )
			{
				return mLife.SerializeMember( context, memberName.Substring( 6 ), stream, save );
			}
			if( memberName == "mLifeVariation" )
			{
 				return Serialize ( context, stream, save, ref _mLifeVariation );
			}
			if( memberName.StartsWith( "mLifeVariation." ) )
			{
				return mLifeVariation.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mLightIntensity" )
			{
 				return Serialize ( context, stream, save, ref _mLightIntensity );
			}
			if( memberName.StartsWith( "mLightIntensity." ) )
			{
				return mLightIntensity.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mLightIntensityOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mLightIntensityOverLife );
			}
			if( memberName.StartsWith( "mLightIntensityOverLife." ) )
			{
				return mLightIntensityOverLife.SerializeMember( context, memberName.Substring( 24 ), stream, save );
			}
			if( memberName == "mLightIntensityVariation" )
			{
 				return Serialize ( context, stream, save, ref _mLightIntensityVariation );
			}
			if( memberName.StartsWith( "mLightIntensityVariation." ) )
			{
				return mLightIntensityVariation.SerializeMember( context, memberName.Substring( 25 ), stream, save );
			}
			if( memberName == "mLightScale" )
			{
 				return Serialize ( context, stream, save, ref _mLightScale );
			}
			if( memberName == "mLinkAlphaToColor" )
			{
 				return Serialize ( context, stream, save, ref _mLinkAlphaToColor );
			}
			if( memberName == "mMaxParticleCount" )
			{
 				return Serialize ( context, stream, save, ref _mMaxParticleCount );
			}
			if( memberName == "mMaxVisibleDistance" )
			{
 				return Serialize ( context, stream, save, ref _mMaxVisibleDistance );
			}
			if( memberName == "mMotionRand" )
			{
 				return Serialize ( context, stream, save, ref _mMotionRand );
			}
			if( memberName.StartsWith( "mMotionRand." ) )
			{
				// "mMotionRand." is 12 characters. "mMotionRandOverLife" and
				// "mMotionRandVariation" have no dot after "mMotionRand", so they skip this test.
				return mMotionRand.SerializeMember( context, memberName.Substring( 12 ), stream, save );
			}
			if( memberName == "mMotionRandOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mMotionRandOverLife );
			}
			if( memberName.StartsWith( "mMotionRandOverLife." ) )
			{
				return mMotionRandOverLife.SerializeMember( context, memberName.Substring( 20 ), stream, save );
			}
			if( memberName == "mMotionRandVariation" )
			{
 				return Serialize ( context, stream, save, ref _mMotionRandVariation );
			}
			if( memberName.StartsWith( "mMotionRandVariation." ) )
			{
				return mMotionRandVariation.SerializeMember( context, memberName.Substring( 21 ), stream, save );
			}
			if( memberName == "mName" )
			{
 				return Serialize ( context, stream, save, ref _mName );
			}
			if( memberName == "mNextKeyColor" )
			{
 				return Serialize ( context, stream, save, ref _mNextKeyColor );
			}
			if( memberName == "mNextKeyNumber" )
			{
 				return Serialize ( context, stream, save, ref _mNextKeyNumber );
			}
			if( memberName == "mNumber" )
			{
 				return Serialize ( context, stream, save, ref _mNumber );
			}
			if( memberName.StartsWith( "mNumber." ) )
			{
				return mNumber.SerializeMember( context, memberName.Substring( 8 ), stream, save );
			}
			if( memberName == "mNumberVariation" )
			{
 				return Serialize ( context, stream, save, ref _mNumberVariation );
			}
			if( memberName.StartsWith( "mNumberVariation." ) )
			{
				return mNumberVariation.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mNumFrames" )
			{
 				return Serialize ( context, stream, save, ref _mNumFrames );
			}
			if( memberName == "mParticleFacing" )
			{
 				return Serialize ( context, stream, save, ref _mParticleFacing );
			}
			if( memberName == "mRandomColor" )
			{
 				return Serialize ( context, stream, save, ref _mRandomColor );
			}
			if( memberName == "mRandomNextFrame" )
			{
 				return Serialize ( context, stream, save, ref _mRandomNextFrame );
			}
			if( memberName == "mRandomOffset" )
			{
 				return Serialize ( context, stream, save, ref _mRandomOffset );
			}
			if( memberName == "mRandomRange" )
			{
 				return Serialize ( context, stream, save, ref _mRandomRange );
			}
			if( memberName == "mRandomStartFrame" )
			{
 				return Serialize ( context, stream, save, ref _mRandomStartFrame );
			}
			if( memberName == "mRefPt" )
			{
 				return Serialize ( context, stream, save, ref _mRefPt );
			}
			if( memberName.StartsWith( "mRefPt." ) )
			{
				// Forwards to the HPVector2's own SerializeMember after stripping the 7-character
				// "mRefPt.".
				return mRefPt.SerializeMember( context, memberName.Substring( 7 ), stream, save );
			}
			if( memberName == "mRenderFlags" )
			{
 				return Serialize ( context, stream, save, ref _mRenderFlags );
			}
			if( memberName == "mRibbonTextureLength" )
			{
 				return Serialize ( context, stream, save, ref _mRibbonTextureLength );
			}
			if( memberName == "mShape" )
			{
 				return Serialize ( context, stream, save, ref _mShape );
			}
			if( memberName == "mShapeAxis" )
			{
 				return Serialize ( context, stream, save, ref _mShapeAxis );
			}
			if( memberName == "mSize" )
			{
 				return Serialize ( context, stream, save, ref _mSize );
			}
			// "mSizeY..." and "mSizeOverLife..." names do not start with "mSize." because the
			// sixth character is not a dot, so they reach their own tests.
			if( memberName.StartsWith( "mSize." ) )
			{
				return mSize.SerializeMember( context, memberName.Substring( 6 ), stream, save );
			}
			if( memberName == "mSizeOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mSizeOverLife );
			}
			if( memberName.StartsWith( "mSizeOverLife." ) )
			{
				return mSizeOverLife.SerializeMember( context, memberName.Substring( 14 ), stream, save );
			}
			if( memberName == "mSizeVariation" )
			{
 				return Serialize ( context, stream, save, ref _mSizeVariation );
			}
			if( memberName.StartsWith( "mSizeVariation." ) )
			{
				return mSizeVariation.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mSizeY" )
			{
 				return Serialize ( context, stream, save, ref _mSizeY );
			}
			if( memberName.StartsWith( "mSizeY." ) )
			{
				return mSizeY.SerializeMember( context, memberName.Substring( 7 ), stream, save );
			}
			if( memberName == "mSizeYOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mSizeYOverLife );
			}
			if( memberName.StartsWith( "mSizeYOverLife." ) )
			{
				return mSizeYOverLife.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mSizeYVariation" )
			{
 				return Serialize ( context, stream, save, ref _mSizeYVariation );
			}
			if( memberName.StartsWith( "mSizeYVariation." ) )
			{
				return mSizeYVariation.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mSortLayer" )
			{
 				return Serialize ( context, stream, save, ref _mSortLayer );
			}
			if( memberName == "mSpin" )
			{
 				return Serialize ( context, stream, save, ref _mSpin );
			}
			if( memberName.StartsWith( "mSpin." ) )
			{
				return mSpin.SerializeMember( context, memberName.Substring( 6 ), stream, save );
			}
			if( memberName == "mSpinOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mSpinOverLife );
			}
			if( memberName.StartsWith( "mSpinOverLife." ) )
			{
				return mSpinOverLife.SerializeMember( context, memberName.Substring( 14 ), stream, save );
			}
			if( memberName == "mSpinVariation" )
			{
 				return Serialize ( context, stream, save, ref _mSpinVariation );
			}
			if( memberName.StartsWith( "mSpinVariation." ) )
			{
				return mSpinVariation.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}
			if( memberName == "mTextureFileName" )
			{
 				return Serialize ( context, stream, save, ref _mTextureFileName );
			}
			if( memberName == "mTextureHeight" )
			{
 				return Serialize ( context, stream, save, ref _mTextureHeight );
			}
			if( memberName == "mTextureWidth" )
			{
 				return Serialize ( context, stream, save, ref _mTextureWidth );
			}
			if( memberName == "mVelocity" )
			{
 				return Serialize ( context, stream, save, ref _mVelocity );
			}
			if( memberName.StartsWith( "mVelocity." ) )
			{
				// "mVelocity." is 10 characters.
				return mVelocity.SerializeMember( context, memberName.Substring( 10 ), stream, save );
			}
			if( memberName == "mVelocityOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mVelocityOverLife );
			}
			if( memberName.StartsWith( "mVelocityOverLife." ) )
			{
				return mVelocityOverLife.SerializeMember( context, memberName.Substring( 18 ), stream, save );
			}
			if( memberName == "mVelocityVariation" )
			{
 				return Serialize ( context, stream, save, ref _mVelocityVariation );
			}
			if( memberName.StartsWith( "mVelocityVariation." ) )
			{
				return mVelocityVariation.SerializeMember( context, memberName.Substring( 19 ), stream, save );
			}
			if( memberName == "mVisibility" )
			{
 				return Serialize ( context, stream, save, ref _mVisibility );
			}
			if( memberName.StartsWith( "mVisibility." ) )
			{
				return mVisibility.SerializeMember( context, memberName.Substring( 12 ), stream, save );
			}
			if( memberName == "mWeight" )
			{
 				return Serialize ( context, stream, save, ref _mWeight );
			}
			if( memberName.StartsWith( "mWeight." ) )
			{
				return mWeight.SerializeMember( context, memberName.Substring( 8 ), stream, save );
			}
			if( memberName == "mWeightOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mWeightOverLife );
			}
			if( memberName.StartsWith( "mWeightOverLife." ) )
			{
				return mWeightOverLife.SerializeMember( context, memberName.Substring( 16 ), stream, save );
			}
			if( memberName == "mWeightVariation" )
			{
 				return Serialize ( context, stream, save, ref _mWeightVariation );
			}
			if( memberName.StartsWith( "mWeightVariation." ) )
			{
				return mWeightVariation.SerializeMember( context, memberName.Substring( 17 ), stream, save );
			}
			if( memberName == "mWind" )
			{
 				return Serialize ( context, stream, save, ref _mWind );
			}
			if( memberName.StartsWith( "mWind." ) )
			{
				return mWind.SerializeMember( context, memberName.Substring( 6 ), stream, save );
			}
			if( memberName == "mWindOverLife" )
			{
 				return Serialize ( context, stream, save, ref _mWindOverLife );
			}
			if( memberName.StartsWith( "mWindOverLife." ) )
			{
				return mWindOverLife.SerializeMember( context, memberName.Substring( 14 ), stream, save );
			}
			if( memberName == "mWindVariation" )
			{
 				return Serialize ( context, stream, save, ref _mWindVariation );
			}
			if( memberName.StartsWith( "mWindVariation." ) )
			{
				// Last nested dispatch; "mWindVariation." is 14 letters plus the dot, hence
				// Substring(15).
				return mWindVariation.SerializeMember( context, memberName.Substring( 15 ), stream, save );
			}

			// Anything unmatched, including dotted names under scalar settings, is left to the
			// base class.
			return base.SerializeMember( context, memberName, stream, save );
		}

		#endregion
	}
}
