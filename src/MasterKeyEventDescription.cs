/*
 * Describes a purchasable master key event, with a localized name, a cost, icons shown before and
 * after purchase and the event name to trigger, and moves it to and from a binary HPStream and
 * XML. The binary form is a packed version-and-size word and a class hash, then the five fields in
 * alphabetical order of their names, then base class data. The size is patched in after saving and
 * checked when loading. XML writing nests base data in a "base" element ahead of the fields, and
 * SerializeMemberFromXml reads them back element by element. SerializeMember reads or writes one
 * field chosen by its property name.
 */
using System;
using System.ComponentModel;

namespace DRARORO
{
    public class MasterKeyEventDescription : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 1653258287; }
        }
        
        [Browsable(false)]
        public override uint ClassVersion
        {
            // Saving writes this value into the header while loading compares against
            // StaticClassVersion, so the two must stay equal for a saved record to load back.
            get { return 1; }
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
            get { return 1653258287; }
        }
        
        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 1; }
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

		private string _mAfterIcon;

		/// <summary>
		/// PropertySortOrder gives the display order Localized Name, Cost, Before Icon, After Icon,
		/// Event Name, which differs from the order the fields are stored in.
		/// </summary>
		[PropertySortOrder(3)]
		[DisplayName("After Icon Asset")]
		[Description("Icon asset used to represent the mission after activating this event.")]
		[FileFilter("TGA Image File ( *.tga )|*.tga")]
		[SubAssetProperty(true)]
		public string mAfterIcon
		{
			get { return this._mAfterIcon; }
			set { this._mAfterIcon = value; }
		}

		private string _mBeforeIcon;

		[PropertySortOrder(2)]
		[DisplayName("Before Icon Asset")]
		[Description("Icon asset used to represent the mission before activating this event.")]
		[FileFilter("TGA Image File ( *.tga )|*.tga")]
		[SubAssetProperty(true)]
		public string mBeforeIcon
		{
			get { return this._mBeforeIcon; }
			set { this._mBeforeIcon = value; }
		}

		private float _mCost;

		[PropertySortOrder(1)]
		[DisplayName("Cost")]
		[Description("Cost to player to purchase this event.")]
		public float mCost
		{
			get { return this._mCost; }
			set { this._mCost = value; }
		}

		private string _mEventName;

		[PropertySortOrder(4)]
		[DisplayName("Event Name")]
		[Description("Event to be triggered if this master key event is purchased.")]
		public string mEventName
		{
			get { return this._mEventName; }
			set { this._mEventName = value; }
		}

		private string _mNameLocalized;

		[PropertySortOrder(0)]
		[DisplayName("Localized Name")]
		[Description("String table entry for the friendly name of this master key event.")]
		public string mNameLocalized
		{
			get { return this._mNameLocalized; }
			set { this._mNameLocalized = value; }
		}

		/// <summary>
		/// Serializes the specified context.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="stream">The stream.</param>
		/// <param name="save">if set to <c>true</c> [save].</param>
		/// <returns></returns>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ok = true;

            long hpsHeaderOffset = stream.GetOffset();
            int tmpClassHashCode = MasterKeyEventDescription.StaticClassHashCode;
            // The upper 8 bits carry the version (1 << 24 = 16777216 here) and the lower 24 the
            // size, which stays zero until saving finishes.
            uint tmpSizeClassVersion = MasterKeyEventDescription.StaticClassVersion << 24;

            if (ok) ok = HPSerializable.Serialize(context, stream, save, ref tmpSizeClassVersion);
            uint classVersion = tmpSizeClassVersion >> 24;
            uint expectedSerializationSize = tmpSizeClassVersion & 0xffffff;

            if (ok) ok = HPSerializable.Serialize(context, stream, save, ref tmpClassHashCode);
            // A mismatch on load clears ok, so no field is read and the size check below moves the
            // stream past this record.
            if (!save && (classVersion != MasterKeyEventDescription.StaticClassVersion || tmpClassHashCode != StaticClassHashCode)) ok = false;

			// Fields go in alphabetical order of their names, not display order; load reads the
			// same sequence, so reordering these lines changes the binary layout.
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mAfterIcon );
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mBeforeIcon );
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mCost );
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mEventName );
			if( ok ) ok = HPSerializable.Serialize( context, stream, save, ref _mNameLocalized );
			// Base class data comes last in the binary form.
			if( ok ) ok = base.Serialize(context, stream, save);

            long endOffset = stream.GetOffset();
            long serializationSize = endOffset - hpsHeaderOffset;
            if (save)
            {
                // Example: a 60-byte record gives (1 << 24) | 60 = 16777276, which overwrites the
                // placeholder at the header offset before the stream returns to the end.
                tmpSizeClassVersion = (ClassVersion << 24) | ((uint)serializationSize);
                stream.SeekAbsolute(hpsHeaderOffset);
                HPSerializable.Serialize(context, stream, save, ref tmpSizeClassVersion);
                stream.SeekAbsolute(endOffset);
            }

            // The measured size covers header plus body. If it differs from the stored size,
            // including after a rejected header, the stream is moved to where the stored size says
            // the record ends and false is returned.
            if (!save && (long)expectedSerializationSize != serializationSize)
            {
                stream.SeekAbsolute(hpsHeaderOffset + expectedSerializationSize);
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Serializes the member.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="memberName">Name of the member.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="save">if set to <c>true</c> [save].</param>
        /// <returns></returns>
        public override bool SerializeMember(HPSerializationContext context, string /*not-null*/ memberName, HPStream stream, bool save)
        {
			// Names match the public property names, not the underscore fields; any other name is
			// passed to the base class.
			if( memberName == "mAfterIcon" ) return HPSerializable.Serialize( context, stream, save, ref _mAfterIcon );
			if( memberName == "mBeforeIcon" ) return HPSerializable.Serialize( context, stream, save, ref _mBeforeIcon );
			if( memberName == "mCost" ) return HPSerializable.Serialize( context, stream, save, ref _mCost );
			if( memberName == "mEventName" ) return HPSerializable.Serialize( context, stream, save, ref _mEventName );
			if( memberName == "mNameLocalized" ) return HPSerializable.Serialize( context, stream, save, ref _mNameLocalized );
			return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Serializes the member from XML.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode /*not-null*/ node)
        {
			switch( node.Name )
			{
				case "base":
					bool baseOk = true;
					// Each child of the base element is handed to the base class, and &= keeps
					// processing after a failure.
					foreach( System.Xml.XmlNode childNode in node.ChildNodes ) baseOk &= base.SerializeMemberFromXml(context, childNode);
					return baseOk;
				case "mAfterIcon":
					mAfterIcon = node.InnerText;
					return true;
				case "mBeforeIcon":
					mBeforeIcon = node.InnerText;
					return true;
				case "mCost":
					// The element's content is parsed back to a float; SerializeToXml writes it
					// with float's default ToString.
					mCost = float.Parse(node.InnerXml);
					return true;
				case "mEventName":
					mEventName = node.InnerText;
					return true;
				case "mNameLocalized":
					mNameLocalized = node.InnerText;
					return true;
			}
			return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Serializes to XML.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns></returns>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ok = true;

            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); // Write XML reference if needed
            // Base data precedes the fields in XML, the reverse of the binary order.
            if (ok) ok = base.SerializeToXml(context, "base");
			// Null strings are written as empty elements, so they read back as empty strings
			// rather than null.
			context.XmlWriter.WriteElementString( "mAfterIcon", mAfterIcon == null ? "" : mAfterIcon );
			context.XmlWriter.WriteElementString( "mBeforeIcon", mBeforeIcon == null ? "" : mBeforeIcon );
			context.XmlWriter.WriteElementString( "mCost", mCost.ToString() );
			context.XmlWriter.WriteElementString( "mEventName", mEventName == null ? "" : mEventName );
			context.XmlWriter.WriteElementString( "mNameLocalized", mNameLocalized == null ? "" : mNameLocalized );
			context.XmlWriter.WriteEndElement();

            return ok;
        }
	}
}
