/*
 * Mission event that spawns a named particle effect at a named bone, with a flag for attaching it
 * and a heading vector. Its binary Serialize uses a packed version and size uint followed by the
 * class hash. Then come the members in the fixed order attach flag, bone name, heading, particle
 * name, and then the base data. The size is patched in after saving and checked on load.
 * SerializeMember addresses members by name, including fields of the heading through a dotted
 * path, and the XML methods read and write the same members around a base element.
 */
using System;

namespace DRARORO
{
	public class SpawnParticlesMissionEvent : ImmediateMissionEvent
	{
		[System.ComponentModel.Browsable( false )]
		public override int ClassHashCode { get { return -1739364801; } }

		[System.ComponentModel.Browsable( false )]
		public override uint ClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]
		public override string FileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public override string DisplayName { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public static int StaticClassHashCode { get { return -1739364801; } }

		[System.ComponentModel.Browsable( false )]
		public static uint StaticClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]
		public static string StaticFileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public static string StaticDisplayName { get { return ""; } }

		[PropertySortOrder( 0 )]
		[DropDownListFunction( "AMP.FormMain", "GetParticleEffectNames" )]
		[System.ComponentModel.DisplayName( "ParticleName" )]
		[System.ComponentModel.Description( "Select Particle Effect to spawn." )]
		public string mParticleName { get { return _mParticleName; } set { _mParticleName = value; } }
		private string _mParticleName = "";

		[PropertySortOrder( 1 )]
		[System.ComponentModel.DisplayName( "BoneName" )]
		[System.ComponentModel.Description( "Name of the bone at which to play the particle effect." )]
		public string mBoneName { get { return _mBoneName; } set { _mBoneName = value; } }
		/// <summary>
		/// Has no initial value, so it can be null; SerializeToXml writes null as an empty element.
		/// </summary>
		private string _mBoneName;

		[PropertySortOrder(2)]
		[System.ComponentModel.DisplayName( "AttachToBone" )]
		[System.ComponentModel.Description( "Whether or not to attach particle effect to bone." )]
		public bool mAttachToBone { get { return _mAttachToBone; } set { _mAttachToBone = value; } }
		private bool _mAttachToBone = true;

		[PropertySortOrder(3)]
		[System.ComponentModel.DisplayName( "Heading" )]
		[System.ComponentModel.Description( "" )]
		public HPVector3 mHeading { get { if ( _mHeading == null ) { _mHeading = new HPVector3( 1.0f, 1.0f, 1.0f ); } return _mHeading; } set { _mHeading = value; } }
		private HPVector3 _mHeading; 

		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool success = true;

			long classStart = stream.GetOffset();
			int classHashCode = StaticClassHashCode;

			// The top 8 bits carry the version and the low 24 bits the object's byte size, which
			// is filled in after saving.
			uint combinedSize = StaticClassVersion << ( 4 * 6 );
			if ( success ) { success = Serialize<uint>( context, stream, save, ref combinedSize ); }

			uint serializedVersion = combinedSize >> ( 4 * 6 );
			uint serializedSize = combinedSize & 0x00FFFFFF;

			if ( success ) { success = Serialize<int>( context, stream, save, ref classHashCode ); }

			if ( !save )
			{
				if ( serializedVersion != StaticClassVersion || classHashCode != StaticClassHashCode )
				{
					success = false;
				}
			}

			// The heading exists before member I/O, so the vector serializer has an object to
			// write or read into on both save and load.
			if ( _mHeading == null ) { _mHeading = new HPVector3( 1.0f, 1.0f, 1.0f ); }

			// This order defines the binary layout, so data saved earlier only loads correctly
			// with the same order.
			if ( success ) { success = Serialize<bool>( context, stream, save, ref _mAttachToBone ); }
			if ( success ) { success = Serialize( context, stream, save, ref _mBoneName ); }
			if ( success ) { success = Serialize<HPVector3>( context, stream, save, ref _mHeading ); }
			if ( success ) { success = Serialize( context, stream, save, ref _mParticleName ); }

			if ( success ) { success = base.Serialize( context, stream, save ); }

			long classEnd = stream.GetOffset();
			long classSize = classEnd - classStart;
			if ( save )
			{
				// The recorded size covers header, hash, all members and base data, measured from
				// classStart; the stream is then put back at the end.
				combinedSize = ClassVersion << ( 4 * 6 ) | (uint)classSize;
				stream.SeekAbsolute( classStart );
				Serialize<uint>( context, stream, save, ref combinedSize );
				stream.SeekAbsolute( classEnd );
			}

			// On a size mismatch the stream jumps to the stored end of the object and the load
			// fails.
			if ( !save && serializedSize != classSize )
			{
				stream.SeekAbsolute( classStart + serializedSize );
				success = false;
			}
			return success;
		}

		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			// A name such as mHeading.Foo goes to the heading with its nine-character mHeading.
			// prefix removed, so only that field of the vector is serialized.
			if ( memberName == "mAttachToBone" ) { return Serialize<bool>( context, stream, save, ref _mAttachToBone ); }
			else if ( memberName == "mBoneName" ) { return Serialize( context, stream, save, ref _mBoneName ); }
			else if ( memberName == "mHeading" ) { return Serialize<HPVector3>( context, stream, save, ref _mHeading ); }
			else if ( memberName.StartsWith( "mHeading." ) ) { return mHeading.SerializeMember( context, memberName.Substring( 9 ), stream, save ); }
			else if ( memberName == "mParticleName" ) { return Serialize( context, stream, save, ref _mParticleName ); }
			return base.SerializeMember( context, memberName, stream, save );
		}

		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			switch ( node.Name )
			{
				case "base":
					bool moreWork = true;
					foreach ( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						moreWork &= base.SerializeMemberFromXml( context, childNode );
					}

					return moreWork;
				// bool.Parse accepts the True or False text that SerializeToXml writes and throws
				// on anything else.
				case "mAttachToBone": mAttachToBone = bool.Parse( node.InnerXml ); return true;
				case "mBoneName": mBoneName = node.InnerText; return true;
				case "mHeading": mHeading = (HPVector3)SerializeObjectFromXml( context, node, "HPVector3" ); return true;
				case "mParticleName": mParticleName = node.InnerText; return true;
			}

			return base.SerializeMemberFromXml( context, node );
		}

		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool success = true;

			context.XmlWriter.WriteStartElement( nodeName );
			
			// Xref is written only when the object is referenced more than once.
			if ( RefCount > 1 ) { context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() ); }
			success = success && base.SerializeToXml( context, "base" );
			context.XmlWriter.WriteElementString( "mAttachToBone", mAttachToBone.ToString() );
			context.XmlWriter.WriteElementString( "mBoneName", mBoneName == null ? "" : mBoneName );
			// mHeading here goes through the getter, which creates the vector, so the heading
			// element is written every time.
			if ( mHeading != null ) { SerializeObjectToXml( context, mHeading, "mHeading" ); }
			context.XmlWriter.WriteElementString( "mParticleName", mParticleName == null ? "" : mParticleName );

			context.XmlWriter.WriteEndElement();

			return success;
		}

	}
}
