/*
 * Describes one layer of placed objects and saves and loads it in binary and XML. The layer holds
 * a list of candidate object descriptions, a mask file name, a density, normal tracking, pitch
 * randomness, scale variation and a random seed. The binary path writes a header of version, size
 * and class hash. It then writes the seven fields in a fixed order, then the base class's data,
 * and patches the size into the header once the block is complete. The XML path writes the base
 * members first, then one element per field, with the list written as nested objects. Reading
 * dispatches on the element name and parses the text back into each field.
 */
using System; using System.Collections.Generic; using System.Text;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// The layer's placement settings live in the fields below. Each field is exposed through a
    /// property with editor attributes, and the three serialization paths address them by their
    /// property names.
    /// </summary>
    public class TDOLayerDescription : HPSerializable
    {
        /// <summary>
        /// The list starts empty rather than null, so code that adds to it needs no null check on a
        /// new instance.
        /// </summary>
        private SerializableList<TDODescription> _mObjectDescriptions = new SerializableList<TDODescription>();
        private float _mDensity;
        private string _mMaskFileName;
        private float _mNormalTracking;
        private float _mPitchRandomness;
        /// <summary>
        /// Every new instance gets its own seed from HPSerializable.RandomUInt32. A binary or XML
        /// load then replaces it with the stored value.
        /// </summary>
        private uint _mRandomSeed = HPSerializable . RandomUInt32();
        private float _mScaleVariation;
    
        [System.ComponentModel.Browsable  (false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  int StaticClassHashCode
        {
            get { return -607683865; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  uint StaticClassVersion
        {
            get { return 0; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  string StaticFileExtension
        {
            get { return ""; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  string StaticDisplayName
        {
            get { return ""; }
        }
    
        [ System.ComponentModel.Description("The number of objects per square kilometer (when the mask is fulll white)")]
        [ System.ComponentModel.DisplayName("Density")]
        [ PropertySortOrder(2)]
        public float mDensity
        {
            get { return _mDensity; }
            set { _mDensity = value; }
        }
    
        [ FileFilter("Mask image format (*.mask)|*.mask")]
        [ SubAssetProperty(true)]
        [ System.ComponentModel.Description("File name of the image file defining where this channel is visible.")]
        [ System.ComponentModel.DisplayName("Mask File")]
        [ PropertySortOrder(0)]
        public string mMaskFileName
        {
            get { return _mMaskFileName; }
            set { _mMaskFileName = value; }
        }
    
        [ SliderRange(0.0f, 100.0f, 2)]
        [ System.ComponentModel.Description("A value of 0 will use Z Up; a value of 100 will use terrain normals.")]
        [ System.ComponentModel.DisplayName("Normal Tracking")]
        [ PropertySortOrder(4)]
        public float mNormalTracking
        {
            get { return _mNormalTracking; }
            set { _mNormalTracking = value; }
        }
    
        [ System.ComponentModel.Description("The list of objects in the placement group.  They each have a probability of showing up on the map.")]
        [ System.ComponentModel.DisplayName("Potential Objects")]
        [ PropertySortOrder(1)]
        public SerializableList<TDODescription> mObjectDescriptions
        {
            get { return _mObjectDescriptions; }
            set { _mObjectDescriptions = value; }
        }
    
        [ SliderRange(0.0f, 100.0f, 2)]
        [ System.ComponentModel.Description("A value of 0 will be upright; a value of 100 will be completely random.")]
        [ System.ComponentModel.DisplayName("Pitch Randomness")]
        [ PropertySortOrder(5)]
        public float mPitchRandomness
        {
            get { return _mPitchRandomness; }
            set { _mPitchRandomness = value; }
        }
    
        [ System.ComponentModel.Description("The random seed used for this placement group.")]
        [ System.ComponentModel.DisplayName("Seed for potential objects")]
        [ PropertySortOrder(6)]
        public uint mRandomSeed
        {
            get { return _mRandomSeed; }
            set { _mRandomSeed = value; }
        }
    
        [ SliderRange(0.0f, 200.0f, 2)]
        [ System.ComponentModel.Description("")]
        [ System.ComponentModel.DisplayName("Scale variation %")]
        [ PropertySortOrder(3)]
        public float mScaleVariation
        {
            get { return _mScaleVariation; }
            set { _mScaleVariation = value; }
        }
    
        /// <summary>
        /// The same call sequence writes when save is true and reads when it is false. The save
        /// order and the load order are therefore always identical.
        /// </summary>
        protected  override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
    
            long lStartOffset = stream.GetOffset();
            int expectedClassHash = StaticClassHashCode;
            // The version sits in the top 8 bits and the size in the low 24 bits. When saving,
            // this first write is only a placeholder, because the size is not known yet.
            uint combinedClassInfo = StaticClassVersion << 24;
            if (success) success = Serialize(context, stream, save, ref combinedClassInfo);
            uint loadedClassVersion = combinedClassInfo >> 24;
            uint loadedClassSize = combinedClassInfo & 0xFFFFFF;
            if (success) success = Serialize(context, stream, save, ref expectedClassHash);
            // A stored version or hash that does not match this class fails the load. All field
            // reads below are then skipped, because each one is guarded by success.
            if (!save)
            {
                if ( loadedClassVersion != StaticClassVersion || expectedClassHash != StaticClassHashCode )
                {
                    success = false;
                }
            }
    
            // The list is created if it is null, so the list step below always has an object to
            // write from or read into.
            if ( _mObjectDescriptions == null )
            {
                _mObjectDescriptions = new SerializableList<TDODescription>();
            }
            // The field order here is the binary layout: density, mask, normal tracking, object
            // list, pitch, seed, scale, then the base class. Reordering these calls changes where
            // each value sits in the block.
            if (success) success = Serialize(context, stream, save, ref _mDensity);
            if (success) success = Serialize(context, stream, save, ref _mMaskFileName);
            if (success) success = Serialize(context, stream, save, ref _mNormalTracking);
            if (success) success = Serialize(context, stream, save, ref _mObjectDescriptions);
            if (success) success = Serialize(context, stream, save, ref _mPitchRandomness);
            if (success) success = Serialize(context, stream, save, ref _mRandomSeed);
            if (success) success = Serialize(context, stream, save, ref _mScaleVariation);
    
            if (success) success = base.Serialize(context, stream, save);
    
            long lEndOffset = stream.GetOffset();
    
            long loadedByteSize = lEndOffset - lStartOffset;
            // After everything is written, the header is rewritten with the real byte count. For
            // example, version 0 and 120 bytes give 0x00000078. The stream then returns to the end
            // of the block.
            if (save)
            {
                combinedClassInfo = (ClassVersion << 24) | ((uint)loadedByteSize);
                stream.SeekAbsolute(lStartOffset);
                Serialize(context, stream, true, ref combinedClassInfo); 
                stream.SeekAbsolute(lEndOffset);
            }
            // A size that disagrees with the bytes actually read fails the load. The stream is
            // first moved to start plus the stored size, so the following data is read from the
            // right place.
            if (!save)
            {
                if ((long)loadedClassSize != loadedByteSize)
                {
                    stream.SeekAbsolute(lStartOffset + loadedClassSize);
                    success = false;
                }
            }
            return success;
        }
    
        #region MemberSerialize
        /// <summary>
        /// SerializeMember reads or writes one field by name, using the same per-field call as the
        /// full Serialize. Any unmatched name goes to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mDensity")
            {
                return Serialize(context, stream, save, ref _mDensity);
            }
            else if (memberName == "mMaskFileName")
            {
                return Serialize(context, stream, save, ref _mMaskFileName);
            }
            else if (memberName == "mNormalTracking")
            {
                return Serialize(context, stream, save, ref _mNormalTracking);
            }
            else if (memberName == "mObjectDescriptions")
            {
                return Serialize(context, stream, save, ref _mObjectDescriptions);
            }
            else if (memberName == "mPitchRandomness")
            {
                return Serialize(context, stream, save, ref _mPitchRandomness);
            }
            else if (memberName == "mRandomSeed")
            {
                return Serialize(context, stream, save, ref _mRandomSeed);
            }
            else if (memberName == "mScaleVariation")
            {
                return Serialize(context, stream, save, ref _mScaleVariation);
            }
            else
            {
                return base.SerializeMember(context, memberName, stream, save);
            }
        }
        #endregion MemberSerialize
    
        #region XmlSerialize
        protected  override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch ( node.Name )
            {
            case "base":
            {
                // The base element wraps the base class's members. Each child is passed to the
                // base, all children are tried even after a failure, and the result is false if
                // any of them failed.
                bool success = true;
                foreach ( XmlNode child in node.ChildNodes )
                {
                    success &= base.SerializeMemberFromXml(context, child);
                }
                return success;
            }    
            case "mDensity":
            {
                // float.Parse throws on empty or malformed text instead of returning false. It
                // reads with the current culture, just as ToString writes in SerializeToXml.
                mDensity = float.Parse(node.InnerXml);
                return true;
            }
            case "mMaskFileName":
            {
                mMaskFileName = node.InnerText;
                return true;
            }
            case "mNormalTracking":
            {
                mNormalTracking = float.Parse(node.InnerXml);
                return true;
            }
            case "mObjectDescriptions":
            {
                // The XML list replaces the whole current list rather than adding to it. When no
                // list element is present, this case does not run and the existing list is kept.
                mObjectDescriptions = new SerializableList<TDODescription>();
                foreach ( System.Xml.XmlNode child in node.ChildNodes )
                {
                    // Each child element is rebuilt as an object, with no type name passed, and
                    // cast to TDODescription.
                    mObjectDescriptions.Add((TDODescription)HPSerializable.SerializeObjectFromXml(context, child, null));
                }
                return true;
            }
            case "mPitchRandomness":
            {
                mPitchRandomness = float.Parse(node.InnerXml);
                return true;
            }
            case "mRandomSeed":
            {
                // uint.Parse accepts only an unsigned number. A negative value or one above
                // 4294967295 throws an exception.
                mRandomSeed = uint.Parse(node.InnerXml);
                return true;
            }
            case "mScaleVariation":
            {
                mScaleVariation = float.Parse(node.InnerXml);
                return true;
            }
            }
            return base.SerializeMemberFromXml(context, node);
        }
    
        /// <summary>
        /// Produces one element named nodeName. It contains the base members, the fields in the
        /// same order as the binary layout, and the object list nested as child objects.
        /// </summary>
        protected  override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
    
            context.XmlWriter.WriteStartElement(nodeName);
            if ( RefCount > 1 )
            {
                // Objects that have more than one reference carry their Xref as an attribute.
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
    
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mDensity", mDensity.ToString());
            // A null mask name is written as empty text, so reading it back gives an empty string,
            // not null.
            context.XmlWriter.WriteElementString("mMaskFileName", mMaskFileName == null ? "" : mMaskFileName);
            context.XmlWriter.WriteElementString("mNormalTracking", mNormalTracking.ToString());
            // The list element is left out when the list is null or empty. On load, an omitted
            // element leaves whatever list the object already has.
            if ( mObjectDescriptions != null && mObjectDescriptions.Count > 0 )
            {
                context.XmlWriter.WriteStartElement("mObjectDescriptions");
                foreach ( TDODescription sub2_mObjectDescriptions in mObjectDescriptions )
                {
                    // Each list entry becomes an element named after its runtime type, so a
                    // subclass entry is written under its own class name.
                    HPSerializable.SerializeObjectToXml(context, sub2_mObjectDescriptions, sub2_mObjectDescriptions.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mPitchRandomness", mPitchRandomness.ToString());
            context.XmlWriter.WriteElementString("mRandomSeed", mRandomSeed.ToString());
            context.XmlWriter.WriteElementString("mScaleVariation", mScaleVariation.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion XmlSerialize
    }
}
