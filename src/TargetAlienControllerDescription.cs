/*
 * Adds reticle and aura settings to a special weapon controller description: an aura refresh rate,
 * a reticle colour, a screen size and a texture file. It saves and loads them in binary and XML.
 * The binary path writes a header of version, size and class hash, then the four own fields, then
 * the base class's data, and finally patches the real size into the header. The colour is a nested
 * object. It can be reached as a whole, or by a dotted member name passed through to the colour's
 * own SerializeMember. XML writes the base members inside a base element, then one element per
 * field, and reading dispatches on element names.
 */
using System; using System.Collections.Generic; using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// This class's stored version constant is 1. A binary load fails unless the stored version
    /// matches it exactly.
    /// </summary>
    public class TargetAlienControllerDescription : SpecialWeaponControllerDescription
    {
        /// <summary>
        /// New instances start with a refresh rate of 1.0 and a reticle screen size of 0.1.
        /// </summary>
        private float _mTargetAuraRefreshRate = 1.0f;
        private HPColor _mTargetReticleColor;
        private float _mTargetReticleScreenSize = 0.1f;
        private string _mTargetReticleTexture;
    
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
            get { return 29250847; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  uint StaticClassVersion
        {
            get { return 1; }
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
    
        [ System.ComponentModel.Description("Rate at which target hit aura is updated.")]
        [ System.ComponentModel.DisplayName("Target aura refresh rate")]
        [ PropertySortOrder(0)]
        public float mTargetAuraRefreshRate
        {
            get { return _mTargetAuraRefreshRate; }
            set { _mTargetAuraRefreshRate = value; }
        }
    
        [ System.ComponentModel.Description("Target reticle color applied to texture.")]
        [ System.ComponentModel.DisplayName("Target reticle color.")]
        [ PropertySortOrder(3)]
        public HPColor mTargetReticleColor
        {
            get
            { 
                // The colour is created on first read as opaque white (1,1,1,1). This getter
                // therefore never returns null.
                if ( _mTargetReticleColor == null )
                {
                    _mTargetReticleColor = new HPColor(1.0f, 1.0f, 1.0f, 1.0f);
                }
                return _mTargetReticleColor;
            }
            set { _mTargetReticleColor = value; }
        }
    
        [ System.ComponentModel.Description("Size in screen space of reticle in range [0.0-1.0].")]
        [ System.ComponentModel.DisplayName("Target reticle screen size")]
        [ PropertySortOrder(2)]
        public float mTargetReticleScreenSize
        {
            get { return _mTargetReticleScreenSize; }
            set { _mTargetReticleScreenSize = value; }
        }
    
        [ FileFilter("Image File ( *.png )|*.png")]
        [ SubAssetProperty(true)]
        [ System.ComponentModel.Description("Filenames of target reticle texture.")]
        [ System.ComponentModel.DisplayName("TargetReticleTexture")]
        [ PropertySortOrder(1)]
        public string mTargetReticleTexture
        {
            get { return _mTargetReticleTexture; }
            set { _mTargetReticleTexture = value; }
        }
    
        /// <summary>
        /// The call sequence below both writes (save true) and reads (save false), so the two
        /// directions share one layout.
        /// </summary>
        protected  override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
    
            long lStartOffset = stream.GetOffset();
            int expectedClassHash = StaticClassHashCode;
            // The version goes into the top 8 bits, with the low 24 left for the size. With
            // version 1 a 64-byte block is finally stored as 0x01000040.
            uint combinedClassInfo = StaticClassVersion << 24;
            if (success) success = Serialize(context, stream, save, ref combinedClassInfo);
            uint loadedClassVersion = combinedClassInfo >> 24;
            uint loadedClassSize = combinedClassInfo & 0xFFFFFF;
            if (success) success = Serialize(context, stream, save, ref expectedClassHash);
            // A mismatched version or hash sets success to false. Because every later step checks
            // success, no fields are read.
            if (!save)
            {
                if ( loadedClassVersion != StaticClassVersion || expectedClassHash != StaticClassHashCode )
                {
                    success = false;
                }
            }
    
            // A null colour is replaced with opaque white before the colour step. The colour call
            // below therefore always has an object to write from or read into.
            if ( _mTargetReticleColor == null )
            {
                _mTargetReticleColor = new HPColor(1.0f, 1.0f, 1.0f, 1.0f);
            }
            // The layout is aura rate, colour, screen size, texture, then the base class. Loading
            // reads them back in exactly this order.
            if (success) success = Serialize(context, stream, save, ref _mTargetAuraRefreshRate);
            if (success) success = Serialize(context, stream, save, ref _mTargetReticleColor);
            if (success) success = Serialize(context, stream, save, ref _mTargetReticleScreenSize);
            if (success) success = Serialize(context, stream, save, ref _mTargetReticleTexture);
    
            if (success) success = base.Serialize(context, stream, save);
    
            long lEndOffset = stream.GetOffset();
    
            long loadedByteSize = lEndOffset - lStartOffset;
            // When saving, the stream goes back to the block start, rewrites the header with the
            // measured size, and returns to the end.
            if (save)
            {
                combinedClassInfo = (ClassVersion << 24) | ((uint)loadedByteSize);
                stream.SeekAbsolute(lStartOffset);
                Serialize(context, stream, true, ref combinedClassInfo); 
                stream.SeekAbsolute(lEndOffset);
            }
            if (!save)
            {
                // A stored size that differs from the bytes consumed fails the load. The stream
                // skips to start plus the stored size so reading can continue after this block.
                if ((long)loadedClassSize != loadedByteSize)
                {
                    stream.SeekAbsolute(lStartOffset + loadedClassSize);
                    success = false;
                }
            }
            return success;
        }
    
        #region MemberSerialize
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mTargetAuraRefreshRate")
            {
                return Serialize(context, stream, save, ref _mTargetAuraRefreshRate);
            }
            else if (memberName == "mTargetReticleColor")
            {
                return Serialize(context, stream, save, ref _mTargetReticleColor);
            }
            else if (memberName.StartsWith("mTargetReticleColor."))
            {
                return mTargetReticleColor.SerializeMember(context, memberName.Substring(20), stream, save);
            }
            else if (memberName == "mTargetReticleScreenSize")
            {
                return Serialize(context, stream, save, ref _mTargetReticleScreenSize);
            }
            else if (memberName == "mTargetReticleTexture")
            {
                return Serialize(context, stream, save, ref _mTargetReticleTexture);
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
            // Children of the base element are passed one by one to the base class. A failure in
            // one child does not stop the others, but it makes the result false.
            case "base":
            {
                bool success = true;
                foreach ( XmlNode child in node.ChildNodes )
                {
                    success &= base.SerializeMemberFromXml(context, child);
                }
                return success;
            }    
            case "mTargetAuraRefreshRate":
            {
                // The number is parsed with the current culture, the same one ToString uses when
                // the element is written.
                mTargetAuraRefreshRate = float.Parse(node.InnerXml);
                return true;
            }
            case "mTargetReticleColor":
            {
                // The colour element is rebuilt as an HPColor object and replaces the current
                // colour.
                mTargetReticleColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                return true;
            }
            case "mTargetReticleScreenSize":
            {
                mTargetReticleScreenSize = float.Parse(node.InnerXml);
                return true;
            }
            case "mTargetReticleTexture":
            {
                mTargetReticleTexture = node.InnerText;
                return true;
            }
            }
            return base.SerializeMemberFromXml(context, node);
        }
    
        /// <summary>
        /// Writes one element named nodeName containing the base members and then the four own
        /// fields, in the same order as the binary layout.
        /// </summary>
        protected  override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
    
            context.XmlWriter.WriteStartElement(nodeName);
            if ( RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
    
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mTargetAuraRefreshRate", mTargetAuraRefreshRate.ToString());
            if ( mTargetReticleColor != null )
            {
                HPSerializable.SerializeObjectToXml(context, mTargetReticleColor, "mTargetReticleColor");
            }
            context.XmlWriter.WriteElementString("mTargetReticleScreenSize", mTargetReticleScreenSize.ToString());
            // A null texture name is written as empty text and comes back as an empty string.
            context.XmlWriter.WriteElementString("mTargetReticleTexture", mTargetReticleTexture == null ? "" : mTargetReticleTexture);
            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion XmlSerialize
    }
}
