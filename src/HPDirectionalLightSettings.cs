/*
 * Holds a directional light's color, intensity, light direction and shadow-caster direction, and
 * moves them between the object, a binary stream and XML. The getters create a default color (255,
 * 255, 220) or direction (45, 0, -45) whenever the field is null. Serialize fills the same
 * defaults into the fields before it writes or reads, so the writers find objects even when a
 * field was never set. Binary order is color, direction, intensity, shadow direction, then base
 * data, inside a hash-checked record whose header carries its length. SerializeMember also follows
 * dotted paths into the nested color and vectors.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public class HPDirectionalLightSettings : HPSerializable
	{
		///////////////////////////////////////////////////////////////////////////
       	// Member variables
        private HPColor _mColor;
        private HPVector3 _mDirection;
        /// <summary>
        /// 1.3 is the starting intensity. The editor slider on mIntensity spans 0 to 2, but nothing
        /// here clamps values set in code or read from files.
        /// </summary>
        private float _mIntensity = 1.3f;
        private HPVector3 _mShadowCasterDirection;
						
		///////////////////////////////////////////////////////////////////////////
       	// Auto-generated properties
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 1853572408; }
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
            get { return 1853572408; }
        }

        [Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 0; }
        }
                    
        [Browsable(false)]
        public static string StaticFileExtension
        {
            get { return ""; }
        }
                    
        [Browsable(false)]
        public static string StaticDisplayName
        {
            get { return ""; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom-generated properties
        [Description("Color of the directional light.")]
        [DisplayName("Color")]
        [PropertySortOrder(0)]
        public HPColor mColor
        {
            // A null field, including one set to null through the setter, is replaced with the
            // default on the next read, so this getter never returns null.
            get { if (_mColor == null)
                    _mColor = new HPColor (255, 255, 220);
                  return _mColor; 
            }
            set { _mColor = value; }
        }
        [Description("Vector containing (pitch, 0, yaw) in degrees to determine source of the directional light.")]
        [DisplayName("Direction Light")]
        [PropertySortOrder(2)]
        public HPVector3 mDirection
        {
            // Same lazy default as the color. Here it is a fresh vector for each null field, so
            // the two direction properties do not share one default object.
            get { if (_mDirection == null)
                        _mDirection = new HPVector3 (45, 0, -45);
                  return _mDirection; }
            set { _mDirection = value; }
        }
        [Description("Intensity of the directional light.")]
        [DisplayName("Intensity")]
        [PropertySortOrder(1)]
        [SliderRange(0, 2, -1)]
        public float mIntensity
        {
            get { return _mIntensity; }
            set { _mIntensity = value; }
        }
        [Description("Vector containing (pitch, 0, yaw) in degrees to determine source of the directional light.")]
        [DisplayName("Direction Shadow Caster")]
        [PropertySortOrder(3)]
        public HPVector3 mShadowCasterDirection
        {
            get { if (_mShadowCasterDirection == null)
                        _mShadowCasterDirection = new HPVector3 (45, 0, -45);
                  return _mShadowCasterDirection; }
            set { _mShadowCasterDirection = value; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Serialization
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            Int64 startPosition = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            uint classVersion = StaticClassVersion << 24;
            if (result)
                result = Serialize(context, stream, save, ref classVersion);
            uint origVersion = (classVersion >> 24);
            uint origSize = (uint)(classVersion & 0x00FFFFFF);
            if (result)
                result = Serialize(context, stream, save, ref classHashCode);
            if (!save)
            {
                if (origVersion != (uint)StaticClassVersion || 
                    classHashCode != StaticClassHashCode)
                {
                    // This is the wrong version / type
                    result = false;
                }
            }
			// Same defaults as the getters, set directly on the fields. This gives Serialize an
			// object to write on save and a target on load even if no property was ever read.
			if (_mColor == null)
			    _mColor = new HPColor (255, 255, 220);
			if (_mDirection == null)
			    _mDirection = new HPVector3 (45, 0, -45);
			if (_mShadowCasterDirection == null)
			    _mShadowCasterDirection = new HPVector3 (45, 0, -45);
            // Binary order follows this sequence, not PropertySortOrder, which puts intensity
            // second in the editor. Load must read in exactly this order.
            if (result)
                result = Serialize(context, stream, save, ref _mColor);
            if (result)
                result = Serialize(context, stream, save, ref _mDirection);
            if (result)
                result = Serialize(context, stream, save, ref _mIntensity);
            if (result)
                result = Serialize(context, stream, save, ref _mShadowCasterDirection);
            if (result)
                result = base.Serialize(context, stream, save);
            Int64 endPosition = stream.GetOffset();
            ulong bytesWritten = (ulong)(endPosition - startPosition);
            if (save)
            {
                // The low 24 bits cover the header, hash, all four members and the base data. For
                // example, a 40-byte total at version 0 is stored as 0x00000028.
                classVersion = ((uint)ClassVersion << 24) | ((uint)bytesWritten);
                stream.SeekAbsolute(startPosition);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(endPosition);
            }
            // Any failed step leaves bytesWritten different from origSize. The stream is then
            // moved to the stored end of the record and false is returned.
            if (!save && ((ulong)origSize != bytesWritten))
            {
                stream.SeekAbsolute(startPosition + (int)origSize);
                result = false;
            }
            return result;
        }

        public override bool SerializeMember(HPSerializationContext context, 
                                             string memberName, 
                                             HPStream stream, 
                                             bool save)
        {
			if (memberName == "mColor")
                return Serialize(context, stream, save, ref _mColor);
			// Dotted names reach inside the nested objects. Substring(7) strips the 7-character
			// prefix mColor., so mColor.X is handed to the color as X. Going through the property
			// first replaces a null color with the default.
			if (memberName.StartsWith("mColor."))
			    return mColor.SerializeMember(context, memberName.Substring(7), stream, save);
            if (memberName == "mDirection")
                return Serialize(context, stream, save, ref _mDirection);
			// 11 is the length of mDirection., and the exact-name check above is tried before this
			// prefix check.
			if (memberName.StartsWith("mDirection."))
			    return mDirection.SerializeMember(context, memberName.Substring(11), stream, save);
            if (memberName == "mIntensity")
                return Serialize(context, stream, save, ref _mIntensity);
            if (memberName == "mShadowCasterDirection")
                return Serialize(context, stream, save, ref _mShadowCasterDirection);
			// 23 is the length of mShadowCasterDirection. A name matching no branch goes to the
			// base class.
			if (memberName.StartsWith("mShadowCasterDirection."))
			    return mShadowCasterDirection.SerializeMember(context, memberName.Substring(23), stream, save);

            // Ok, couldn't find a local member, so call the parent
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
			switch (node.Name)
            {
                case "base":
                    {
                        bool result = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return result;
                    }
                case "mColor":
                    // The nested element is read as an HPColor and cast. The setter then replaces
                    // whatever color was held, default or not.
                    mColor = (HPColor) (HPSerializable.SerializeObjectFromXml(context, node, "HPColor"));
                    return true;
                case "mDirection":
                    mDirection = (HPVector3) (HPSerializable.SerializeObjectFromXml(context, node, "HPVector3"));
                    return true;
                case "mIntensity":
                    // Single.Parse uses the current culture, and so does the ToString that writes
                    // this value. A file written where the decimal separator is a comma holds 1,3,
                    // which would not read back as 1.3 under a culture using a point.
                    mIntensity = Single.Parse (node.InnerXml);
                    return true;
                case "mShadowCasterDirection":
                    mShadowCasterDirection = (HPVector3) (HPSerializable.SerializeObjectFromXml(context, node, "HPVector3"));
                    return true;
            };
            // Ok, not found, try the base class
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			    context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			result = result && base.SerializeToXml(context, "base");
			// The getter supplies a default whenever the field is null, so this element is written
			// even for a color that was never set.
			if (mColor != null)
            {
                HPSerializable.SerializeObjectToXml(context, mColor, "mColor");
            }
			if (mDirection != null)
            {
                HPSerializable.SerializeObjectToXml(context, mDirection, "mDirection");
            }
			// Written as plain text between the two direction elements. The reader's switch
			// matches it by element name.
			context.XmlWriter.WriteElementString("mIntensity", mIntensity.ToString());
			if (mShadowCasterDirection != null)
            {
                HPSerializable.SerializeObjectToXml(context, mShadowCasterDirection, "mShadowCasterDirection");
            }
            context.XmlWriter.WriteEndElement();
            return result;
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom segment
	}
}
