/*
 * Holds the display and behaviour options for asset mode and moves them to and from a binary
 * stream and an XML document through the HPSerializable hooks it overrides. The public properties
 * and their component-model attributes are what a property editor shows, and the nested settings
 * objects behind them are created the first time they are read. Serialize writes a header word
 * that packs version and size, then the class hash, then every field in alphabetical order, then
 * the base class data, and reads them back in that same order. SerializeMember and
 * SerializeMemberFromXml handle one named member at a time and hand dotted names, the base node
 * and unknown names on to the nested object or the base class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DRARORO
{
    /// <summary>
    /// Contains display settings for the asset mode.
    /// This can be expanded over time to contain a larger number of properties as they become necessary.
    /// We may well end up with more problem is this file extension with this class name eventually.
    /// </summary>
    public class AssetModeSettings : HPSerializable
    {
        /// <summary>
        /// we must overload the required properties.
        /// </summary>
        [Browsable(false)]
        override public int ClassHashCode { get { return 264963808; } }
        /// <summary>
        /// Serialize shifts this version into the top eight bits of the header word, and a load
        /// fails unless the stored version equals the static copy below.
        /// </summary>
        [Browsable(false)]
        override public uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        override public string FileExtension { get { return "assetmode"; } }
        [Browsable(false)]
        override public string DisplayName { get { return "Asset Mode Settings"; } }

        /// <summary>
        /// Static version of the overloaded DisplayName property.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 264963808; } }
        /// <summary>
        /// These static values must match the instance overrides above. Serialize writes and checks
        /// the static hash and version but patches the header with the instance ClassVersion, so
        /// changing only one pair makes records fail to load.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return "assetmode"; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return "Asset Mode Settings"; } }

        /// <summary>
        /// Description and DisplayName come from System.ComponentModel and give the text a
        /// PropertyGrid shows. The PropertySortOrder values across this class run from 0 to 14,
        /// with ambient light first and the particle effect name last.
        /// </summary>
        [Description("If true we display HUD information.")]
        [DisplayName("Display HUD")]
        [PropertySortOrder(9)]
        public bool mDisplayHUD
        {
            get { return _mDisplayHUD; }
            set { _mDisplayHUD = value; }
        }

        [Description("If true we draw lines for X (red), Y (green) and Z (blue).")]
        [DisplayName("Display Axis Lines")]
        [PropertySortOrder(12)]
        public bool mDisplayAxisLines
        {
            get { return _mDisplayAxisLines; }
            set { _mDisplayAxisLines = value; }
        }

        /// <summary>
        /// Both camera multipliers start at 1.0, while the other numeric fields start at zero, so a
        /// newly built object leaves the camera rates unscaled.
        /// </summary>
        private float _mCameraRotationMultiplier = 1.0f;
        [PropertySortOrder(10)]
        [SliderRange(0, 10, -1)]
        [DisplayName("Camera Rotation Multiplier")]
        [Description("Adjust the rate of rotation of the camera.")]
        public float mCameraRotationMultiplier
        {
            get { return _mCameraRotationMultiplier; }
            set { _mCameraRotationMultiplier = value; }
        }

        private float _mCameraZoomMultiplier = 1.0f;
        [DisplayName("Camera Zoom Multiplier")]
        [PropertySortOrder(11)]
        [SliderRange(0, 10, -1)]
        [Description("Adjust the rate of zoom of the camera.")]
        public float mCameraZoomMultiplier 
        {
            get { return _mCameraZoomMultiplier; }
            set { _mCameraZoomMultiplier = value; }
        }

        [DisplayName("Repeat Particle Effects")]
        [Description("If true we restart particle effects when the finish.")]
        [PropertySortOrder(13)]
        public bool mRepeatParticleEffectsAtEnd
        {
            get { return _mRepeatParticleEffectsAtEnd; }
            set { _mRepeatParticleEffectsAtEnd = value; }
        }

        [DisplayName("Particle HPEffect")]
        [Description("The name of a particle effect to play.")]
        [PropertySortOrder(14)]
        public string mParticleEffectName
        {
            get { return _mParticleEffectName; }
            set { _mParticleEffectName = value; }
        }

        [DisplayName("Terrain Settings")]
        [Description("Settings for terrain.")]
        [PropertySortOrder(3)]
        public TerrainSettings mTerrainSettings
        {
            // Lazy creation: reading the property while the field is null builds a default
            // TerrainSettings and keeps it. Nested SerializeMember calls and the property editor
            // therefore always get an object, and assigning null only lasts until the next read.
            get { if (_mTerrainSettings == null) _mTerrainSettings = new TerrainSettings(); return _mTerrainSettings; }
            set { _mTerrainSettings = value; }
        }

        [DisplayName("Movement Enabled")]
        [PropertySortOrder(6)]
        [Description("If true the asset(s) will orbite according to the movement radius and rate.")]
        public bool mMovementEnabled
        {
            get { return _mMovementEnabled; }
            set { _mMovementEnabled = value; }
        }

        [DisplayName("Movement Radius")]
        [PropertySortOrder(7)]
        [Description("The radius of the movement around the base position.")]
        [SliderRange(0, 1000, -1)]
        public float mMovementRadius
        {
            get { return _mMovementRadius; }
            set { _mMovementRadius = value; }
        }

        [DisplayName("Movement Rate")]
        [PropertySortOrder(8)]
        [Description("The rate of movement around the base position.")]
        public float mMovementRate
        {
            get { return _mMovementRate; }
            set { _mMovementRate = value; }
        }

        [Description("The base position of the asset(s).")]
        [DisplayName("Base Position")]
        [PropertySortOrder(5)]
        public HPVector3 mBasePosition
        {
            get { if (_mBasePosition == null) _mBasePosition = new HPVector3(); return _mBasePosition; }
            set { _mBasePosition = value; }
        }

        [Description("Fog settings")]
        [DisplayName("Fog")]
        [PropertySortOrder(2)]
        public ZALRIDORBufferFogSettings mGBufferFogSettings
        {
            get { if (_mGBufferFogSettings == null) _mGBufferFogSettings = new ZALRIDORBufferFogSettings(); return _mGBufferFogSettings; }
            set { _mGBufferFogSettings = value; }
        }

        /// <summary>
        /// The value is in milliseconds. The slider stops at 100, but the setter accepts any uint.
        /// </summary>
        [SliderRange(0, 100, -1)]
        [Description("The amount of time to sleep each frame in milliseconds. You can use this to reduce the frame rate.")]
        [DisplayName("Sleep Time")]
        [PropertySortOrder(4)]
        public uint mSleepTime
        {
            get { return _mSleepTime; }
            set { _mSleepTime = value; }
        }

        // lighting parameters
        [Description("Settings for the directional light.")]
        [DisplayName("Directional Light")]
        [PropertySortOrder(1)]
        public HPDirectionalLightSettings mDirectionalLightSettings
        {
            get { if (_mDirectionalLightSettings == null) _mDirectionalLightSettings = new HPDirectionalLightSettings(); return _mDirectionalLightSettings; }
            set { _mDirectionalLightSettings = value; }
        }

        [Description("Settings for the ambient light.")]
        [DisplayName("Ambient Light")]
        [PropertySortOrder(0)]
        public HPAmbientLightSettings mAmbientLightSettings
        {
            get { if (_mAmbientLightSettings == null) _mAmbientLightSettings = new HPAmbientLightSettings(); return _mAmbientLightSettings; }
            set { _mAmbientLightSettings = value; }
        }

        /// <summary>
        /// Backing fields. Serialize and the member routers pass these by ref, and the routers and
        /// XML element names use the matching property names as strings, so renaming a member means
        /// changing all of those places together.
        /// </summary>
        private bool _mDisplayHUD;
        private bool _mDisplayAxisLines;
        private bool _mRepeatParticleEffectsAtEnd;
        private string _mParticleEffectName;
        private TerrainSettings _mTerrainSettings;
        private bool _mMovementEnabled;
        private float _mMovementRadius;
        private float _mMovementRate;
        private HPVector3 _mBasePosition;
        private uint _mSleepTime;
        private ZALRIDORBufferFogSettings _mGBufferFogSettings;
        private HPDirectionalLightSettings _mDirectionalLightSettings;
        private HPAmbientLightSettings _mAmbientLightSettings;

        /// <summary>
        /// Serialize any member of this class. If this is overloaded, we must call the inherited version,
        /// and also ensure that the base class member functions are the last default to exend processing to.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // success is passed along every step, so after the first failure no later member is
            // read or written. The header patch and the size check below still run.
            bool success = true;

            // origin marks the start of this object's record, before the header, so the recorded
            // size covers the header, hash, members and base data.
            long origin = stream.GetOffset();
            int classHashCode = DRARORO.AssetModeSettings.StaticClassHashCode;
            // On save this is a placeholder with the version in the top byte and a size of zero;
            // the real size is patched in after everything is written. On load the next call
            // replaces it with the stored word.
            uint versionAndSize = DRARORO.AssetModeSettings.StaticClassVersion << 24;

            if (success)
                success = Serialize(context, stream, save, ref versionAndSize);

            // Splitting the word: a stored value of 0x000000A0 gives version 0 and size 160 bytes.
            // The low 24 bits hold sizes up to 16,777,215.
            uint version = versionAndSize >> 24;
            uint size = versionAndSize & 0x00FFFFFF;


            if (success)
                success = Serialize(context, stream, save, ref classHashCode);

            // A record written by another class or version is rejected on load. Because the member
            // reads below only run while success is true, nothing more is read, and the size check
            // then moves the stream to the end of the record.
            if (!save && (version != DRARORO.AssetModeSettings.StaticClassVersion || classHashCode != DRARORO.AssetModeSettings.StaticClassHashCode))
                success = false;

            // The nested objects must exist before the ref calls, so that both writing and reading
            // get a non-null object.
            if (_mAmbientLightSettings == null) _mAmbientLightSettings = new HPAmbientLightSettings();
            if (_mBasePosition == null) _mBasePosition = new HPVector3();
            if (_mDirectionalLightSettings == null) _mDirectionalLightSettings = new HPDirectionalLightSettings();
            if (_mGBufferFogSettings == null) _mGBufferFogSettings = new ZALRIDORBufferFogSettings();
            if (_mTerrainSettings == null) _mTerrainSettings = new TerrainSettings();

            // Fields go out and come back in alphabetical order, with the base class data last.
            // The stream has no field tags, so reordering, adding or removing a line here changes
            // the record layout. Records written with the old layout would then fail the size
            // check or be read into the wrong fields.
            if (success)
                success = Serialize(context, stream, save, ref _mAmbientLightSettings);
            if (success)
                success = Serialize(context, stream, save, ref _mBasePosition);
            if (success)
                success = Serialize(context, stream, save, ref _mCameraRotationMultiplier);
            if (success)
                success = Serialize(context, stream, save, ref _mCameraZoomMultiplier);
            if (success)
                success = Serialize(context, stream, save, ref _mDirectionalLightSettings);
            if (success)
                success = Serialize(context, stream, save, ref _mDisplayAxisLines);
            if (success)
                success = Serialize(context, stream, save, ref _mDisplayHUD);
            if (success)
                success = Serialize(context, stream, save, ref _mGBufferFogSettings);
            if (success)
                success = Serialize(context, stream, save, ref _mMovementEnabled);
            if (success)
                success = Serialize(context, stream, save, ref _mMovementRadius);
            if (success)
                success = Serialize(context, stream, save, ref _mMovementRate);
            if (success)
                success = Serialize(context, stream, save, ref _mParticleEffectName);
            if (success)
                success = Serialize(context, stream, save, ref _mRepeatParticleEffectsAtEnd);
            if (success)
                success = Serialize(context, stream, save, ref _mSleepTime);
            if (success)
                success = Serialize(context, stream, save, ref _mTerrainSettings);
            if (success)
                success = base.Serialize(context, stream, save);

            // sizeWritten is measured the same way on save and load: the number of bytes between
            // origin and the current position.
            long postSerializeOffset = stream.GetOffset();
            long sizeWritten = postSerializeOffset - origin;

            if (save)
            {
                // Back-patches the header. For a 160-byte record the word becomes ClassVersion <<
                // 24 | 160 and is written over the placeholder at origin. The stream then returns
                // to the end so that later data follows this record.
                versionAndSize = ClassVersion << 24 | (uint)sizeWritten;
                stream.SeekAbsolute(origin);
                Serialize(context, stream, save, ref versionAndSize);
                stream.SeekAbsolute(postSerializeOffset);
            }

            // On load, a mismatch means the reads above used more or fewer bytes than the record
            // declares. Seeking to origin + size still leaves the stream at the next record, and
            // the load is reported as failed.
            if (!save && size != sizeWritten)
            {
                stream.SeekAbsolute(origin + size);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Serialize the contents of a single member of this class from a byte stream
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Names match the public property names. A dotted name has its prefix, including the
            // dot, cut off and the rest passed to the nested object: the counts 22, 14, 26, 20 and
            // 17 are the lengths of those prefixes. Going through the property getter creates a
            // nested object if it is null.
            if (memberName == "mAmbientLightSettings")
                return Serialize(context, stream, save, ref _mAmbientLightSettings);
            else if (memberName.StartsWith("mAmbientLightSettings."))
                return mAmbientLightSettings.SerializeMember(context, memberName.Substring(22), stream, save);
            if (memberName == "mBasePosition")
                return Serialize(context, stream, save, ref _mBasePosition);
            else if (memberName.StartsWith("mBasePosition."))
                return mBasePosition.SerializeMember(context, memberName.Substring(14), stream, save);
            if (memberName == "mCameraRotationMultiplier")
                return Serialize(context, stream, save, ref _mCameraRotationMultiplier);
            if (memberName == "mCameraZoomMultiplier")
                return Serialize(context, stream, save, ref _mCameraZoomMultiplier);
            if (memberName == "mDirectionalLightSettings")
                return Serialize(context, stream, save, ref _mDirectionalLightSettings);
            else if (memberName.StartsWith("mDirectionalLightSettings."))
                return mDirectionalLightSettings.SerializeMember(context, memberName.Substring(26), stream, save);
            if (memberName == "mDisplayAxisLines")
                return Serialize(context, stream, save, ref _mDisplayAxisLines);
            if (memberName == "mDisplayHUD")
                return Serialize(context, stream, save, ref _mDisplayHUD);
            if (memberName == "mGBufferFogSettings")
                return Serialize(context, stream, save, ref _mGBufferFogSettings);
            else if (memberName.StartsWith("mGBufferFogSettings."))
                return mGBufferFogSettings.SerializeMember(context, memberName.Substring(20), stream, save);
            if (memberName == "mMovementEnabled")
                return Serialize(context, stream, save, ref _mMovementEnabled);
            if (memberName == "mMovementRadius")
                return Serialize(context, stream, save, ref _mMovementRadius);
            if (memberName == "mMovementRate")
                return Serialize(context, stream, save, ref _mMovementRate);
            if (memberName == "mParticleEffectName")
                return Serialize(context, stream, save, ref _mParticleEffectName);
            if (memberName == "mRepeatParticleEffectsAtEnd")
                return Serialize(context, stream, save, ref _mRepeatParticleEffectsAtEnd);
            if (memberName == "mSleepTime")
                return Serialize(context, stream, save, ref _mSleepTime);
            if (memberName == "mTerrainSettings")
                return Serialize(context, stream, save, ref _mTerrainSettings);
            else if (memberName.StartsWith("mTerrainSettings."))
                return mTerrainSettings.SerializeMember(context, memberName.Substring(17), stream, save);

            // Any name not matched here, including dotted names under unknown members, goes to the
            // base class, which decides the result.
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Serialize the contents of a single member from an Xml file. We must return
        /// the base classes SerializeMemberFromXml call if we don't find the member we want to serialize.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            // success is only set by the base case; every member case returns true by itself once
            // the value is assigned.
            bool success;

            string nodeName = node.Name;
            switch (nodeName)
            {
                // The base element written by SerializeToXml holds the base class's members as
                // children. Each child goes to the base class and the results are AND-ed without
                // short-circuiting, so every child is still processed but one failure makes the
                // whole call return false. An empty base element gives true.
                case "base":
                    success = true;
                    // since we're serializing the base class, we pass the child nodes up the chain.
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, childNode);
                    }
                    break;
                case "mAmbientLightSettings":
                    // SerializeObjectFromXml is given the expected type name and its result is
                    // cast, so a returned object of another type makes the cast throw.
                    mAmbientLightSettings = (HPAmbientLightSettings)SerializeObjectFromXml(context, node, "HPAmbientLightSettings");
                    return true;
                case "mBasePosition":
                    mBasePosition = (HPVector3)SerializeObjectFromXml(context, node, "HPVector3");
                    return true;
                case "mCameraRotationMultiplier":
                    // float.Parse, bool.Parse and uint.Parse throw FormatException on text they
                    // cannot read instead of returning false. float.Parse without a culture uses
                    // the current culture, the same one ToString used when SerializeToXml wrote
                    // the value.
                    mCameraRotationMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mCameraZoomMultiplier":
                    mCameraZoomMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mDirectionalLightSettings":
                    mDirectionalLightSettings = (HPDirectionalLightSettings)SerializeObjectFromXml(context, node, "HPDirectionalLightSettings");
                    return true;
                case "mDisplayAxisLines":
                    mDisplayAxisLines = bool.Parse(node.InnerXml);
                    return true;
                case "mDisplayHUD":
                    mDisplayHUD = bool.Parse(node.InnerXml);
                    return true;
                case "mGBufferFogSettings":
                    mGBufferFogSettings = (ZALRIDORBufferFogSettings)SerializeObjectFromXml(context, node, "ZALRIDORBufferFogSettings");
                    return true;
                case "mMovementEnabled":
                    mMovementEnabled = bool.Parse(node.InnerXml);
                    return true;
                case "mMovementRadius":
                    mMovementRadius = float.Parse(node.InnerXml);
                    return true;
                case "mMovementRate":
                    mMovementRate = float.Parse(node.InnerXml);
                    return true;
                case "mParticleEffectName":
                    // InnerText is used rather than InnerXml, so escaped characters come back
                    // unescaped. An empty element gives an empty string, never null.
                    mParticleEffectName = node.InnerText;
                    return true;
                case "mRepeatParticleEffectsAtEnd":
                    mRepeatParticleEffectsAtEnd = bool.Parse(node.InnerXml);
                    return true;
                case "mSleepTime":
                    mSleepTime = uint.Parse(node.InnerXml);
                    return true;
                case "mTerrainSettings":
                    mTerrainSettings = (TerrainSettings)SerializeObjectFromXml(context, node, "TerrainSettings");
                    return true;
                default:
                    // Unknown element names are left to the base class.
                    return base.SerializeMemberFromXml(context, node);
            }

            return success;
        }

        /// <summary>
        /// Serialize the contents of a single member of this class to an Xml node.
        /// We specify the name in which we desire to encapsulate this node, and return true/false for success.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount is above one.
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            // The base members are nested under a child element named base, which
            // SerializeMemberFromXml unpacks. Only this call affects the returned success; the
            // member writes below do not.
            success = success && base.SerializeToXml(context, "base");
            // The reader matches elements by name, so the order of the writes below does not
            // matter when reading back.
            if (mAmbientLightSettings != null)
                SerializeObjectToXml(context, mAmbientLightSettings, "mAmbientLightSettings");
            if (mBasePosition != null)
                SerializeObjectToXml(context, mBasePosition, "mBasePosition");
            context.XmlWriter.WriteElementString("mCameraRotationMultiplier", mCameraRotationMultiplier.ToString());

            context.XmlWriter.WriteElementString("mCameraZoomMultiplier", mCameraZoomMultiplier.ToString());
            if (mDirectionalLightSettings != null)
                SerializeObjectToXml(context, mDirectionalLightSettings, "mDirectionalLightSettings");

            context.XmlWriter.WriteElementString("mDisplayAxisLines", mDisplayAxisLines.ToString());

            context.XmlWriter.WriteElementString("mDisplayHUD", mDisplayHUD.ToString());
            if (mGBufferFogSettings != null)
                SerializeObjectToXml(context, mGBufferFogSettings, "mGBufferFogSettings");

            context.XmlWriter.WriteElementString("mMovementEnabled", mMovementEnabled.ToString());

            context.XmlWriter.WriteElementString("mMovementRadius", mMovementRadius.ToString());

            context.XmlWriter.WriteElementString("mMovementRate", mMovementRate.ToString());

            // A null name is written as an empty element, so after a round trip through XML it
            // comes back as an empty string rather than null.
            context.XmlWriter.WriteElementString("mParticleEffectName", mParticleEffectName != null ? mParticleEffectName : "");

            context.XmlWriter.WriteElementString("mRepeatParticleEffectsAtEnd", mRepeatParticleEffectsAtEnd.ToString());

            context.XmlWriter.WriteElementString("mSleepTime", mSleepTime.ToString());
            if (mTerrainSettings != null)
                SerializeObjectToXml(context, mTerrainSettings, "mTerrainSettings");

            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
