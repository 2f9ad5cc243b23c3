/*
 * Stores one tower type name, marked for a drop-down list in the property editor, and moves it
 * through binary and XML form. Serialize writes a version-and-size header and class hash, then the
 * name, then the base class data. It patches the real size into the header on save and checks
 * version, hash and size on load. SerializeMember and the XML methods handle the same single field
 * by name.
 */
using System;

namespace DRARORO
{
	public class SelectableTowerType : HPSerializable
	{

		/// <summary>
		/// Starts as "" rather than null; the XML writer also writes "" when the name is null.
		/// </summary>
		private string _mTowerTypeName = "";

		[System.ComponentModel.Browsable( false )]    
		public override int ClassHashCode { get { return 8144542; } }

		[System.ComponentModel.Browsable( false )]    
		public override UInt32 ClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public override string FileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public override string DisplayName { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static int StaticClassHashCode { get { return 8144542; } }

		[System.ComponentModel.Browsable( false )]    
		public static UInt32 StaticClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticFileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticDisplayName { get { return ""; } }

		// BEGIN PROPERTIES
		[PropertySortOrder( 0 )]                        
		[System.ComponentModel.DisplayName( "TowerTypeName" )] 
		[System.ComponentModel.Description( "Select tower type." )]
		[DropDownListFunction( "AMP.FormMain", "GetTowerTypeNames" )]
		public string mTowerTypeName {
			get { return _mTowerTypeName; }
			set { _mTowerTypeName = value;}
		}
		// END PROPERTIES

		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool result = true;
			Int64 ClassOffset = stream.GetOffset();
			int ClassHash = StaticClassHashCode;
			// The header word starts as version << 24 with a zero size; with version 0 and a
			// 24-byte block, the patched word becomes 0x00000018.
			UInt32 ClassVersion = (StaticClassVersion << 24)|0;
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref ClassVersion );
			UInt32 SerializedVersion = (ClassVersion >> 24)&0xff;
			UInt32 SerializedSize = (ClassVersion)&0xffffff;
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref ClassHash );
			if( !save )
			{
				// Either mismatch fails the load before the name is read, so data from a different
				// class or version is not taken into this object.
				if( SerializedVersion != StaticClassVersion || ClassHash != StaticClassHashCode )
				{
					result = false;
				}
			}

			// The name precedes the base class content in the stream, and load reads them in the
			// same order.
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mTowerTypeName );
			if( result ) result = base.Serialize( context, stream, save );

			Int64 ClassEndOffset = stream.GetOffset();
			Int64 ClassActualSize = ClassEndOffset - ClassOffset;
			if( save )
			{
				ClassVersion = (this.ClassVersion << 24)|(uint)ClassActualSize;
				stream.SeekAbsolute( ClassOffset );
				HPSerializable.Serialize( context, stream, save, ref ClassVersion );
				stream.SeekAbsolute( ClassEndOffset );
			}
			// If fewer or more bytes were read than the header states, the stream moves to the
			// stored block's end so the following data stays aligned, and false is returned.
			if( !save && SerializedSize != ClassActualSize )
			{
				stream.SeekAbsolute( ClassOffset + SerializedSize );
				result = false;
			}

			return result;
		}

		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			// BEGIN MEMBERSERIALIZE
			if( memberName == "mTowerTypeName" )
				return HPSerializable.Serialize( context, stream, save, ref _mTowerTypeName );
			// Only "mTowerTypeName" is handled above; every other name falls through to
			// HPSerializable.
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
				case "mTowerTypeName":
					// InnerText keeps the text as written, so an empty element yields "".
					mTowerTypeName = node.InnerText;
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
			// Base content goes first under a "base" element, which SerializeMemberFromXml reads
			// back through that same name.
			result = result && base.SerializeToXml( context, "base" );
			// BEGIN PRIMITIVE_TOXML
			context.XmlWriter.WriteElementString( "mTowerTypeName", mTowerTypeName == null ? "" : mTowerTypeName );
			// END PRIMITIVE_TOXML
			context.XmlWriter.WriteEndElement();
			return result;
		}
	}
}
