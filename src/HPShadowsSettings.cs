/*
 * Holds shadow settings (two enable flags, four tuning numbers and the world min and max corners
 * of a volume) and moves them between memory and two storage formats. Serialize reads or writes a
 * binary record: a packed header word, the class hash code, the fields in a fixed order, then the
 * base class data, with the header patched afterwards to hold the real length. SerializeToXml and
 * SerializeMemberFromXml do the same job element by element, and SerializeMember reaches one field
 * by name, including dotted paths into either corner.
 */
using System;
using System.ComponentModel;
using System.Xml;


namespace DRARORO
{
	#region Serialized Classes

    /// <summary>
    /// Each public property wraps one private field, and the attributes on it describe how it is
    /// labelled and ordered when shown for editing.
    /// </summary>
    public class HPShadowsSettings : HPSerializable 
    {
		#region Constructor/Destructor


		#endregion

		#region Private Members

        /// <summary>
        /// These initial values stay in place whenever a load or edit does not touch the field.
        /// </summary>
        private float _mObjectsEpsilon = 0.0001f;
        private float _mObjectsViewScale = 1.0f;
        private float _mPower = 4.0f;
        private float _mShadowFadeMulitplier = 4.0f;
        private bool _mShadowsEnabled = true;
        private bool _mWarpedShadowsEnabled = true;
        /// <summary>
        /// Both corners can be null until first read, because the getters and Serialize create zero
        /// vectors on demand.
        /// </summary>
        private HPVector3 _mWorldMax;
        private HPVector3 _mWorldMin;
		#endregion

		#region	Public Properties
        /// <summary>
        /// PropertySortOrder values run from 0 to 7 across the eight properties, so Shadows Enabled
        /// sorts first and the two corners sort last, min before max.
        /// </summary>
        [Description("Epsilon value used in the variance shadow map calculation for object shadows.")]
        [DisplayName("Objects Epsilon")]
        [PropertySortOrder(1)]
        public  float               mObjectsEpsilon
        { 
            get{ return _mObjectsEpsilon; }
            set{ _mObjectsEpsilon = value; }
        }
        /// <summary>
        /// SliderRange only gives display bounds of 0 to 10; the setter stores any float unchanged,
        /// including values outside that range.
        /// </summary>
        [Description("Scale factor applied to the object shadows view frustum.")]
        [DisplayName("Objects View Scale")]
        [SliderRange(0.0f, 10.0f,-1)]
        [PropertySortOrder(3)]
        public  float               mObjectsViewScale
        { 
            get{ return _mObjectsViewScale; }
            set{ _mObjectsViewScale = value; }
         }
        [SliderRange(0.0f, 10.0f,-1)]
        [DisplayName("Power")]
        [Description("Power used in the variance shadow map calculation.")]
        [PropertySortOrder(2)]
        public  float               mPower
        { 
            get{ return _mPower; }
            set{ _mPower = value; }
         }
        [Description("Scale factor applied when fading out the object shadows.")]
        [DisplayName("Shadow Fade Multiplier")]
        [SliderRange(0.0f, 10.0f,-1)]
        [PropertySortOrder(4)]
        public  float               mShadowFadeMulitplier
        { 
            get{ return _mShadowFadeMulitplier; }
            set{ _mShadowFadeMulitplier = value; }
        }
        [Description("Toggle shadows on and off.")]
        [PropertySortOrder(0)]
        [DisplayName("Shadows Enabled")]
        public  bool                mShadowsEnabled
        { 
            get{ return _mShadowsEnabled; }
            set{ _mShadowsEnabled = value; }
        }
        [DisplayName("Use view-warped shadows")]
        [PropertySortOrder(5)]
        [Description("Use perpsective space adjusted shadows.")]
        public  bool                mWarpedShadowsEnabled
        { 
            get{ return _mWarpedShadowsEnabled; }
            set{ _mWarpedShadowsEnabled = value; }
        }
        [DisplayName("Shadow Frustrum World Max")]
        [Description("Maximum corner of the shadow frustrum volume.")]
        [PropertySortOrder(7)]
        public  HPVector3           mWorldMax
        { 
            get 
            { 
                // Reading creates and keeps a zero vector when the field is null, so callers such
                // as SerializeMember can dereference the result directly.
                if( null == _mWorldMax )
                    _mWorldMax = new HPVector3(0.0f, 0.0f, 0.0f);
                return _mWorldMax;
            }
            // Null is accepted here; the next read of the property replaces it with a fresh zero
            // vector.
            set{ _mWorldMax = value; }
        }
        [DisplayName("Shadow Frustrum World Min")]
        [Description("Minimum corner of the shadow frustrum volume.")]
        [PropertySortOrder(6)]
        public  HPVector3           mWorldMin
        { 
            get 
            { 
                if( null == _mWorldMin )
                    _mWorldMin = new HPVector3(0.0f, 0.0f, 0.0f);
                return _mWorldMin; 
            }
            set{ _mWorldMin = value; }
        }

		#endregion

		#region Public Static Properties



		#endregion

		#region Private Functions



		#endregion

		#region Public Functions


		#endregion

		#region Protected Functions
        [Browsable(false)]
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool 	success = true;
            // The start offset is taken before the header, so the measured length covers the
            // header word, the hash code, the fields and the base data.
            long 	position = stream.GetOffset();
            int 	tempClassHashCode = StaticClassHashCode;
            // The version goes in the top 8 bits and the size in the low 24 bits. On save the size
            // is still 0 here, and that placeholder is overwritten later.
            uint 	tempVersion = ((StaticClassVersion << 24));
            if (success) { success &= Serialize(context, stream, save, ref tempVersion); }
            uint classVersion = (tempVersion >> 24);
            // On load these split the stored word back apart; for example, 0x00000028 gives
            // version 0 and a record size of 40 bytes.
            uint desiredSize = (tempVersion & 0x00ffffff);
            if (success) { success &= Serialize(context, stream, save, ref tempClassHashCode); }
            if (false == save)
            {
                // A version or hash mismatch marks failure, so the field reads below are skipped,
                // and the size check at the end then moves the stream past the stored record.
                if ((classVersion != StaticClassVersion) || (tempClassHashCode != StaticClassHashCode)) { success = false; }
            }
            // These guarantee that the serializer is never handed a null corner by reference.
            if (null == _mWorldMax) { _mWorldMax = new HPVector3(0.0f, 0.0f, 0.0f); }
            if (null == _mWorldMin) { _mWorldMin = new HPVector3(0.0f, 0.0f, 0.0f); }
            // Fields must be read in the same order they were written, so reordering or inserting
            // a line here breaks records saved earlier.
            if (success) { success &= Serialize(context, stream, save, ref _mObjectsEpsilon); }
            if (success) { success &= Serialize(context, stream, save, ref _mObjectsViewScale); }
            if (success) { success &= Serialize(context, stream, save, ref _mPower); }
            if (success) { success &= Serialize(context, stream, save, ref _mShadowFadeMulitplier); }
            if (success) { success &= Serialize(context, stream, save, ref _mShadowsEnabled); }
            if (success) { success &= Serialize(context, stream, save, ref _mWarpedShadowsEnabled); }
            if (success) { success &= Serialize(context, stream, save, ref _mWorldMax); }
            if (success) { success &= Serialize(context, stream, save, ref _mWorldMin); }
            // Base class data sits inside this record, after this class's own fields, and counts
            // toward the same length.
            if (success) { success &= base.Serialize(context, stream, save); }
            long endPosition = stream.GetOffset();
            long length = (endPosition - position);
            if (true == save)
            {
                // The length fills only the low 24 bits, so a record must stay under 16,777,216
                // bytes to read back with its true size.
                tempVersion = (((ClassVersion << 24)) | (uint)(length));
                // The header is rewritten at the recorded start, and the stream then returns to
                // the end so the caller's next write follows this record.
                stream.SeekAbsolute(position);
                Serialize(context, stream, save, ref tempVersion);
                stream.SeekAbsolute(endPosition);
            }
            // When the bytes consumed differ from the stored size, the stream is moved to where
            // the stored record ends, so a caller can carry on reading the data after it even
            // though this load failed.
            if ((false == save) && ((long)desiredSize != length))
            {
                stream.SeekAbsolute(position + (long)desiredSize);
                success = false;
            }
            return success;
        }

        [Browsable(false)]
        public override bool SerializeMember(HPSerializationContext context, String memberName, HPStream stream, bool save)
        {
            // Names must match exactly. Unknown names go to the base class, and its result is
            // returned unchanged.
            if ("mObjectsEpsilon" == memberName) { return Serialize(context, stream, save, ref _mObjectsEpsilon); }
            if ("mObjectsViewScale" == memberName) { return Serialize(context, stream, save, ref _mObjectsViewScale); }
            if ("mPower" == memberName) { return Serialize(context, stream, save, ref _mPower); }
            if ("mShadowFadeMulitplier" == memberName) { return Serialize(context, stream, save, ref _mShadowFadeMulitplier); }
            if ("mShadowsEnabled" == memberName) { return Serialize(context, stream, save, ref _mShadowsEnabled); }
            if ("mWarpedShadowsEnabled" == memberName) { return Serialize(context, stream, save, ref _mWarpedShadowsEnabled); }
            if ("mWorldMax" == memberName) { return Serialize(context, stream, save, ref _mWorldMax); }
            // The 10-character prefix "mWorldMax." is removed, so "mWorldMax.<rest>" hands
            // "<rest>" to the corner vector. Going through the property ensures the vector exists
            // first.
            if (memberName.StartsWith("mWorldMax.")) { return mWorldMax.SerializeMember(context, memberName.Substring(10), stream, save); }
            if ("mWorldMin" == memberName) { return Serialize(context, stream, save, ref _mWorldMin); }
            if (memberName.StartsWith("mWorldMin.")) { return mWorldMin.SerializeMember(context, memberName.Substring(10), stream, save); }
            return base.SerializeMember(context, memberName, stream, save);
        }


        [Browsable(false)]
        protected override bool SerializeMemberFromXml( HPSerializationContext context, XmlNode node )
        {
            bool success;
            // Dispatch is on the element name. The "base" element passes each child to the base
            // class and combines the results, while field elements return true as soon as they are
            // set.
            switch (node.Name)
            {
            case "base":
                success = true;
                foreach (XmlNode innerNode in node.ChildNodes)
                {
                    success &= base.SerializeMemberFromXml(context, innerNode);
                }
                break;
            
            
            case "mObjectsEpsilon":
                // float.Parse and the ToString calls in SerializeToXml both use the current
                // culture, so a file reads back as written only under a compatible number format.
                // Malformed text throws instead of returning false.
                this.mObjectsEpsilon = float.Parse(node.InnerXml);
                return true;
            case "mObjectsViewScale":
                this.mObjectsViewScale = float.Parse(node.InnerXml);
                return true;
            case "mPower":
                this.mPower = float.Parse(node.InnerXml);
                return true;
            case "mShadowFadeMulitplier":
                this.mShadowFadeMulitplier = float.Parse(node.InnerXml);
                return true;
            case "mShadowsEnabled":
                this.mShadowsEnabled = bool.Parse(node.InnerXml);
                return true;
            case "mWarpedShadowsEnabled":
                this.mWarpedShadowsEnabled = bool.Parse(node.InnerXml);
                return true;
            case "mWorldMax":
                // The generic object reader is told to build an HPVector3, and the cast throws if
                // something else comes back.
                this.mWorldMax = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
                return true;
            case "mWorldMin":
                this.mWorldMin = (HPVector3)HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
                return true;
            
            
            
            
            
            default:    
                return base.SerializeMemberFromXml( context, node );
            }
            // Only the "base" case reaches this line, because every other case returns directly.
            return success;

        }
        [Browsable(false)]
        protected override bool SerializeToXml( HPSerializationContext context, String nodeName )
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount is above 1.
            if (1 < RefCount)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            // Base data goes into a child element named "base", which is the same name
            // SerializeMemberFromXml routes back to the base class.
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mObjectsEpsilon", mObjectsEpsilon.ToString());
            context.XmlWriter.WriteElementString("mObjectsViewScale", mObjectsViewScale.ToString());
            context.XmlWriter.WriteElementString("mPower", mPower.ToString());
            context.XmlWriter.WriteElementString("mShadowFadeMulitplier", mShadowFadeMulitplier.ToString());
            context.XmlWriter.WriteElementString("mShadowsEnabled", mShadowsEnabled.ToString());
            context.XmlWriter.WriteElementString("mWarpedShadowsEnabled", mWarpedShadowsEnabled.ToString());
            if (null != mWorldMax)
            {
                HPSerializable.SerializeObjectToXml(context, mWorldMax, "mWorldMax");
            }
            if (null != mWorldMin)
            {
                HPSerializable.SerializeObjectToXml(context, mWorldMin, "mWorldMin");
            }
            context.XmlWriter.WriteEndElement();
            return success;
        }
        /// <summary>
        /// Serialize compares the stored hash with StaticClassHashCode, so this value and that
        /// static property must stay equal.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode {
            get {
                return -963277907;
            }
        }
        /// <summary>
        /// This version is placed in the top byte of the saved header. On load it is checked
        /// against StaticClassVersion, so records written under another version fail to load.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion {
            get {
                return 0;
            }
        }
        [Browsable(false)]
        public override string FileExtension {
            get {
                return "";
            }
        }
        [Browsable(false)]
        public override string DisplayName {
            get {
                return "";
            }
        }
        /// <summary>
        /// The static copies let Serialize check incoming records without virtual dispatch, and
        /// they must match the instance overrides above.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode {
            get {
                return -963277907;
            }
        }
        [Browsable(false)]
        public static uint StaticClassVersion {
            get {
                return 0;
            }
        }

        [Browsable(false)]
        public static String StaticFileExtension {
            get {
                return "";
            }
        }
        [Browsable(false)]
        public static String StaticDisplayName {
            get {
                return "";
            }
        }

		#endregion
    };
	#endregion
}
