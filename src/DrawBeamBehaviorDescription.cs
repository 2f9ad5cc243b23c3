/*
 * Holds the tunable settings of a drawable beam (brightness, texture, texture repeat distance,
 * sweep speed, width, display time and height above the target) and moves them to and from two
 * formats. The binary path in Serialize writes a packed version-and-size header and a hash code,
 * then each field in a fixed order, then the base class data. SerializeMember reads or writes a
 * single field by name. The XML path writes one element per field plus a nested base element, and
 * SerializeMemberFromXml reads them back one node at a time by element name. The editor attributes
 * label and order the editable fields and hide the class metadata from property grids.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml;

namespace DRARORO
{
        public class DrawBeamBehaviorDescription : BehaviorDescription
        {
                #region Behavior class properties
                /// <summary>
                /// These overrides return the same values as the static properties below, and
                /// Serialize checks loaded data against the static ones, so a change to one side
                /// must be made to the other.
                /// </summary>
                [Browsable(false)]
                public override int ClassHashCode
                {
                        get { return -1553656376; }
                }

                [Browsable(false)]
                public override UInt32 ClassVersion
                {
                        // The version is stored in the top 8 bits of the binary header, so it must
                        // stay below 256, and a stream saved with any other version fails to load.
                        get { return 2; }
                }

                [Browsable(false)]
                public override string FileExtension
                {
                        get { return "beamdescription"; }
                }

                [Browsable(false)]
                public override string DisplayName
                {
                        get { return "Drawable Beam Description"; }
                }
                #endregion

                #region Static Behavior class properties
                /// <summary>
                /// The static copies can be read without an instance, and Serialize writes and
                /// validates the hash and version from them.
                /// </summary>
                [Browsable(false)]
                public static int StaticClassHashCode
                {
                        get { return -1553656376; }
                }

                [Browsable(false)]
                public static UInt32 StaticClassVersion
                {
                        get { return 2; }
                }

                [Browsable(false)]
                public static string StaticFileExtension
                {
                        get { return "beamdescription"; }
                }

                [Browsable(false)]
                public static string StaticDisplayName
                {
                        get { return "Drawable Beam Description"; }
                }
                #endregion

                /// <summary>
                /// Defaults to 1.0. The editor slider spans 0.5 to 50, but neither the setter nor
                /// loading clamps the value.
                /// </summary>
                private float _mBeamIntensity = 1.0f;
                /// <summary>
                /// Controls the brightness of the beam
                /// </summary>
                [Description("Controls the brightness of the beam")]
                [PropertySortOrder(2)]
                [DisplayName("Beam Intensity")]
                [SliderRange(0.5f, 50.0f, -1)]
                public float  mBeamIntensity
                {
                        get { return _mBeamIntensity; }
                        set { _mBeamIntensity = value; }
                }
                

                /// <summary>
                /// Null until set, and the editor picker lists only .png files. XML output writes
                /// null as an empty element, which reads back as an empty string rather than null.
                /// </summary>
                private string _mBeamTexture;
                /// <summary>
                /// Texture to use for laser beams or tracers.
                /// </summary>
                [Description("Texture to use for laser beams or tracers.")]
                [DisplayName("Beam Texture")]
                [FileFilter("Image File ( *.png )|*.png")]
                [PropertySortOrder(0)]
                [SubAssetProperty(false)]
                public string  mBeamTexture
                {
                        get { return _mBeamTexture; }
                        set { _mBeamTexture = value; }
                }
                

                /// <summary>
                /// Defaults to 60 world units of beam length per repeat of the texture.
                /// </summary>
                private float _mBeamTextureCycleDistance = 60.0f;
                /// <summary>
                /// World distance in which the texture is repeated across the beam.
                /// </summary>
                [Description("World distance in which the texture is repeated across the beam.")]
                [DisplayName("Beam Texture Cycle Distance")]
                [PropertySortOrder(3)]
                public float  mBeamTextureCycleDistance
                {
                        get { return _mBeamTextureCycleDistance; }
                        set { _mBeamTextureCycleDistance = value; }
                }
                

                /// <summary>
                /// Defaults to 5.0.
                /// </summary>
                private float _mBeamVerticalOffsetSpeedMultiplier = 5.0f;
                /// <summary>
                /// Rate at which the texture will be looked up with a vertical offset (for animating a sweeping effect).
                /// </summary>
                [Description("Rate at which the texture will be looked up with a vertical offset (for animating a sweeping effect).")]
                [DisplayName("Beam Vertical Offset Speed Multiplier")]
                [PropertySortOrder(4)]
                public float  mBeamVerticalOffsetSpeedMultiplier
                {
                        get { return _mBeamVerticalOffsetSpeedMultiplier; }
                        set { _mBeamVerticalOffsetSpeedMultiplier = value; }
                }
                

                /// <summary>
                /// Defaults to 2.75.
                /// </summary>
                private float _mBeamWidth = 2.75f;
                /// <summary>
                /// Width of the laser beam.
                /// </summary>
                [Description("Width of the laser beam.")]
                [DisplayName("Beam Width")]
                [PropertySortOrder(1)]
                public float  mBeamWidth
                {
                        get { return _mBeamWidth; }
                        set { _mBeamWidth = value; }
                }
                

                /// <summary>
                /// Defaults to 1.75.
                /// </summary>
                private float _mDisplayTime = 1.75f;
                /// <summary>
                /// Time to show the beam.
                /// </summary>
                [Description("Time to show the beam.")]
                [DisplayName("Display Time")]
                [PropertySortOrder(6)]
                public float  mDisplayTime
                {
                        get { return _mDisplayTime; }
                        set { _mDisplayTime = value; }
                }
                

                /// <summary>
                /// Defaults to 2000.
                /// </summary>
                private float _mDistanceAboveTarget = 2000.0f;
                /// <summary>
                /// Determines where the beam comes from in the sky.
                /// </summary>
                [Description("Determines where the beam comes from in the sky.")]
                [DisplayName("Distance above target")]
                [PropertySortOrder(5)]
                public float  mDistanceAboveTarget
                {
                        get { return _mDistanceAboveTarget; }
                        set { _mDistanceAboveTarget = value; }
                }
                

                protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
                {
                        // Each step runs only while success is still true, so the first failure
                        // skips every later field. The header fix-up on save, or the skip on load,
                        // still runs afterwards.
                        bool success = true;
                        // This is the header position. It is used both to rewrite the header after
                        // saving and to measure how many bytes the block took.
                        long beginOffset = stream.GetOffset();
                        int newClassHashCode = StaticClassHashCode;
                        // The header packs the version into the top 8 bits and the block size into
                        // the low 24. On save the size is 0 here as a placeholder; for example,
                        // version 2 gives 0x02000000.
                        UInt32 newClassVersion = StaticClassVersion << 24;
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref newClassVersion);
                        // On load these unpack the header just read. On save they only reflect the
                        // placeholder and are not used.
                        UInt32 classVersion = newClassVersion >> 24;
                        UInt32 classSize = newClassVersion & 0xFFFFFF;
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref newClassHashCode);
                        // A mismatched version or hash marks failure, which skips all field reads.
                        // The size check below then moves past the whole recorded block.
                        if(false == save)
                        {
                                if(classVersion != StaticClassVersion || newClassHashCode != StaticClassHashCode)
                                {
                                        success = false;
                                }
                        }
                        // This order is the binary layout, and save and load walk the same list.
                        // If fields are inserted or reordered, older streams would read values
                        // into the wrong fields unless the version also changes, which makes them
                        // fail the check above.
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mBeamIntensity);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mBeamTexture);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mBeamTextureCycleDistance);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mBeamVerticalOffsetSpeedMultiplier);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mBeamWidth);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mDisplayTime);
                        if(success) success = HPSerializable.Serialize(context, stream, save, ref _mDistanceAboveTarget);
                        // The base class data follows this class's own fields inside the same
                        // sized block.
                        if(success) success = base.Serialize(context, stream, save);
                        long endOffset = stream.GetOffset();
                        // The size includes the header itself, since beginOffset was taken before
                        // the header was written.
                        long streamSize = endOffset - beginOffset;
                        if(save)
                        {
                                // For example, a 40-byte block at version 2 gets the header
                                // 0x02000028. The size must fit in 24 bits, at most 16,777,215
                                // bytes. The code seeks back to overwrite the placeholder, then
                                // returns to the end so later writes follow this block.
                                newClassVersion = (ClassVersion << 24) | (UInt32)streamSize;
                                stream.SeekAbsolute(beginOffset);
                                HPSerializable.Serialize(context, stream, save, ref newClassVersion);
                                stream.SeekAbsolute(endOffset);
                        }
                        else if((long)classSize != streamSize)
                        {
                                // The recorded size differs from what was actually consumed,
                                // including when reading stopped early after a failure. Seeking to
                                // the end of the recorded block leaves the stream where the next
                                // object starts, and failure is reported.
                                stream.SeekAbsolute(beginOffset + classSize);
                                success = false;
                        }
                        return success;
                }
                /// <summary>
                /// Reads or writes one field on its own, with no header, for callers that address a
                /// member by name. The names match the property names, and any other name goes to
                /// the base class.
                /// </summary>
                public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
                {
                        switch(memberName)
                        {
                        case "mBeamIntensity":
                                return HPSerializable.Serialize(context, stream, save, ref _mBeamIntensity);
                        case "mBeamTexture":
                                return HPSerializable.Serialize(context, stream, save, ref _mBeamTexture);
                        case "mBeamTextureCycleDistance":
                                return HPSerializable.Serialize(context, stream, save, ref _mBeamTextureCycleDistance);
                        case "mBeamVerticalOffsetSpeedMultiplier":
                                return HPSerializable.Serialize(context, stream, save, ref _mBeamVerticalOffsetSpeedMultiplier);
                        case "mBeamWidth":
                                return HPSerializable.Serialize(context, stream, save, ref _mBeamWidth);
                        case "mDisplayTime":
                                return HPSerializable.Serialize(context, stream, save, ref _mDisplayTime);
                        case "mDistanceAboveTarget":
                                return HPSerializable.Serialize(context, stream, save, ref _mDistanceAboveTarget);
                        default: return base.SerializeMember(context, memberName, stream, save);
                        }
                }
                /// <summary>
                /// Applies one XML child element to the matching property by element name, so the
                /// order of elements in the file does not matter.
                /// </summary>
                protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
                {
                        bool success;
                        switch(node.Name)
                        {
                        case "base":
                                success = true;
                                // The base element wraps the base class's fields, and each child
                                // is handed to the base. Using &= keeps processing the remaining
                                // children after one fails and returns false if any did.
                                foreach(XmlNode child in node.ChildNodes) success &= base.SerializeMemberFromXml(context, child);
                                return success;
                        case "mBeamIntensity":
                                // float.Parse uses the current culture, matching the
                                // culture-dependent ToString used when writing. It throws on
                                // malformed text instead of returning false.
                                mBeamIntensity = float.Parse(node.InnerXml);
                                return true;
                        case "mBeamTexture":
                                // InnerText keeps the path as plain text, and an empty element
                                // yields an empty string.
                                mBeamTexture = (node.InnerText);
                                return true;
                        case "mBeamTextureCycleDistance":
                                mBeamTextureCycleDistance = float.Parse(node.InnerXml);
                                return true;
                        case "mBeamVerticalOffsetSpeedMultiplier":
                                mBeamVerticalOffsetSpeedMultiplier = float.Parse(node.InnerXml);
                                return true;
                        case "mBeamWidth":
                                mBeamWidth = float.Parse(node.InnerXml);
                                return true;
                        case "mDisplayTime":
                                mDisplayTime = float.Parse(node.InnerXml);
                                return true;
                        case "mDistanceAboveTarget":
                                mDistanceAboveTarget = float.Parse(node.InnerXml);
                                return true;
                        // Element names not known here fall back to the base class.
                        default: return base.SerializeMemberFromXml(context, node);
                        }
                }
                /// <summary>
                /// Writes this object as one element named by the caller. Base class data comes
                /// first inside a nested base element, then one child element per field.
                /// </summary>
                protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
                {
                        bool success = true;
                        context.XmlWriter.WriteStartElement(nodeName);
                        // The Xref attribute is written only when the object is referenced more
                        // than once.
                        if(RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
                        // success starts true, so the base is always written. Its result alone
                        // decides the return value, because the field writes below are not
                        // checked.
                        success = success && base.SerializeToXml(context, "base");
                        context.XmlWriter.WriteElementString("mBeamIntensity", mBeamIntensity.ToString());
                        // A null texture path is written as an empty element.
                        context.XmlWriter.WriteElementString("mBeamTexture", (mBeamTexture == null ? "" : mBeamTexture));
                        context.XmlWriter.WriteElementString("mBeamTextureCycleDistance", mBeamTextureCycleDistance.ToString());
                        context.XmlWriter.WriteElementString("mBeamVerticalOffsetSpeedMultiplier", mBeamVerticalOffsetSpeedMultiplier.ToString());
                        context.XmlWriter.WriteElementString("mBeamWidth", mBeamWidth.ToString());
                        context.XmlWriter.WriteElementString("mDisplayTime", mDisplayTime.ToString());
                        context.XmlWriter.WriteElementString("mDistanceAboveTarget", mDistanceAboveTarget.ToString());
                        context.XmlWriter.WriteEndElement();
                        return success;
                }
        }//DrawBeamBehaviorDescription
}//DRARORO
