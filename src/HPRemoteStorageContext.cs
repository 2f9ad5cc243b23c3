/*
 * Holds a list of HPRemoteStorageAsset items together with a file name and a 64-bit user ID, and
 * moves them through both a binary stream format and XML. Binary Serialize frames the three
 * fields, then the base class content, in a block whose header carries version and size.
 * SerializeMember reads or writes one field picked by name. The XML pair maps each field to a
 * child element, with the asset list as one element holding an element per item.
 */
using System;
using System.ComponentModel;

namespace DRARORO
{
	public class HPRemoteStorageContext : HPSerializable
	{
		private SerializableList<HPRemoteStorageAsset> _mAssets = new SerializableList<HPRemoteStorageAsset>();
		private string _mFileName;
		private UInt64 _mUserID;

		[System.ComponentModel.Browsable( false )]    
		public override int ClassHashCode { get { return -1464159520; } }

		[System.ComponentModel.Browsable( false )]    
		public override UInt32 ClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public override string FileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public override string DisplayName { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static int StaticClassHashCode { get { return -1464159520; } }

		[System.ComponentModel.Browsable( false )]    
		public static UInt32 StaticClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticFileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticDisplayName { get { return ""; } }

		// BEGIN PROPERTIES
		[System.ComponentModel.Browsable( false )]
		[PropertySortOrder( 0 )]                        
		public SerializableList<HPRemoteStorageAsset> mAssets {
			get { return _mAssets; }
			set { _mAssets = value;}
		}
		[System.ComponentModel.Browsable( false )]
		[PropertySortOrder( 1 )]                        
		public string mFileName {
			get { return _mFileName; }
			set { _mFileName = value;}
		}
		[System.ComponentModel.Browsable( false )]
		[PropertySortOrder( 2 )]                        
		public UInt64 mUserID {
			get { return _mUserID; }
			set { _mUserID = value;}
		}
		// END PROPERTIES

		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool result = true;
			// The header word starts as version << 24 with a zero size; the real size is patched
			// in once the fields and base content have been written.
			Int64 ClassOffset = stream.GetOffset();
			int ClassHash = StaticClassHashCode;
			UInt32 ClassVersion = (StaticClassVersion << 24)|0;
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref ClassVersion );
			UInt32 SerializedVersion = (ClassVersion >> 24)&0xff;
			UInt32 SerializedSize = (ClassVersion)&0xffffff;
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref ClassHash );
			if( !save )
			{
				if( SerializedVersion != StaticClassVersion || ClassHash != StaticClassHashCode )
				{
					result = false;
				}
			}

			// A null list is replaced before the call, so a ref to null is never handed to the
			// stream on save or load.
			if( _mAssets == null ) 
				_mAssets = new SerializableList<HPRemoteStorageAsset>();

			// Fields go to the stream in this exact order, ahead of the base content; the same
			// lines run for save and load, and reordering them changes the layout so stored data
			// would no longer load.
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mAssets );
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mFileName );
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mUserID );
			if( result ) result = base.Serialize( context, stream, save );

			Int64 ClassEndOffset = stream.GetOffset();
			Int64 ClassActualSize = ClassEndOffset - ClassOffset;
			if( save )
			{
				// Patching the measured size lets a later load detect a short or long read and
				// skip to the block's end.
				ClassVersion = (this.ClassVersion << 24)|(uint)ClassActualSize;
				stream.SeekAbsolute( ClassOffset );
				HPSerializable.Serialize( context, stream, save, ref ClassVersion );
				stream.SeekAbsolute( ClassEndOffset );
			}
			if( !save && SerializedSize != ClassActualSize )
			{
				stream.SeekAbsolute( ClassOffset + SerializedSize );
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Names must match exactly; anything else, including a dotted name, goes to the base
		/// class.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			// BEGIN MEMBERSERIALIZE
			if( memberName == "mAssets" )
				return HPSerializable.Serialize( context, stream, save, ref _mAssets );
 			if( memberName == "mFileName" )
				return HPSerializable.Serialize( context, stream, save, ref _mFileName );
 			if( memberName == "mUserID" )
				return HPSerializable.Serialize( context, stream, save, ref _mUserID );
			return base.SerializeMember( context, memberName, stream, save );
			// END MEMBERSERIALIZE
		}

	    protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
	    {
	        switch( node.Name )
	        {
	        	case "base":
					{
					    bool result = true;
					    foreach( System.Xml.XmlNode childNode in node.ChildNodes )
					    {
					        result &= base.SerializeMemberFromXml( context, childNode );
					    }
					    return result;
					}
                // BEGIN PRIMITIVE_FROMXML
				case "mAssets":
					{
						// The list is replaced by a fresh one, so items from XML never add to
						// existing items; each child element becomes one item.
						mAssets = new SerializableList<HPRemoteStorageAsset>();
						foreach( System.Xml.XmlNode childNode in node.ChildNodes )
						{
							// Each child element is named after the item's runtime type, as
							// SerializeToXml writes it, and the result is cast to
							// HPRemoteStorageAsset.
							mAssets.Add( (HPRemoteStorageAsset)SerializeObjectFromXml( context, childNode, null ) );
						}
					}
					return true;
				case "mFileName":
					mFileName = node.InnerText;
					return true;
				case "mUserID":
					// The ID round-trips as the decimal text from ToString; UInt64.Parse throws on
					// text that is not a valid number.
					mUserID = UInt64.Parse( node.InnerXml );
					return true;
                // END PRIMITIVE_FROMXML
            }
			return base.SerializeMemberFromXml( context, node );
		}		

		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool result = true;
			context.XmlWriter.WriteStartElement( nodeName );
			if( RefCount > 1 )
				context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() );
			result = result && base.SerializeToXml( context, "base" );
			// BEGIN PRIMITIVE_TOXML
			if( mAssets != null && mAssets.Count > 0 )
			{
				context.XmlWriter.WriteStartElement( "mAssets" );
				foreach( HPRemoteStorageAsset childItem in mAssets )
				{
					SerializeObjectToXml( context, childItem, childItem.GetType().Name );
				}
				context.XmlWriter.WriteEndElement();
			}
			// A null file name is written as an empty element and reads back as "" rather than
			// null.
			context.XmlWriter.WriteElementString( "mFileName", mFileName == null ? "" : mFileName );
			context.XmlWriter.WriteElementString( "mUserID", mUserID.ToString() );
			// END PRIMITIVE_TOXML
			context.XmlWriter.WriteEndElement();
			return result;
		}
	}
}
