/*
 * Defines three serializable description classes: a tower weapon controller's settings, a
 * circle-targeting subclass that adds two flags, and a mission event that applies a particle
 * effect action to a named block group. Each class reads and writes a binary stream in one
 * Serialize method, where the save flag picks the direction. The stream holds a header word
 * (version in the top 8 bits, byte size in the low 24), then a class hash, then the class's own
 * fields, then the base class's structure. Single fields can be read or written by name through
 * SerializeMember. XML goes through SerializeToXml and SerializeMemberFromXml, and base-class
 * members are nested under a "base" child element.
 */
using System;
using System.Windows.Forms;

using System.ComponentModel;
using System.Collections.Generic;


namespace DRARORO
{
    #region TowerControllerDescription
    /// <summary>
    /// Tower weapon settings shown in a property grid. The properties only wrap private fields and
    /// do no validation, so for example a minimum range above the maximum range or a zero fire
    /// period is stored as given.
    /// </summary>
    public class TowerControllerDescription : HPSerializable
    {
		#region Properties
		/// <summary>
		/// Attribute order inside each bracket group has no effect in C#, so the differing order
		/// across properties means nothing.
		/// </summary>
		[PropertySortOrder(10)]
		[DisplayName("Area of continuous firing")]
		[Description("Degrees of Arc of continuous firing.")]
		public float	mAreaOfContinuousFiring
		{
			get { return _mAreaOfContinuousFiring; }
			set { _mAreaOfContinuousFiring = value; }
		}
		[Description("Degrees of Arc of Target Effect (Only applies if non-zero).")]
		[DisplayName("ConeAreaOfEffect")]
		[PropertySortOrder(16)]
		public float	mConeAreaOfEffect
		{
			get { return _mConeAreaOfEffect; }
			set { _mConeAreaOfEffect = value; }
		}
		[DisplayName("Continue firing between targets")]
		[PropertySortOrder(9)]
		[Description("Tower will continue firing when panning from one target to the next.")]
		public bool	mContinueFiringBetweenTargets
		{
			get { return _mContinueFiringBetweenTargets; }
			set { _mContinueFiringBetweenTargets = value; }
		}
		[PropertySortOrder(13)]
		[DisplayName("Do Target LOS checks.")]
		[Description("Does tower do LOS checks between itself and target before firing.")]
		public bool	mDoTargetLOS
		{
			get { return _mDoTargetLOS; }
			set { _mDoTargetLOS = value; }
		}
		[PropertySortOrder(12)]
		[Description("Projectile that is launched when weapon is fired.")]
		[DisplayName("Fire Projectile Type Name")]
		public string 	mFireProjectileTypeName
		{
			get { return _mFireProjectileTypeName; }
			set { _mFireProjectileTypeName = value; }
		}
		[Description("How often to check for higher value targets while firing (infinite ammo only).")]
		[DisplayName("HighValueTargetReviewPeriod")]
		[PropertySortOrder(6)]
		public float mHighValueTargetReviewPeriod
		{
			get { return _mHighValueTargetReviewPeriod; }
			set { _mHighValueTargetReviewPeriod = value; }
		}
		[PropertySortOrder(15)]
		[DisplayName("LOS Implementor")]
		[Description("Indicates where the LOS test is implemented.")]
		public TowerLOSImplementor mLOSImplementor
		{
			get { return _mLOSImplementor; }
			set { _mLOSImplementor = value; }
		}
		[DisplayName("MaximumRange")]
		[Description("The maximum range of weapon.")]
		[PropertySortOrder(1)]
		public float mMaximumRange
		{
			get { return _mMaximumRange; }
			set { _mMaximumRange = value; }
		}
		[PropertySortOrder(0)]
		[Description("The minimum range of weapon.")]
		[DisplayName("MinimumRange")]
		public float	mMinimumRange
		{
			get { return _mMinimumRange; }
			set { _mMinimumRange = value; }
		}
		[PropertySortOrder(7)]
		[Description("Minimum time that continuous firing will play on a single target.")]
		[DisplayName("Minimum Target Firing Time")]
		public float	mMinTargetFiringTime
		{
			get { return _mMinTargetFiringTime; }
			set { _mMinTargetFiringTime = value; }
		}
		[Description("Minimum time between switching targets.")]
		[PropertySortOrder(8)]
		[DisplayName("Minimum Target Lockon Time")]
		public float	mMinTargetLockonTime
		{
			get { return _mMinTargetLockonTime; }
			set { _mMinTargetLockonTime = value; }
		}
		[PropertySortOrder(14)]
		[Description("Type of targeting mode to use for this controller.")]
		[DisplayName("Targeting Mode Type")]
		public TowerTargetingMode mTargetingMode
		{
			get { return _mTargetingMode; }
			set { _mTargetingMode = value; }
		}

		/// <summary>
		/// The setter accepts null. Serialize replaces a null list with an empty one before using
		/// it, and SerializeToXml writes no element at all for a null or empty list.
		/// </summary>
		[Description("Weapon auras that this tower controller will have.")]
		[DisplayName("Weapon Auras")]
		[PropertySortOrder(11)]
		public SerializableList< HPAuraReference >	mWeaponAuras
		{
			get { return _mWeaponAuras; }
			set { _mWeaponAuras = value; }
		}
		[Description("Time it takes for weapon to cool down after firing.")]
		[PropertySortOrder(4)]
		[DisplayName("WeaponCoolDown")]
		public float	mWeaponCoolDown
		{
			get { return _mWeaponCoolDown; }
			set { _mWeaponCoolDown = value; }
		}
		[PropertySortOrder(5)]
		[DisplayName("WeaponDamage")]
		[Description("Damage that this weapon deals per shot.")]
		public float	mWeaponDamage
		{
			get { return _mWeaponDamage; }
			set { _mWeaponDamage = value; }
		}
		[PropertySortOrder(3)]
		[Description("Amount of time between shots in volley.")]
		[DisplayName("WeaponFirePeriod")]
		public float	mWeaponFirePeriod
		{
			get { return _mWeaponFirePeriod; }
			set { _mWeaponFirePeriod = value; }
		}
		[DisplayName("WeaponVolleySize")]
		[PropertySortOrder(2)]
		[Description("Number of shots before CoolDown.")]
		public uint		mWeaponVolleySize
		{
			get { return _mWeaponVolleySize; }
			set { _mWeaponVolleySize = value; }
		}
		#endregion // Properties

		#region Member Variables
		/// <summary>
		/// These initializers are the values a new object starts with. SerializeMemberFromXml
		/// assigns a field only when its element is present, so a field whose element is absent
		/// keeps its current value.
		/// </summary>
		private float 					_mAreaOfContinuousFiring	= 180.0f;    
		private float					_mConeAreaOfEffect;
		private bool					_mContinueFiringBetweenTargets;
		private bool					_mDoTargetLOS				= true;
		private string					_mFireProjectileTypeName;
		private float					_mHighValueTargetReviewPeriod = 0.25f;
		private TowerLOSImplementor		_mLOSImplementor			= TowerLOSImplementor.Tower;
		private float					_mMaximumRange				= 1000.0f;
		private float					_mMinimumRange;
		private float					_mMinTargetFiringTime;
		private float					_mMinTargetLockonTime;
		private TowerTargetingMode		_mTargetingMode				= TowerTargetingMode.GreatestThreat;
		private float					_mWeaponCoolDown;		
		private float					_mWeaponDamage				= 1.0f;		
		private float					_mWeaponFirePeriod			= 0.25f;
		private uint					_mWeaponVolleySize;		
		/// <summary>
		/// Allocated here so the list is non-null right after construction, which the comment
		/// inside Serialize relies on.
		/// </summary>
		private	SerializableList<HPAuraReference> _mWeaponAuras  = new SerializableList<HPAuraReference>();		
		#endregion // Member Variables


		/// <summary>
		/// These instance overrides forward to the static values, so the virtual and static views
		/// of the class identity always agree.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode 
		{
			get
			{
				return StaticClassHashCode;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return StaticClassVersion;
			}
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return StaticFileExtension;
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return StaticDisplayName;
			}
		}

		/// <summary>
		/// Serialize writes this constant after the header and compares it on load. Changing it
		/// makes every previously saved structure of this class fail to load.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return -648886626;
			}
		}

		/// <summary>
		/// Stored in the top 8 bits of the header word, so it must stay within 0..255.
		/// </summary>
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 6;
			}
		}

		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Handles both directions: save writes the fields, and load reads them back through the
		/// same ref calls in the same order. A load that fails leaves the stream positioned just
		/// past the stored structure when the size check can do so, and returns false.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			// The start offset is kept so the total size can be computed at the end and the header
			// can be rewritten in place on save.
			long structOffset = stream.GetOffset();

			// On save this first write is a placeholder that holds the version with a size of
			// zero. The true size is patched in after all fields are written. On load, the ref
			// call is expected to replace this value with the stored word.
			UInt32 structureVersionAndSize = (UInt32)StaticClassVersion << 24;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref structureVersionAndSize );
			}

			// For example, a stored word 0x06000058 splits into version 6 and a size of 0x58,
			// which is 88 bytes. The 24-bit field caps the size at 16,777,215 bytes.
			UInt32 structureVersion		= structureVersionAndSize >> 24;
			UInt32 structureSizeStated	= structureVersionAndSize & 0x00ffffff;

		    // Starts as this class's code so that save writes it. On load, the ref call overwrites
		    // it with the stored hash for the comparison below.
		    int hash = StaticClassHashCode;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref hash );
			}

			// A version or hash mismatch clears success. That skips every field read below, but
			// the size check at the end still runs.
			if( save == false )
			{
				if( structureVersion != StaticClassVersion || hash != StaticClassHashCode )
				{
					success = false;
				}
			}

			// It is legal to initialize or read lists from the base class so long as we allocate
			// lists in the constructor.
			if(  _mWeaponAuras == null )
			{
				_mWeaponAuras = new SerializableList< HPAuraReference >();	
			}

			
			// Fields follow alphabetical field-name order, and save and load must use the same
			// sequence. Inserting, removing or reordering a field changes the binary layout. Each
			// step runs only while success holds, so the first failure stops all later fields.
			if( success )   
			{
				success = Serialize( context, stream, save, ref _mAreaOfContinuousFiring );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mConeAreaOfEffect);
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mContinueFiringBetweenTargets );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mDoTargetLOS );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mFireProjectileTypeName );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mHighValueTargetReviewPeriod );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mLOSImplementor );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mMaximumRange );
			}
			if( success )   
			{
				success = Serialize( context, stream, save, ref _mMinimumRange);
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mMinTargetFiringTime );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mMinTargetLockonTime );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mTargetingMode );
			}
				
			if( success )   
			{
				success = SerializePointer( context, stream, save, ref _mWeaponAuras, false  );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mWeaponCoolDown);
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mWeaponDamage );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mWeaponFirePeriod );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mWeaponVolleySize );
			}
				
			if( success )
			{
				// The base class's data comes after this class's fields in the stream, and the
				// header's size covers both.
				success = base.Serialize( context, stream, save );
			}

			// Update the size.
			long endOffset = stream.GetOffset();
			// The size counts everything from the header word itself through the base class data.
			// For example, a start at offset 100 and an end at 188 gives 88.
			long structureActualSize = endOffset - structOffset;
			if( save == true )
			{
				// ClassVersion is virtual. When a subclass calls this method as base.Serialize,
				// the subclass's version is written here, while the load check above compares
				// against this class's StaticClassVersion. The two values must match, and they are
				// both 6 now.
				structureVersionAndSize = (ClassVersion << 24) | (UInt32)structureActualSize;
				// Jumps back to overwrite the placeholder header with the final word, then returns
				// to the end so the next writer continues after this structure. The result of this
				// rewrite is not checked.
				stream.SeekAbsolute( structOffset );
				Serialize( context, stream, save, ref structureVersionAndSize );
				stream.SeekAbsolute( endOffset );
			}
			if( save == false )
			{
				// A load that consumed a different number of bytes than the header states moves
				// the stream to the stated end and reports failure. After a version or hash
				// mismatch, only the header and hash were read, so this branch always skips the
				// rest of the stored structure.
				if( (long)structureSizeStated != structureActualSize )
				{
					stream.SeekAbsolute( (long)structOffset + (long)structureSizeStated );
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// Reads or writes one field chosen by its public property name. The name match is exact
		/// and case-sensitive, and unmatched names go to the base class.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if( memberName == "mAreaOfContinuousFiring" )
			{
				return Serialize( context, stream, save, ref _mAreaOfContinuousFiring );
			}

			if( memberName == "mConeAreaOfEffect" )
			{
				return Serialize( context, stream, save, ref _mConeAreaOfEffect );
			}
			
			if( memberName == "mContinueFiringBetweenTargets" )
			{
				return Serialize( context, stream, save, ref _mContinueFiringBetweenTargets );
			}

			if( memberName == "mDoTargetLOS" )
			{
				return Serialize( context, stream, save, ref _mDoTargetLOS );
			}
			
			if( memberName == "mFireProjectileTypeName" )
			{
				return Serialize( context, stream, save, ref _mFireProjectileTypeName );
			}

			if( memberName == "mHighValueTargetReviewPeriod" )
			{
				return Serialize( context, stream, save, ref _mHighValueTargetReviewPeriod );
			}

			if( memberName == "mLOSImplementor" )
			{
				return Serialize( context, stream, save, ref _mLOSImplementor );
			}
			
			if( memberName == "mMaximumRange" )
			{
				return Serialize( context, stream, save, ref _mMaximumRange);
			}

			if( memberName == "mMinimumRange" )
			{
				return Serialize( context, stream, save, ref _mMinimumRange );
			}

			if( memberName == "mMinTargetFiringTime" )
			{
				return Serialize( context, stream, save, ref _mMinTargetFiringTime );
			}

			if( memberName == "mMinTargetLockonTime" )
			{
				return Serialize( context, stream, save, ref _mMinTargetLockonTime );
			}
				
			if( memberName == "mTargetingMode" )
			{
				return Serialize( context, stream, save, ref _mTargetingMode );
			}

			if( memberName == "mWeaponAuras" )  // List
			{
				return SerializePointer( context, stream, save, ref _mWeaponAuras, false );
			}

			if( memberName == "mWeaponCoolDown" )
			{
				return Serialize( context, stream, save, ref _mWeaponCoolDown );
			}

			if( memberName == "mWeaponDamage" )
			{
				return Serialize( context, stream, save, ref _mWeaponDamage );
			}

			if( memberName == "mWeaponFirePeriod" )
			{
				return Serialize( context, stream, save, ref _mWeaponFirePeriod );
			}
			
			if( memberName == "mWeaponVolleySize" )
			{
				return Serialize( context, stream, save, ref _mWeaponVolleySize );
			}
			
			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Called with one child element at a time, and the element's name selects the field. Parse
		/// failures surface as exceptions from float.Parse, Boolean.Parse, Enum.Parse or
		/// UInt32.Parse, not as a false result.
		/// </summary>
		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			String memberName = node.Name;
			switch( memberName )
			{
				case "base":
					bool result = true;
					// The non-short-circuit &= passes every child of "base" to the base class,
					// even after one has returned false, and returns false if any child failed.
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						result &= base.SerializeMemberFromXml( context, childNode );
					}
					return result;
				
				case "mAreaOfContinuousFiring":
					// float.Parse uses the current culture, as does ToString in SerializeToXml. A
					// file written under a culture with a comma decimal separator may not parse
					// under one that uses a dot.
					mAreaOfContinuousFiring = float.Parse( node.InnerXml );
					return true;
					
				case "mConeAreaOfEffect":
					mConeAreaOfEffect = float.Parse( node.InnerXml );
					return true;
					
				case "mContinueFiringBetweenTargets":
					mContinueFiringBetweenTargets = Boolean.Parse( node.InnerXml );
					return true;
					
				case "mDoTargetLOS":
					mDoTargetLOS = Boolean.Parse( node.InnerXml );
					return true;
					
				case "mFireProjectileTypeName":
					// InnerText decodes escaped characters such as &amp;. An empty element yields
					// "", so a null name written as "" comes back as "" and not null.
					mFireProjectileTypeName = node.InnerText;
					return true;
					
				case "mHighValueTargetReviewPeriod":
					mHighValueTargetReviewPeriod = float.Parse( node.InnerXml );
					return true;
					
				case "mLOSImplementor":
					// Enum.Parse is case-sensitive and throws ArgumentException for an unknown
					// name. It also accepts a numeric string, even one that matches no defined
					// member.
					mLOSImplementor = (TowerLOSImplementor)Enum.Parse( typeof( TowerLOSImplementor ), node.InnerXml );
					return true;
					
				case "mMaximumRange":
					mMaximumRange = float.Parse( node.InnerXml );
					return true;
					
				case "mMinimumRange":
					mMinimumRange = float.Parse( node.InnerXml );
					return true;
					
				case "mMinTargetFiringTime":
					mMinTargetFiringTime = float.Parse( node.InnerXml );
					return true;
					
				case "mMinTargetLockonTime":
					mMinTargetLockonTime = float.Parse( node.InnerXml );
					return true;
					
				case "mTargetingMode":
					mTargetingMode = (TowerTargetingMode)Enum.Parse( typeof( TowerTargetingMode ), node.InnerXml );
					return true;
					
				case "mWeaponAuras":
					// Replaces the whole list, discarding earlier entries. Each child element is
					// rebuilt by SerializeObjectFromXml and cast, and the cast throws if the
					// result is a non-null object of another type.
					mWeaponAuras = new SerializableList<HPAuraReference>();
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						mWeaponAuras.Add( (HPAuraReference)HPSerializable.SerializeObjectFromXml( context, childNode, null ) );
					}					
					return true;
					
				case "mWeaponCoolDown":
					mWeaponCoolDown = float.Parse( node.InnerXml );
					return true;
					
				case "mWeaponDamage":
					mWeaponDamage = float.Parse( node.InnerXml );
					return true;
					
				case "mWeaponFirePeriod":
					mWeaponFirePeriod = float.Parse( node.InnerXml );
					return true;
					
				case "mWeaponVolleySize":
					mWeaponVolleySize = UInt32.Parse( node.InnerXml );
					return true;
					
				default:
					return base.SerializeMemberFromXml(context, node);
			}
		}

		/// <summary>
		/// Writes an element named nodeName, then the base class under a "base" child, then this
		/// class's fields in the same alphabetical order. The return value reflects only the base
		/// call, because result starts true and the &amp;&amp; still invokes it.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool result = true;

			context.XmlWriter.WriteStartElement( nodeName );

			// The Xref attribute is written only when RefCount exceeds 1. The base call below
			// checks the same RefCount, so the "base" element receives one too in that case.
			if( RefCount > 1 )
			{
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			}
			result = result && base.SerializeToXml( context, "base" );

			context.XmlWriter.WriteElementString( "mAreaOfContinuousFiring", mAreaOfContinuousFiring.ToString() );
			context.XmlWriter.WriteElementString( "mConeAreaOfEffect", mConeAreaOfEffect.ToString() );
			context.XmlWriter.WriteElementString( "mContinueFiringBetweenTargets", mContinueFiringBetweenTargets.ToString() );
			context.XmlWriter.WriteElementString( "mDoTargetLOS", mDoTargetLOS.ToString() );
			context.XmlWriter.WriteElementString( "mFireProjectileTypeName", mFireProjectileTypeName == null ? "" : mFireProjectileTypeName );
			context.XmlWriter.WriteElementString( "mHighValueTargetReviewPeriod", mHighValueTargetReviewPeriod.ToString() );
			context.XmlWriter.WriteElementString( "mLOSImplementor", mLOSImplementor.ToString() );
			context.XmlWriter.WriteElementString( "mMaximumRange", mMaximumRange.ToString() );
			context.XmlWriter.WriteElementString( "mMinimumRange", mMinimumRange.ToString() );
			context.XmlWriter.WriteElementString( "mMinTargetFiringTime", mMinTargetFiringTime.ToString() );
			context.XmlWriter.WriteElementString( "mMinTargetLockonTime", mMinTargetLockonTime.ToString() );
			context.XmlWriter.WriteElementString( "mTargetingMode", mTargetingMode.ToString() );

			// List
			if( mWeaponAuras != null && mWeaponAuras.Count > 0 )
			{
				context.XmlWriter.WriteStartElement( "mWeaponAuras" );
				foreach( HPAuraReference element in mWeaponAuras )
				{
					// Each entry is named after its runtime type, so subtypes of HPAuraReference
					// keep their own element names. The list must hold no null entries, since
					// GetType is called on each one.
					HPSerializable.SerializeObjectToXml( context, element, element.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			
			context.XmlWriter.WriteElementString( "mWeaponCoolDown", mWeaponCoolDown.ToString() );
			context.XmlWriter.WriteElementString( "mWeaponDamage", mWeaponDamage.ToString() );
			context.XmlWriter.WriteElementString( "mWeaponFirePeriod", mWeaponFirePeriod.ToString() );
			context.XmlWriter.WriteElementString( "mWeaponVolleySize", mWeaponVolleySize.ToString() );

			context.XmlWriter.WriteEndElement(); // my stuff

			return result;
		}
    }
    #endregion // TowerControllerDescription

    #region CircleTargetControllerDescription
    /// <summary>
    /// Adds two flags to the tower settings. In binary form its own header, hash and flags come
    /// first, followed by a complete nested TowerControllerDescription structure with its own
    /// header and hash.
    /// </summary>
    public class CircleTargetControllerDescription : TowerControllerDescription
    {
		#region Properties
		
		[Description("Tower will only fire if targets have been acquired.")]
		[PropertySortOrder(0)]
		[DisplayName("Requires targets to fire.")]
		public bool mRequiresTargetsToFire
		{
			get { return _mRequiresTargetsToFire; }
			set { _mRequiresTargetsToFire = value; }
		}
		[DisplayName("Rotate tower while active")]
		[Description("Tower will rotate while it is in the active state.")]
		[PropertySortOrder(1)]
		public bool mRotateTowerWhileActive
		{
			get { return _mRotateTowerWhileActive; }
			set { _mRotateTowerWhileActive = value; }
		}
		#endregion // Properties

		#region Member Variables
		/// <summary>
		/// A new object requires targets before firing and does not rotate while active.
		/// </summary>
		private bool 						_mRequiresTargetsToFire	= true;	
		private bool						_mRotateTowerWhileActive;
		#endregion // Member Variables


		[Browsable(false)]
		public override int ClassHashCode 
		{
			get
			{
				return StaticClassHashCode;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return StaticClassVersion;
			}
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return StaticFileExtension;
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return StaticDisplayName;
			}
		}

		/// <summary>
		/// The new modifier hides the base class's static members. Unqualified uses in this class,
		/// including those in Serialize, therefore resolve to this class's hash and version.
		/// </summary>
		[Browsable(false)]
		public static new int StaticClassHashCode
		{
			get
			{
				return -2099207453;
			}
		}

		[Browsable(false)]
		public static new uint StaticClassVersion
		{
			get
			{
				return 6;
			}
		}

		[Browsable(false)]
		public static new string StaticFileExtension
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public static new string StaticDisplayName
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Uses the same layout as the base class's method. The size written in this header
		/// includes the whole nested base structure, so a failed base load also makes the outer
		/// size check fail.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long structOffset = stream.GetOffset();

			UInt32 structureVersionAndSize = (UInt32)StaticClassVersion << 24;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref structureVersionAndSize );
			}

			UInt32 structureVersion		= structureVersionAndSize >> 24;
			UInt32 structureSizeStated	= structureVersionAndSize & 0x00ffffff;

		    int hash = StaticClassHashCode;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref hash );
			}

			if( save == false )
			{
				if( structureVersion != StaticClassVersion || hash != StaticClassHashCode )
				{
					success = false;
				}
			}

			
			// These two flags are written before any base data. Their order must be the same for
			// save and load.
			if( success )   
			{
				success = Serialize( context, stream, save, ref _mRequiresTargetsToFire );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mRotateTowerWhileActive );
			}
				
			if( success )
			{
				// Inside this call the base class writes ClassVersion, which resolves to this
				// class's version, and checks it against its own StaticClassVersion. Both classes
				// must keep equal version numbers, or nested loads fail.
				success = base.Serialize( context, stream, save );
			}

			// Update the size.
			long endOffset = stream.GetOffset();
			long structureActualSize = endOffset - structOffset;
			if( save == true )
			{
				structureVersionAndSize = (ClassVersion << 24) | (UInt32)structureActualSize;
				stream.SeekAbsolute( structOffset );
				Serialize( context, stream, save, ref structureVersionAndSize );
				stream.SeekAbsolute( endOffset );
			}
			if( save == false )
			{
				if( (long)structureSizeStated != structureActualSize )
				{
					// This moves the stream to the stated end of the whole outer structure,
					// including the nested base portion.
					stream.SeekAbsolute( (long)structOffset + (long)structureSizeStated );
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		/// Only the two flags are handled here, and every other name is delegated to
		/// TowerControllerDescription, which can delegate further.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if( memberName == "mRequiresTargetsToFire" )
			{
				return Serialize( context, stream, save, ref _mRequiresTargetsToFire );
			}

			if( memberName == "mRotateTowerWhileActive" )
			{
				return Serialize( context, stream, save, ref _mRotateTowerWhileActive );
			}
				
			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// The "base" element holds the tower's fields and its own nested "base" element. Each of
		/// its children goes to TowerControllerDescription, which handles its "base" case one level
		/// further down.
		/// </summary>
		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			switch( node.Name )
			{
				case "base":
					bool result = true;
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						result &= base.SerializeMemberFromXml( context, childNode );
					}
					return result;
				
				case "mRequiresTargetsToFire":
					mRequiresTargetsToFire = Boolean.Parse( node.InnerXml );
					return true;
					
				case "mRotateTowerWhileActive":
					mRotateTowerWhileActive = Boolean.Parse( node.InnerXml );
					return true;
					
				default:
					return base.SerializeMemberFromXml(context, node);
			}
		}

		/// <summary>
		/// Produces nodeName containing a "base" element (tower fields plus their own "base")
		/// followed by the two flags.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool result = true;

			context.XmlWriter.WriteStartElement( nodeName );

			if( RefCount > 1 )
			{
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			}
			result = result && base.SerializeToXml( context, "base" );

			context.XmlWriter.WriteElementString( "mRequiresTargetsToFire", mRequiresTargetsToFire.ToString() );
			context.XmlWriter.WriteElementString( "mRotateTowerWhileActive", mRotateTowerWhileActive.ToString() );

			context.XmlWriter.WriteEndElement(); // my stuff

			return result;
		}
    }
    #endregion // CircleTargetControllerDescription

    #region BlockGroupParticleEffectMissionEvent
    /// <summary>
    /// A mission event that pairs a particle effect action with the name of a block group. It
    /// follows the same serialization pattern as the tower classes, on top of
    /// ImmediateMissionEvent.
    /// </summary>
    public class BlockGroupParticleEffectMissionEvent : ImmediateMissionEvent
    {
		#region Properties
		
		[Description("What action to execute with this event.")]
		[PropertySortOrder(1)]
		[DisplayName("Action")]
		public ParticleEffectEvents mAction
		{
			get { return _mAction; }
			set { _mAction = value; }
		}
		[DisplayName("Block Group Name")]
		[Description("Name of the block group to work on.")]
		[PropertySortOrder(0)]
		public string mBlockGroupName
		{
			get { return _mBlockGroupName; }
			set { _mBlockGroupName = value; }
		}
		#endregion // Properties

		#region Member Variables
		private ParticleEffectEvents _mAction;
		/// <summary>
		/// Starts as an empty string rather than null. The setter still accepts null, and
		/// SerializeToXml writes a null name as an empty element.
		/// </summary>
		private string _mBlockGroupName = "";
		#endregion // Member Variables


		[Browsable(false)]
		public override int ClassHashCode 
		{
			get
			{
				return StaticClassHashCode;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return StaticClassVersion;
			}
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return StaticFileExtension;
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return StaticDisplayName;
			}
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return 1726755332;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				// With version 0 the header's top byte is zero, so the stored word equals the size
				// alone. For example, a 40-byte structure stores 0x00000028.
				return 0;
			}
		}

		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "";
			}
		}

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long structOffset = stream.GetOffset();

			UInt32 structureVersionAndSize = (UInt32)StaticClassVersion << 24;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref structureVersionAndSize );
			}

			UInt32 structureVersion		= structureVersionAndSize >> 24;
			UInt32 structureSizeStated	= structureVersionAndSize & 0x00ffffff;

		    int hash = StaticClassHashCode;
			if( success ) 
			{
				success = Serialize( context, stream, save, ref hash );
			}

			if( save == false )
			{
				if( structureVersion != StaticClassVersion || hash != StaticClassHashCode )
				{
					success = false;
				}
			}

			
			// The action is written before the name, and the base class's data comes after both.
			if( success )   
			{
				success = Serialize( context, stream, save, ref _mAction );
			}

			if( success )   
			{
				success = Serialize( context, stream, save, ref _mBlockGroupName );
			}
				
			if( success )
			{
				success = base.Serialize( context, stream, save );
			}

			// Update the size.
			long endOffset = stream.GetOffset();
			long structureActualSize = endOffset - structOffset;
			if( save == true )
			{
				structureVersionAndSize = (ClassVersion << 24) | (UInt32)structureActualSize;
				stream.SeekAbsolute( structOffset );
				Serialize( context, stream, save, ref structureVersionAndSize );
				stream.SeekAbsolute( endOffset );
			}
			if( save == false )
			{
				if( (long)structureSizeStated != structureActualSize )
				{
					stream.SeekAbsolute( (long)structOffset + (long)structureSizeStated );
					success = false;
				}
			}

			return success;
		}

		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if( memberName == "mAction" )
			{
				return Serialize( context, stream, save, ref _mAction );
			}

			if( memberName == "mBlockGroupName" )
			{
				return Serialize( context, stream, save, ref _mBlockGroupName );
			}
				
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			switch( node.Name )
			{
				case "base":
					bool result = true;
					foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						result &= base.SerializeMemberFromXml( context, childNode );
					}
					return result;
				
				case "mAction":
					// The action name must exactly match a ParticleEffectEvents member or be a
					// numeric string, or Enum.Parse throws.
					mAction = (ParticleEffectEvents)Enum.Parse( typeof( ParticleEffectEvents ), node.InnerXml );
					return true;
					
				case "mBlockGroupName":
					mBlockGroupName = node.InnerText;
					return true;
					
				default:
					return base.SerializeMemberFromXml(context, node);
			}
		}

		/// <summary>
		/// Writes the base class under "base" first, then the action as its enum name and the block
		/// group name.
		/// </summary>
		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool result = true;

			context.XmlWriter.WriteStartElement( nodeName );

			if( RefCount > 1 )
			{
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			}
			result = result && base.SerializeToXml( context, "base" );

			context.XmlWriter.WriteElementString( "mAction", mAction.ToString() );
			context.XmlWriter.WriteElementString( "mBlockGroupName", mBlockGroupName == null ? "" : mBlockGroupName );

			context.XmlWriter.WriteEndElement(); // my stuff

			return result;
		}
    }
    #endregion // BlockGroupParticleEffectMissionEvent
}
