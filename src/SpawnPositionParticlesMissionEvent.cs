/*
 * Describes a mission event that spawns a named particle effect at an offset position with a
 * heading vector, and carries that data through binary and XML forms. Both vectors are created
 * lazily with defaults, (0,0,0) for the position and (1,1,1) for the heading. Their getters create
 * them, and so does the start of Serialize, so neither a property read nor Serialize ever yields a
 * null vector. Serialize frames heading, name and position before the base event's content in a
 * version-and-size block. SerializeMember also reaches into a vector's own members through dotted
 * names.
 */
using System;
using System.Windows.Forms;

namespace DRARORO
{
	public class SpawnPositionParticlesMissionEvent : ImmediateMissionEvent
	{

		/// <summary>
		/// Starts as "" so a new event serializes an empty name rather than null.
		/// </summary>
		private string _mParticleName = "";
		/// <summary>
		/// Both vectors stay null until first read through their property or until Serialize runs.
		/// </summary>
		private HPVector3 _mHeading;
		private HPVector3 _mPosition;

		[System.ComponentModel.Browsable( false )]    
		public override int ClassHashCode { get { return 1132840868; } }

		[System.ComponentModel.Browsable( false )]    
		public override UInt32 ClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public override string FileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public override string DisplayName { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static int StaticClassHashCode { get { return 1132840868; } }

		[System.ComponentModel.Browsable( false )]    
		public static UInt32 StaticClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticFileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]    
		public static string StaticDisplayName { get { return ""; } }

		// BEGIN PROPERTIES
		[System.ComponentModel.DisplayName( "ParticleName" )] 
		[PropertySortOrder( 0 )]                        
		[System.ComponentModel.Description( "Select Particle Effect to spawn." )]
		[DropDownListFunction( "AMP.FormMain", "GetParticleEffectNames" )]
		public string mParticleName {
			get { return _mParticleName; }
			set { _mParticleName = value; }
		}
		[PropertySortOrder( 1 )]                        
		[System.ComponentModel.DisplayName( "Offset Position" )] 
		[System.ComponentModel.Description( "Offset Position to spawn particle effect at." )]
		public HPVector3 mPosition {
			get { if ( _mPosition == null ) { _mPosition = new HPVector3( 0, 0, 0 ); } return _mPosition; }
			set { _mPosition = value; }
		}
		[PropertySortOrder( 2 )]                        
		[System.ComponentModel.Description( "" )]       
		[System.ComponentModel.DisplayName( "Heading" )] 
		public HPVector3 mHeading {
			// Reading the property fills in (1,1,1) when unset, so callers never see null.
			get { if ( _mHeading == null ) { _mHeading = new HPVector3( 1.0f, 1.0f, 1.0f ); } return _mHeading; }
			set { _mHeading = value; }
		}
		// END PROPERTIES

		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool result = true;
			Int64 ClassOffset = stream.GetOffset();
			int ClassHash = StaticClassHashCode;
			// Version 0 sits in the top byte with a zero size until the patch after the body is
			// written.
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

			// The defaults must be in place before the ref calls below, so a save never hands a
			// null vector to the stream.
			if( _mHeading == null ) 
				_mHeading = new HPVector3( 1.0f, 1.0f, 1.0f );
 	 	 	if( _mPosition == null ) 
 	 			_mPosition = new HPVector3( 0, 0, 0 );

			// The binary order is heading, particle name, position, then base content; this
			// differs from the editor order of name, position, heading, and the shared lines keep
			// save and load in step.
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mHeading );
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mParticleName );
			if( result ) result = HPSerializable.Serialize( context, stream, save, ref _mPosition );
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
			// On a size mismatch the stream still ends at the stored block's end, so reading can
			// go on with the next object.
			if( !save && SerializedSize != ClassActualSize )
			{
				stream.SeekAbsolute( ClassOffset + SerializedSize );
				result = false;
			}

			return result;
		}

		/// <summary>
		/// A dotted name such as "mPosition.x" reaches into a vector: "mPosition." is 10
		/// characters, so Substring(10) passes "x" to that vector's SerializeMember, and
		/// "mHeading." likewise drops 9. The property getter is used there, so an unset vector is
		/// first created with its default.
		/// </summary>
		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			// BEGIN MEMBERSERIALIZE
			if( memberName == "mHeading" )
				return HPSerializable.Serialize( context, stream, save, ref _mHeading );
 			else if( memberName.StartsWith( "mHeading." ) )
				return mHeading.SerializeMember( context, memberName.Substring( 9 ), stream, save );
			if( memberName == "mParticleName" )
				return HPSerializable.Serialize( context, stream, save, ref _mParticleName );
 			// The exact name is tested first and serializes the whole vector, so "mPosition" alone
 			// never reaches the dotted branch.
 			if( memberName == "mPosition" )
				return HPSerializable.Serialize( context, stream, save, ref _mPosition );
 			else if( memberName.StartsWith( "mPosition." ) )
				return mPosition.SerializeMember( context, memberName.Substring( 10 ), stream, save );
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
				case "mHeading":
					// The element is read as an HPVector3 object and replaces whatever vector was
					// set before.
					mHeading = (HPVector3)SerializeObjectFromXml( context, node, "HPVector3" );
					return true;
				case "mParticleName":
					mParticleName = node.InnerText;
					return true;
				case "mPosition":
					mPosition = (HPVector3)SerializeObjectFromXml( context, node, "HPVector3" );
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
			if( mHeading != null )
				SerializeObjectToXml( context, mHeading, "mHeading" );
			context.XmlWriter.WriteElementString( "mParticleName", mParticleName == null ? "" : mParticleName );
			// As with mHeading above, reading the property creates the default vector when the
			// field is null, so both vector elements are written for every event.
			if( mPosition != null )
				SerializeObjectToXml( context, mPosition, "mPosition" );
			// END PRIMITIVE_TOXML
			context.XmlWriter.WriteEndElement();
			return result;
		}
	}
}
