/*
 * Serializable holder for one mission identifier string that is picked in the editor from a
 * drop-down list. The binary Serialize writes a uint that packs version and size, then the class
 * hash, the string and the base class data. On save it goes back and patches that uint with the
 * measured size; on load it checks version, hash and stored size. SerializeMember reads or writes
 * a single member by name, and the XML methods handle the same field next to a base element.
 */
namespace DRARORO
{
	public class SelectableMissionID : HPSerializable
	{
		[System.ComponentModel.Browsable( false )]
		public override int ClassHashCode { get { return -1613982149; } }

		[System.ComponentModel.Browsable( false )]
		public override uint ClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]
		public override string FileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public override string DisplayName { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public static int StaticClassHashCode { get { return -1613982149; } }

		[System.ComponentModel.Browsable( false )]
		public static uint StaticClassVersion { get { return 0; } }

		[System.ComponentModel.Browsable( false )]
		public static string StaticFileExtension { get { return ""; } }

		[System.ComponentModel.Browsable( false )]
		public static string StaticDisplayName { get { return ""; } }

		[PropertySortOrder( 0 )]
		[DropDownListFunction( "AMP.FormMain", "GetMissionIds" )]
		[System.ComponentModel.DisplayName( "Mission ID" )]
		[System.ComponentModel.Description("Mission ID.")]
		public string mMissionId { get { return _mMissionId; } set { _mMissionId = value; } }
		private string _mMissionId = "";

		protected override bool Serialize( HPSerializationContext context, HPStream stream, bool save )
		{
			bool success = true;

			long classStart = stream.GetOffset();
			int classHashCode = StaticClassHashCode;

			// The top 8 bits hold the version and the low 24 bits the byte size; on save the size
			// is not known yet, so only the version is written here and the size is patched in
			// later, for example version 0 with 48 bytes becomes 0x00000030.
			uint combinedSize = StaticClassVersion << ( 4 * 6 );
			if ( success ) { success = Serialize<uint>( context, stream, save, ref combinedSize ); }

			uint serializedVersion = combinedSize >> ( 4 * 6 );
			uint serializedSize = combinedSize & 0x00FFFFFF;

			if ( success ) { success = Serialize<int>( context, stream, save, ref classHashCode ); }

			// A version or hash mismatch fails the load and skips the member reads, but the size
			// check below still moves the stream past the object.
			if ( !save )
			{
				if ( serializedVersion != StaticClassVersion || classHashCode != StaticClassHashCode )
				{
					success = false;
				}
			}

			if ( success ) { success = Serialize( context, stream, save, ref _mMissionId ); }

			if ( success ) { success = base.Serialize( context, stream, save ); }

			long classEnd = stream.GetOffset();
			long classSize = classEnd - classStart;
			// Seeks back to overwrite the placeholder header with the measured size, then returns
			// to the end so later writes follow this object; the size field holds at most 0xFFFFFF
			// bytes.
			if ( save )
			{
				combinedSize = ClassVersion << ( 4 * 6 ) | (uint)classSize;
				stream.SeekAbsolute( classStart );
				Serialize<uint>( context, stream, save, ref combinedSize );
				stream.SeekAbsolute( classEnd );
			}

			// On a size mismatch the stream is moved to where the stored size says the object
			// ends, so the caller can carry on past it, and the load is reported as failed.
			if ( !save && serializedSize != classSize )
			{
				stream.SeekAbsolute( classStart + serializedSize );
				success = false;
			}
			return success;
		}

		public override bool SerializeMember( HPSerializationContext context, string memberName, HPStream stream, bool save )
		{
			if ( memberName == "mMissionId" ) { return Serialize( context, stream, save, ref _mMissionId ); }
			return base.SerializeMember( context, memberName, stream, save );
		}

		protected override bool SerializeMemberFromXml( HPSerializationContext context, System.Xml.XmlNode node )
		{
			switch ( node.Name )
			{
				// Children of the base element are passed to the base class one at a time; the
				// result is true only if every child was handled.
				case "base":
					bool moreWork = true;
					foreach ( System.Xml.XmlNode childNode in node.ChildNodes )
					{
						moreWork &= base.SerializeMemberFromXml( context, childNode );
					}

					return moreWork;
				case "mMissionId": mMissionId = node.InnerText; return true;
			}

			return base.SerializeMemberFromXml( context, node );
		}

		protected override bool SerializeToXml( HPSerializationContext context, string nodeName )
		{
			bool success = true;

			context.XmlWriter.WriteStartElement( nodeName );
			
			// The Xref attribute is written only for objects referenced more than once.
			if ( RefCount > 1 ) { context.XmlWriter.WriteAttributeString( "Xref", Xref.ToString() ); }
			success = success && base.SerializeToXml( context, "base" );
			// A null id is written as an empty element.
			context.XmlWriter.WriteElementString( "mMissionId", mMissionId == null ? "" : mMissionId );

			context.XmlWriter.WriteEndElement();

			return success;
		}
	}
}
