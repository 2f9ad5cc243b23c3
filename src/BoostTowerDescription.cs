/*
 * Describes one boost tower asset and moves it between three forms: a length-prefixed binary
 * record, a per-field binary exchange keyed by member name, and an XML element tree. The binary
 * path writes a packed version-and-length word, a class hash, thirteen fields in a fixed order and
 * then the base class data. On load it rejects a record whose version, hash or length does not
 * match. The XML writer and reader use the same element names, so a tree written by SerializeToXml
 * can be read back one element at a time through SerializeMemberFromXml. The binary methods work
 * on the underscore fields directly, while the XML methods go through the public m-prefixed
 * properties.
 */
#region / **** using ****
using System;
using System.Xml;
#endregion / **** using ****

namespace DRARORO
{
	public class BoostTowerDescription : HPSerializable
	{
		#region ---- fields ----
		private string	_mBlockAssetName;
		/// <summary>
		/// Initialized so a new instance starts with an empty list rather than null; the event map
		/// below is set up the same way.
		/// </summary>
		private SerializableList<BoostAuraReference>	_mBoostAuras = new SerializableList<BoostAuraReference>();
		private float	_mCost;
		private string	_mDescriptionStringTableId;
		private string	_mEncyclopediaImage;
		private SerializableList<HPStringPair>	_mEventMap = new SerializableList<HPStringPair>();
		private string	_mLongDescriptionStringTableId;
		private string	_mNameStringTableId;
		private ushort	_mSortValue;
		private string	_mTowerTypeName;
		private string	_mTypeStringTableId;
		private string	_mUIIcon;
		private string	_mUITypeIcon;
		#endregion

		#region ---- class methods ----
		///	read/write this class
		///	returns success
		protected override bool	Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			// Each later step runs only while bSuccess is still true, so the first failure skips
			// every remaining read or write, but the size check at the end still runs.
			bool bSuccess = true;
			// The record starts here, before the header, so the size computed at the end covers
			// the header, the hash, this class's fields and the base class data.
			long lOffset = stream.GetOffset();

			int iClassHashCode = StaticClassHashCode;
			// The top 8 bits hold the version and the low 24 bits hold the record length; on save
			// the length is 0 here and is patched in at the end. Example: version 2 with a
			// 300-byte record packs to (2 << 24) | 300 = 33554732.
			uint uLengthAndVersion = StaticClassVersion << 24;

			// On load this replaces uLengthAndVersion with the stored header word; on save it
			// writes the placeholder.
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref uLengthAndVersion );

			// Only the load path uses these unpacked halves; on save they just hold the
			// placeholder.
			uint uVersion = uLengthAndVersion >> 24;
			uint uClassLength = uLengthAndVersion & 0xffffff;
			
			// The hash follows the header word in the stream.
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref iClassHashCode );

			///	validate
			if ( !save )
			{
				///	security
				if ( uVersion != StaticClassVersion || iClassHashCode != StaticClassHashCode )
				{
					// Failing here skips every field read below; the size check at the end then
					// seeks past the whole record, unless the stored length happens to equal the
					// bytes read so far.
					bSuccess = false;
				}
			}

			///	array lists cannot be null
			if(_mBoostAuras == null)
			{
				// This runs on both save and load, after validation, so the by-ref list calls
				// below never receive null, and even a rejected record leaves non-null lists
				// behind.
				_mBoostAuras = new SerializableList<BoostAuraReference>();
			}
			if(_mEventMap == null)
			{
				_mEventMap = new SerializableList<HPStringPair>();
			}

			///	fields
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mBlockAssetName );
			// The order of these calls is the binary layout: reading walks the same sequence as
			// writing, so inserting, removing or reordering a line changes the format of every
			// stored record.
			if ( bSuccess ) bSuccess = SerializePointer( context, stream, save, ref _mBoostAuras, false );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mCost );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mDescriptionStringTableId );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mEncyclopediaImage );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mEventMap );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mLongDescriptionStringTableId );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mNameStringTableId );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mSortValue );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mTowerTypeName );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mTypeStringTableId );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mUIIcon );
			if ( bSuccess ) bSuccess = Serialize( context, stream, save, ref _mUITypeIcon );

			///	serialize derived class data
			if ( bSuccess ) bSuccess = base.Serialize( context, stream, save );

			///	get class end offset
			long lEndOffset = stream.GetOffset();
			// Counts everything from the header word through the base class data.
			long lSize = lEndOffset - lOffset;

			///	save class size
			if ( save )
			{
				// Rewrites the header in place with the real size. The length has only 24 bits, so
				// a record must stay under 16,777,216 bytes. This uses the instance ClassVersion,
				// while the load check compares against StaticClassVersion.
				uLengthAndVersion = ( ClassVersion << 24 ) | (uint)lSize;
				stream.SeekAbsolute( lOffset );
				Serialize( context, stream, save, ref uLengthAndVersion );
				// Returns to the end of the record so the caller goes on writing after it.
				stream.SeekAbsolute( lEndOffset );
			}

			///	error handling
			//	seek to end of class on failure or size mismatch
			if ( !save && uClassLength != lSize )
			{
				// Jumps to the stored end of the record so the next object in the stream is read
				// from the right place, even though this one failed or was read short or long.
				stream.SeekAbsolute( (long)( lOffset + uClassLength ) );

				bSuccess = false;
			}

			///	success!
			return bSuccess;
		}

		///	read/write individual field from character stream
		///	returns success
		public override bool	SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			// Handles one field at a time with no header or hash, so a single member can be read
			// or written on its own. The names are the public property names, not the underscore
			// field names, and any other name goes to the base class.
			switch ( memberName )
			{
				case "mBlockAssetName":
				{
					return Serialize( context, stream, save, ref _mBlockAssetName );
				}
				case "mBoostAuras":
				{
					return SerializePointer( context, stream, save, ref _mBoostAuras, false );
				}
				case "mCost":
				{
					return Serialize( context, stream, save, ref _mCost );
				}
				case "mDescriptionStringTableId":
				{
					return Serialize( context, stream, save, ref _mDescriptionStringTableId );
				}
				case "mEncyclopediaImage":
				{
					return Serialize( context, stream, save, ref _mEncyclopediaImage );
				}
				case "mEventMap":
				{
					return Serialize( context, stream, save, ref _mEventMap );
				}
				case "mLongDescriptionStringTableId":
				{
					return Serialize( context, stream, save, ref _mLongDescriptionStringTableId );
				}
				case "mNameStringTableId":
				{
					return Serialize( context, stream, save, ref _mNameStringTableId );
				}
				case "mSortValue":
				{
					return Serialize( context, stream, save, ref _mSortValue );
				}
				case "mTowerTypeName":
				{
					return Serialize( context, stream, save, ref _mTowerTypeName );
				}
				case "mTypeStringTableId":
				{
					return Serialize( context, stream, save, ref _mTypeStringTableId );
				}
				case "mUIIcon":
				{
					return Serialize( context, stream, save, ref _mUIIcon );
				}
				case "mUITypeIcon":
				{
					return Serialize( context, stream, save, ref _mUITypeIcon );
				}

			}

			///	no match
			return base.SerializeMember( context, memberName, stream, save );
		}

		///	read/write individual field from xml node
		///	returns success
		protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node )
		{
			// Element names match those SerializeToXml writes; any unlisted element name is passed
			// to the base class.
			switch ( node.Name )
			{
				// The base element holds the base class's members as children. Because &= does not
				// short-circuit, every child is still processed after one fails, and the result is
				// false if any of them failed.
				case "base":
				{
					bool bOk = true;
					foreach ( XmlNode subNode in node.ChildNodes )
					{
						bOk &= base.SerializeMemberFromXml(context, subNode);
					}
					return bOk;
				}
				case "mBlockAssetName":
				{
					// InnerText of an empty element is an empty string, so a string saved as null
					// (written as "") comes back as "" rather than null; the same holds for every
					// string case below.
					mBlockAssetName = node.InnerText;
					return true;
				}
				case "mBoostAuras":
				{
					// Replaces the whole list instead of appending, so entries held before the
					// load are dropped. Each child element is rebuilt by SerializeObjectFromXml
					// and cast to the list's item type.
					mBoostAuras = new SerializableList<BoostAuraReference>();
					foreach( XmlNode subNode in node.ChildNodes )
					{
						mBoostAuras.Add((BoostAuraReference)SerializeObjectFromXml( context, subNode, null));
					}
					return true;
				}
				case "mCost":
				{
					// The value is written with mCost.ToString() and parsed here with float.Parse,
					// and both use the current culture. The text therefore reads back when both
					// run under the same culture; non-numeric text throws.
					mCost = float.Parse( node.InnerXml );
					return true;
				}
				case "mDescriptionStringTableId":
				{
					mDescriptionStringTableId = node.InnerText;
					return true;
				}
				case "mEncyclopediaImage":
				{
					mEncyclopediaImage = node.InnerText;
					return true;
				}
				case "mEventMap":
				{
					// Follows the same replace-then-fill pattern as the aura list.
					mEventMap = new SerializableList<HPStringPair>();
					foreach( XmlNode subNode in node.ChildNodes )
					{
						mEventMap.Add((HPStringPair)SerializeObjectFromXml( context, subNode, null));
					}
					return true;
				}
				case "mLongDescriptionStringTableId":
				{
					mLongDescriptionStringTableId = node.InnerText;
					return true;
				}
				case "mNameStringTableId":
				{
					mNameStringTableId = node.InnerText;
					return true;
				}
				case "mSortValue":
				{
					// ushort.Parse throws on text outside 0 to 65535, for example "70000" or "-1".
					mSortValue = ushort.Parse( node.InnerXml );
					return true;
				}
				case "mTowerTypeName":
				{
					mTowerTypeName = node.InnerText;
					return true;
				}
				case "mTypeStringTableId":
				{
					mTypeStringTableId = node.InnerText;
					return true;
				}
				case "mUIIcon":
				{
					mUIIcon = node.InnerText;
					return true;
				}
				case "mUITypeIcon":
				{
					mUITypeIcon = node.InnerText;
					return true;
				}

			}

			///	no match
			return base.SerializeMemberFromXml( context, node );
		}

		///	write this class to xml
		///	returns success
		protected override bool	SerializeToXml( HPSerializationContext context, string nodeName )
		{
			// Only the base class write feeds bSuccess; the XmlWriter calls return nothing to
			// check.
			bool bSuccess = true;

			context.XmlWriter.WriteStartElement( nodeName );

			// An Xref attribute is added only when RefCount is above 1; an object with a single
			// reference carries none.
			if( RefCount > 1 )
			{
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			}

			// Base class members go first, inside a child element named base, which the base case
			// of SerializeMemberFromXml reads back.
			bSuccess = bSuccess && base.SerializeToXml(context, "base");
			// A null string is written as an empty element, so every string field always produces
			// an element.
			context.XmlWriter.WriteElementString( "mBlockAssetName", ( mBlockAssetName != null ) ? mBlockAssetName : "" );
			// A null or empty list writes no element at all. On read the list then keeps whatever
			// it already held, which for a fresh instance is an empty list.
			if ( mBoostAuras != null && mBoostAuras.Count > 0 )
			{
				context.XmlWriter.WriteStartElement("mBoostAuras");
				foreach ( BoostAuraReference inst in mBoostAuras )
				{
					// Each item's element is named after its runtime type name rather than the
					// declared item type.
					SerializeObjectToXml( context, inst, inst.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString( "mCost", mCost.ToString() );
			context.XmlWriter.WriteElementString( "mDescriptionStringTableId", ( mDescriptionStringTableId != null ) ? mDescriptionStringTableId : "" );
			context.XmlWriter.WriteElementString( "mEncyclopediaImage", ( mEncyclopediaImage != null ) ? mEncyclopediaImage : "" );
			if ( mEventMap != null && mEventMap.Count > 0 )
			{
				context.XmlWriter.WriteStartElement("mEventMap");
				foreach ( HPStringPair inst in mEventMap )
				{
					SerializeObjectToXml( context, inst, inst.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString( "mLongDescriptionStringTableId", ( mLongDescriptionStringTableId != null ) ? mLongDescriptionStringTableId : "" );
			context.XmlWriter.WriteElementString( "mNameStringTableId", ( mNameStringTableId != null ) ? mNameStringTableId : "" );
			context.XmlWriter.WriteElementString( "mSortValue", mSortValue.ToString() );
			context.XmlWriter.WriteElementString( "mTowerTypeName", ( mTowerTypeName != null ) ? mTowerTypeName : "" );
			context.XmlWriter.WriteElementString( "mTypeStringTableId", ( mTypeStringTableId != null ) ? mTypeStringTableId : "" );
			context.XmlWriter.WriteElementString( "mUIIcon", ( mUIIcon != null ) ? mUIIcon : "" );
			context.XmlWriter.WriteElementString( "mUITypeIcon", ( mUITypeIcon != null ) ? mUITypeIcon : "" );

			// Closes the element opened at the top, even when the base write has failed.
			context.XmlWriter.WriteEndElement();

			return bSuccess;
		}
		#endregion

		#region ---- metadata and defaults ----
		///	hash code and class version for serialization
		///	optimized for compilation
		[ System.ComponentModel.Browsable( false ) ]
		public override int		ClassHashCode { get { return -1434677931; } }	///	#HPEditorClass( ClassName="BoostTowerDescription" )
		/// <summary>
		/// Returns the same number as StaticClassVersion. Serialize writes this one on save but
		/// checks the static one on load, so changing one without the other makes saved records
		/// fail to load.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public override uint	ClassVersion { get { return 2; } }	///	database version

		///	optimized for compilation
		[ System.ComponentModel.Browsable( false ) ]
		public override string	FileExtension { get { return "boost"; } }

		///	optimized for compilation
		[ System.ComponentModel.Browsable( false ) ]
		public override string	DisplayName { get { return "Boost Tower Description"; } }

		///	static methods for base class access
		///	optimized for compilation
		[ System.ComponentModel.Browsable( false ) ]
		public static int		StaticClassHashCode { get { return -1434677931; } }
		/// <summary>
		/// Serialize checks stored headers against these static values, so they must stay equal to
		/// the instance overrides above.
		/// </summary>
		[ System.ComponentModel.Browsable( false ) ]
		public static uint		StaticClassVersion { get { return 2; } }
		[ System.ComponentModel.Browsable( false ) ]
		public static string	StaticFileExtension { get { return "boost"; } }
		[ System.ComponentModel.Browsable( false ) ]
		public static string	StaticDisplayName { get { return "Boost Tower Description"; } }

		///	data members
		///	governed by serialization context flags

		[ PropertySortOrder( 8 ) ]
		[ System.ComponentModel.Description( "Block asset to use for this tower." ) ]
		[ System.ComponentModel.DisplayName( "Block" ) ]
		[ FileFilter( "Block ( *.block )|*.block" ) ]
		[ SubAssetProperty( true ) ]
		public string	mBlockAssetName { get { return _mBlockAssetName; } set { _mBlockAssetName = value; } }

		/// <summary>
		/// The setter accepts null. Serialize replaces a null list with an empty one before its
		/// next read or write, and SerializeToXml treats null like an empty list.
		/// </summary>
		[ PropertySortOrder( 11 ) ]
		[ System.ComponentModel.Description( "Boost auras that this boost tower will make available for purchase." ) ]
		[ System.ComponentModel.DisplayName( "Boost Auras" ) ]
		public SerializableList<BoostAuraReference>	mBoostAuras { get { return _mBoostAuras; } set { _mBoostAuras = value; } }

		[ PropertySortOrder( 10 ) ]
		[ System.ComponentModel.Description( "Base cost in resource units required to construct the tower." ) ]
		[ System.ComponentModel.DisplayName( "Cost" ) ]
		public float	mCost { get { return _mCost; } set { _mCost = value; } }

		[ PropertySortOrder( 3 ) ]
		[ System.ComponentModel.Description( "String table id for this boost tower's description." ) ]
		[ System.ComponentModel.DisplayName( "Description String Id" ) ]
		public string	mDescriptionStringTableId { get { return _mDescriptionStringTableId; } set { _mDescriptionStringTableId = value; } }

		[ PropertySortOrder( 7 ) ]
		[ System.ComponentModel.Description( "Image displayed for this tower in the encyclopedia." ) ]
		[ System.ComponentModel.DisplayName( "Encyclopedia Image" ) ]
		[ FileFilter( "Image File ( *.tgs )|*.tga" ) ]
		[ SubAssetProperty( false ) ]
		public string	mEncyclopediaImage { get { return _mEncyclopediaImage; } set { _mEncyclopediaImage = value; } }

		[ PropertySortOrder( 12 ) ]
		[ System.ComponentModel.Description( "Key/value pairs mapping a generic event to a specific event for this tower type." ) ]
		[ System.ComponentModel.DisplayName( "EventMap" ) ]
		public SerializableList<HPStringPair>	mEventMap { get { return _mEventMap; } set { _mEventMap = value; } }

		[ PropertySortOrder( 4 ) ]
		[ System.ComponentModel.Description( "String table id for this boost tower's long description." ) ]
		[ System.ComponentModel.DisplayName( "Long Description String Id" ) ]
		public string	mLongDescriptionStringTableId { get { return _mLongDescriptionStringTableId; } set { _mLongDescriptionStringTableId = value; } }

		[ PropertySortOrder( 1 ) ]
		[ System.ComponentModel.Description( "String table id for this boost tower's name." ) ]
		[ System.ComponentModel.DisplayName( "Name String Id" ) ]
		public string	mNameStringTableId { get { return _mNameStringTableId; } set { _mNameStringTableId = value; } }

		[ PropertySortOrder( 9 ) ]
		[ System.ComponentModel.Description( "Value used for sorting towers for presenting to the user. Smaller numbers appear first." ) ]
		[ System.ComponentModel.DisplayName( "UI Menu Sort Value" ) ]
		public ushort	mSortValue { get { return _mSortValue; } set { _mSortValue = value; } }

		[ PropertySortOrder( 0 ) ]
		[ System.ComponentModel.Description( "Name used to refer to this tower as a type identifer." ) ]
		[ System.ComponentModel.DisplayName( "TowerTypeName" ) ]
		public string	mTowerTypeName { get { return _mTowerTypeName; } set { _mTowerTypeName = value; } }

		[ PropertySortOrder( 2 ) ]
		[ System.ComponentModel.Description( "String table id for this tower damage type." ) ]
		[ System.ComponentModel.DisplayName( "Type String Id" ) ]
		public string	mTypeStringTableId { get { return _mTypeStringTableId; } set { _mTypeStringTableId = value; } }

		[ PropertySortOrder( 5 ) ]
		[ System.ComponentModel.Description( "UI Icon used in the tower build and upgrade screens." ) ]
		[ System.ComponentModel.DisplayName( "UI Icon" ) ]
		[ FileFilter( "Image File ( *.tgs )|*.tga" ) ]
		[ SubAssetProperty( false ) ]
		public string	mUIIcon { get { return _mUIIcon; } set { _mUIIcon = value; } }

		[ PropertySortOrder( 6 ) ]
		[ System.ComponentModel.Description( "UI Icon used in the tower build and upgrade screens." ) ]
		[ System.ComponentModel.DisplayName( "UI Type Icon" ) ]
		[ FileFilter( "Image File ( *.tgs )|*.tga" ) ]
		[ SubAssetProperty( false ) ]
		public string	mUITypeIcon { get { return _mUITypeIcon; } set { _mUITypeIcon = value; } }
		#endregion
	}
}
