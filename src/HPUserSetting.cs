/*
 * Holds one named user setting, a name plus a list of string values, and moves it to and from a
 * binary HPStream and XML. Binary saving writes a packed version-and-size word and a class hash,
 * then the name, the list and the base class data, and patches the size in afterwards. Loading
 * reads the same sequence and checks the version, hash and size. XML nests base data under a
 * "base" element ahead of the members, and SerializeMember reaches a single field by its property
 * name.
 */
using System.ComponentModel;

namespace DRARORO
{
    public class HPUserSetting : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -161866644; }
        }
        
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
        }
        
        [Browsable(false)]
        public override string FileExtension
        {
            get { return ""; }
        }
        
        [Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }
        
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return -161866644; }
        }
        
        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 0; }
        }
        
        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get { return ""; }
        }
        
        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get { return ""; }
        }

		private string _mName;

		[PropertySortOrder(0)]
		[DisplayName("Name")]
		[Description("The name of this specific setting.")]
		public string mName
		{
			get { return this._mName; }
			set { this._mName = value; }
		}

		/// <summary>
		/// Starts as an empty list so values can be added without a null check; Serialize also
		/// restores an empty list if it has been set to null.
		/// </summary>
		private SerializableList<string> _mValues = new SerializableList<string>();

		[PropertySortOrder(1)]
		[DisplayName("Values")]
		[Description("The values for this setting.")]
		public SerializableList<string> mValues
		{
			get { return this._mValues; }
			set { this._mValues = value; }
		}

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            long hpsHeaderOffset = stream.GetOffset();
            int tmpClassHashCode = HPUserSetting.StaticClassHashCode;
            // The header word packs the class version into the top 8 bits and the record size into
            // the low 24; the size stays zero as a placeholder until saving finishes.
            uint tmpSizeClassVersion = HPUserSetting.StaticClassVersion << 24;

            if (ok) ok = HPSerializable.Serialize(context, stream, save, ref tmpSizeClassVersion);
            uint classVersion = tmpSizeClassVersion >> 24;
            uint expectedSerializationSize = tmpSizeClassVersion & 0xffffff;

            if (ok) ok = HPSerializable.Serialize(context, stream, save, ref tmpClassHashCode);
            // On load a version or hash mismatch clears ok, which skips every member read below
            // and leads the size check to skip the record.
            if (!save && (classVersion != HPUserSetting.StaticClassVersion || tmpClassHashCode != StaticClassHashCode)) ok = false;

			if( _mValues == null ) _mValues = new SerializableList<string>();
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mName );
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mValues );
			// Base data follows this class's own fields in the binary form, so loading must keep
			// this same order.
			if( ok ) ok = base.Serialize(context, stream, save);

            long endOffset = stream.GetOffset();
            long serializationSize = endOffset - hpsHeaderOffset;
            if (save)
            {
                // The size runs from the header offset, so it includes the header word. Example:
                // version 0 and a 40-byte record give (0 << 24) | 40 = 40. The word is rewritten
                // in place, and the stream returns to the end so later writes continue after this
                // record.
                tmpSizeClassVersion = (ClassVersion << 24) | ((uint)serializationSize);
                stream.SeekAbsolute(hpsHeaderOffset);
                HPSerializable.Serialize(context, stream, save, ref tmpSizeClassVersion);
                stream.SeekAbsolute(endOffset);
            }

            if (!save && (long)expectedSerializationSize != serializationSize)
            {
                // Jumping to the header offset plus the stored size leaves the stream at the end
                // of this record even when it was not fully read, so the next record can still be
                // read.
                stream.SeekAbsolute(hpsHeaderOffset + expectedSerializationSize);
                ok = false;
            }
            return ok;
        }

        public override bool SerializeMember(HPSerializationContext context, string /*not-null*/ memberName, HPStream stream, bool save)
        {
			if( memberName == "mName" ) return HPSerializable.Serialize( context, stream, save, ref _mName );
			if( memberName == "mValues" ) return HPSerializable.Serialize( context, stream, save, ref _mValues );
			return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode /*not-null*/ node)
        {
			switch( node.Name )
			{
				case "base":
					bool baseOk = true;
					// The &= keeps going through every child after one fails, and reports failure
					// if any child failed.
					foreach( System.Xml.XmlNode childNode in node.ChildNodes ) baseOk &= base.SerializeMemberFromXml(context, childNode);
					return baseOk;
				case "mName":
					mName = node.InnerText;
					return true;
				case "mValues":
					mValues = new SerializableList<string>();
					foreach(System.Xml.XmlNode childNode in node.ChildNodes)
					{
					     mValues.Add( childNode.InnerText );
					}
					return true;
			}
			return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ok = true;

            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); // Write XML reference if needed
            if (ok) ok = base.SerializeToXml(context, "base");
			// A null name is written as an empty element, so it reads back as an empty string, not
			// null.
			context.XmlWriter.WriteElementString( "mName", mName == null ? "" : mName );
			// The element is left out when the list is null or empty; on read, its absence leaves
			// mValues as it was.
			if( mValues != null && mValues.Count > 0 )
			{
				context.XmlWriter.WriteStartElement( "mValues" );
				foreach( string i in mValues )
				{
					context.XmlWriter.WriteElementString( "string", i.ToString() );
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteEndElement();

            return ok;
        }
	}
}
