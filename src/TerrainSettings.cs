/*
 * Holds the terrain display settings and saves and loads them in binary and XML. It covers a
 * visibility switch, two LOD switch distances, two blend ranges and two maximum height deltas. The
 * binary path writes a header of version, size and class hash, then the seven fields in a fixed
 * order, then the base class's data. It then goes back to record the block's real size in the
 * header. The XML path writes the base members inside a base element, then one text element per
 * field. Reading parses each element back into its field, and SerializeMember reaches one field by
 * name.
 */
using System; using System.Collections.Generic; using System.Text;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Linq;

namespace DRARORO
{
     /// <summary>
     /// All seven settings are plain values with defaults. They are exposed as properties with
     /// editor attributes and serialized under their property names.
     /// </summary>
     public class TerrainSettings : HPSerializable
    {
        /// <summary>
        /// By default, full detail ends at 75 and medium at 150, and each change is blended over
        /// 50. The height delta limits are 10 for the highest LOD and 15 for the medium LOD.
        /// </summary>
        private float _mBlendRangeForLOD1 = 50.0f;
        private float _mBlendRangeForLOD2 = 50.0f;
        private float _mDistanceForLOD1 = 75.0f;
        private float _mDistanceForLOD2 = 150.0f;
        private float _mMaxHeightDeltaForLOD1 = 10.0f;
        private float _mMaxHeightDeltaForLOD2 = 15.0f;
        private bool  _mTerrainVisible = true;
    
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
            get { return 482482380; }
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
    
        [ System.ComponentModel.Description("The distance over which we blend from full LOD to medium LOD")]
        [ System.ComponentModel.DisplayName("Blend Range for Highest LOD")]
        [ PropertySortOrder(3)]
        public float mBlendRangeForLOD1
        {
            get { return _mBlendRangeForLOD1; }
            set { _mBlendRangeForLOD1 = value; }
        }
    
        [ System.ComponentModel.Description("The distance over which we blend from medium LOD to low LOD")]
        [ System.ComponentModel.DisplayName("Blend Range for Medium LOD")]
        [ PropertySortOrder(4)]
        public float mBlendRangeForLOD2
        {
            get { return _mBlendRangeForLOD2; }
            set { _mBlendRangeForLOD2 = value; }
        }
    
        [ System.ComponentModel.Description("If the camera is closer than this distance we display terrain with full detail")]
        [ System.ComponentModel.DisplayName("Distance For Highest LOD")]
        [ PropertySortOrder(1)]
        public float mDistanceForLOD1
        {
            get { return _mDistanceForLOD1; }
            set { _mDistanceForLOD1 = value; }
        }
    
        [ System.ComponentModel.Description("If the camera is closer than this distance ( and further than the highest LOD distance ) we display terrain with the medium LOD")]
        [ System.ComponentModel.DisplayName("Distance For Medium LOD")]
        [ PropertySortOrder(2)]
        public float mDistanceForLOD2
        {
            get { return _mDistanceForLOD2; }
            set { _mDistanceForLOD2 = value; }
        }
    
        [ System.ComponentModel.Description("If there is a single height delta that exceeds this, we will only use the highest LOD")]
        [ System.ComponentModel.DisplayName("Max Height Delta for Highest LOD")]
        [ PropertySortOrder(5)]
        public float mMaxHeightDeltaForLOD1
        {
            get { return _mMaxHeightDeltaForLOD1; }
            set { _mMaxHeightDeltaForLOD1 = value; }
        }
    
        [ System.ComponentModel.Description("If there is a single height delta that exceeds this, we will only use the highest and medium LOD")]
        [ System.ComponentModel.DisplayName("Max Height Delta for Medium LOD")]
        [ PropertySortOrder(6)]
        public float mMaxHeightDeltaForLOD2
        {
            get { return _mMaxHeightDeltaForLOD2; }
            set { _mMaxHeightDeltaForLOD2 = value; }
        }
    
        [ System.ComponentModel.Description("If true we draw the terrain.")]
        [ System.ComponentModel.DisplayName("Show Terrain")]
        [ PropertySortOrder(0)]
        public bool mTerrainVisible
        {
            get { return _mTerrainVisible; }
            set { _mTerrainVisible = value; }
        }
    
        /// <summary>
        /// With save true the calls below write each value, and with save false they read into it.
        /// The saved and loaded layouts therefore cannot diverge.
        /// </summary>
        protected  override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
    
            long lStartOffset = stream.GetOffset();
            int expectedClassHash = StaticClassHashCode;
            // The top 8 bits carry the version and the low 24 bits the size. With version 1 and a
            // 40-byte block the final header is 0x01000028. On save, the size part is zero until
            // it is patched at the end.
            uint combinedClassInfo = StaticClassVersion << 24;
            if (success) success = Serialize(context, stream, save, ref combinedClassInfo);
            uint loadedClassVersion = combinedClassInfo >> 24;
            uint loadedClassSize = combinedClassInfo & 0xFFFFFF;
            if (success) success = Serialize(context, stream, save, ref expectedClassHash);
            // A version other than 1, or a foreign class hash, fails the load. The guarded field
            // reads below are then all skipped.
            if (!save)
            {
                if ( loadedClassVersion != StaticClassVersion || expectedClassHash != StaticClassHashCode )
                {
                    success = false;
                }
            }
    
            // The fields are stored in alphabetical order: blend ranges, distances, height deltas,
            // visibility, then the base class. Reading depends on this exact order.
            if (success) success = Serialize(context, stream, save, ref _mBlendRangeForLOD1);
            if (success) success = Serialize(context, stream, save, ref _mBlendRangeForLOD2);
            if (success) success = Serialize(context, stream, save, ref _mDistanceForLOD1);
            if (success) success = Serialize(context, stream, save, ref _mDistanceForLOD2);
            if (success) success = Serialize(context, stream, save, ref _mMaxHeightDeltaForLOD1);
            if (success) success = Serialize(context, stream, save, ref _mMaxHeightDeltaForLOD2);
            if (success) success = Serialize(context, stream, save, ref _mTerrainVisible);
    
            if (success) success = base.Serialize(context, stream, save);
    
            long lEndOffset = stream.GetOffset();
    
            long loadedByteSize = lEndOffset - lStartOffset;
            // Once the block is complete, the header at the block start is rewritten with the
            // version and the measured size. The stream then returns to the end.
            if (save)
            {
                combinedClassInfo = (ClassVersion << 24) | ((uint)loadedByteSize);
                stream.SeekAbsolute(lStartOffset);
                Serialize(context, stream, true, ref combinedClassInfo); 
                stream.SeekAbsolute(lEndOffset);
            }
            // When the bytes read disagree with the stored size, the stream jumps to start plus
            // the stored size so the next block is read from its true start, and the load is
            // reported as failed.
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
        /// Each known name serializes just that field, in the direction given by save. Any other
        /// name is forwarded to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mBlendRangeForLOD1")
            {
                return Serialize(context, stream, save, ref _mBlendRangeForLOD1);
            }
            else if (memberName == "mBlendRangeForLOD2")
            {
                return Serialize(context, stream, save, ref _mBlendRangeForLOD2);
            }
            else if (memberName == "mDistanceForLOD1")
            {
                return Serialize(context, stream, save, ref _mDistanceForLOD1);
            }
            else if (memberName == "mDistanceForLOD2")
            {
                return Serialize(context, stream, save, ref _mDistanceForLOD2);
            }
            else if (memberName == "mMaxHeightDeltaForLOD1")
            {
                return Serialize(context, stream, save, ref _mMaxHeightDeltaForLOD1);
            }
            else if (memberName == "mMaxHeightDeltaForLOD2")
            {
                return Serialize(context, stream, save, ref _mMaxHeightDeltaForLOD2);
            }
            else if (memberName == "mTerrainVisible")
            {
                return Serialize(context, stream, save, ref _mTerrainVisible);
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
            // The base element's children are each handed to the base class. The &= keeps
            // processing every child while remembering whether any of them failed.
            case "base":
            {
                bool success = true;
                foreach ( XmlNode child in node.ChildNodes )
                {
                    success &= base.SerializeMemberFromXml(context, child);
                }
                return success;
            }    
            case "mBlendRangeForLOD1":
            {
                // float.Parse throws on empty or malformed text and uses the current culture, as
                // does the ToString in SerializeToXml.
                mBlendRangeForLOD1 = float.Parse(node.InnerXml);
                return true;
            }
            case "mBlendRangeForLOD2":
            {
                mBlendRangeForLOD2 = float.Parse(node.InnerXml);
                return true;
            }
            case "mDistanceForLOD1":
            {
                mDistanceForLOD1 = float.Parse(node.InnerXml);
                return true;
            }
            case "mDistanceForLOD2":
            {
                mDistanceForLOD2 = float.Parse(node.InnerXml);
                return true;
            }
            case "mMaxHeightDeltaForLOD1":
            {
                mMaxHeightDeltaForLOD1 = float.Parse(node.InnerXml);
                return true;
            }
            case "mMaxHeightDeltaForLOD2":
            {
                mMaxHeightDeltaForLOD2 = float.Parse(node.InnerXml);
                return true;
            }
            case "mTerrainVisible":
            {
                // bool.Parse accepts "True" or "False" in any letter case, which matches what
                // bool.ToString writes. Any other text throws.
                mTerrainVisible = bool.Parse(node.InnerXml);
                return true;
            }
            }
            return base.SerializeMemberFromXml(context, node);
        }
    
        /// <summary>
        /// Writes one element named nodeName. It holds the base members first, then each setting as
        /// text in the same order as the binary layout.
        /// </summary>
        protected  override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
    
            context.XmlWriter.WriteStartElement(nodeName);
            if ( RefCount > 1 )
            {
                // Only objects with more than one reference are given an Xref attribute.
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
    
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mBlendRangeForLOD1", mBlendRangeForLOD1.ToString());
            context.XmlWriter.WriteElementString("mBlendRangeForLOD2", mBlendRangeForLOD2.ToString());
            context.XmlWriter.WriteElementString("mDistanceForLOD1", mDistanceForLOD1.ToString());
            context.XmlWriter.WriteElementString("mDistanceForLOD2", mDistanceForLOD2.ToString());
            context.XmlWriter.WriteElementString("mMaxHeightDeltaForLOD1", mMaxHeightDeltaForLOD1.ToString());
            context.XmlWriter.WriteElementString("mMaxHeightDeltaForLOD2", mMaxHeightDeltaForLOD2.ToString());
            context.XmlWriter.WriteElementString("mTerrainVisible", mTerrainVisible.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion XmlSerialize
    }
}
