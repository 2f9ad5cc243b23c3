/*
 * Holds reticle display settings (size, fade point, two rotation speeds, a light bar color and ten
 * texture file names, two per pointing state) and moves them between memory and either a binary
 * stream or XML. Each property passes straight through to a private field, except the light bar
 * color, which creates a default HPColor the first time it is read while null. The binary path
 * writes a packed version-and-size header and a hash, then every field in a fixed order, then the
 * base class data. On load it rejects records whose version, hash or length differ.
 * SerializeMember reads or writes a single field picked by its property name, and the XML pair
 * writes and reads one element per field, with base data nested under a "base" element.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

namespace DRARORO
{
    /// <summary>
    /// Every serialized value lives in a private field so the binary routines can pass it by
    /// reference. The public properties carry the Description, DisplayName and Browsable attributes
    /// that a Windows Forms property grid reads.
    /// </summary>
    public class ReticleSettings : HPSerializable
    {
        /// <summary>
        /// Defaults apply before anything is loaded: fade starts at half the height, height is 100,
        /// radius is 30, the second rotation speed is 0.1 and the first is left at 0.
        /// </summary>
        private float _mFadeStartHeightRatio = .5f;
        /// <summary>
        /// Left null here; the mLightBarColor getter and Serialize both fill it with HPColor(0, 0,
        /// 255) when they find it null.
        /// </summary>
        private HPColor _mLightBarColor;
        private float _mReticleHeight = 100.0f;
        private float _mReticleRadius = 30.0f;
        private float _mRotationSpeed1;
        private float _mRotationSpeed2 = .1f;
        /// <summary>
        /// The ten texture names pair up by state (busy, inactive, path block, usable empty, usable
        /// occupied) with a 1 and a 2 variant each, and stay null until assigned or loaded.
        /// </summary>
        private string _mTextureFilenameBusy1;
        private string _mTextureFilenameBusy2;
        private string _mTextureFilenameInactive1;
        private string _mTextureFilenameInactive2;
        private string _mTextureFilenamePathBlock1;
        private string _mTextureFilenamePathBlock2;
        private string _mTextureFilenameUsableEmpty1;
        private string _mTextureFilenameUsableEmpty2;
        private string _mTextureFilenameUsableOccupied1;
        private string _mTextureFilenameUsableOccupied2;

        // Current version of the class
        [Browsable(false)]
        public override int ClassHashCode
        {
            // Serialize compares this value with the hash stored in each binary record, and a
            // record carrying any other value fails to load.
            get { return -1032326245; }
        }
        [Browsable(false)]
        public override uint ClassVersion
        {
            // Must stay equal to StaticClassVersion, because Serialize checks loaded headers
            // against the static value but back-patches saved headers with this one. It occupies
            // the top 8 bits of the header, so only 0 to 255 fit.
            get { return 3; }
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


        // Current version of the class
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            // Same constant as ClassHashCode, available without an instance; Serialize writes and
            // checks this static copy.
            get { return -1032326245; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // Serialize packs this into the provisional header and compares each loaded header
            // against it, so raising it makes records saved with 3 fail to load.
            get { return 3; }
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

        [Description("Fraction of the reticle height at which the cursor begins to fade. Range [0,1]")]
        [DisplayName("Fade Start Height Ratio")]
        [PropertySortOrder(12)]
        [SliderRange(0.0f, 1.0f, -1)]
        public float mFadeStartHeightRatio
        {
            get { return _mFadeStartHeightRatio; }
            // The setter stores any value. The 0 to 1 range exists only as the slider bound, so
            // values set from code, binary or XML are not clamped.
            set { _mFadeStartHeightRatio = value; }
        }

        [Description("Color to be set on the light bar of a PS4 controller.")]
        [DisplayName("Light Bar Color")]
        [PropertySortOrder(15)]
        public HPColor mLightBarColor
        {
            // Creates the default HPColor(0, 0, 255) when the field is null, so every read through
            // this property, including SerializeMember's nested path and SerializeToXml, gets an
            // object. Assigning null only resets it to the default on the next read.
            get
            {
                if (_mLightBarColor == null)
                {
                    _mLightBarColor = new HPColor(0, 0, 255);
                }
                return _mLightBarColor;
            }
            set { _mLightBarColor = value; }
        }

        [Description("Height of the reticle in world units.")]
        [DisplayName("Height")]
        [PropertySortOrder(11)]
        [SliderRange(0.0f, 500.0f, -1)]
        public float mReticleHeight
        {
            get { return _mReticleHeight; }
            // As with the other numeric settings, the 0 to 500 slider bound is not enforced here.
            set { _mReticleHeight = value; }
        }

        [Description("Radius of the reticle in world units.")]
        [DisplayName("Radius")]
        [PropertySortOrder(10)]
        [SliderRange(0.0f, 500.0f, -1)]
        public float mReticleRadius
        {
            get { return _mReticleRadius; }
            // Radius and height are independent values, and nothing in this class keeps one in
            // proportion to the other.
            set { _mReticleRadius = value; }
        }

        [Description("Rotation speed in revolutions per second.")]
        [DisplayName("Rotation Speed 1")]
        [PropertySortOrder(13)]
        [SliderRange(-.2f, .2f, -1)]
        public float mRotationSpeed1
        {
            get { return _mRotationSpeed1; }
            // Both rotation speeds accept negative values down to -0.2 on the slider. This class
            // neither converts nor clamps them, so any float is stored as given.
            set { _mRotationSpeed1 = value; }
        }

        [Description("Rotation speed in revolutions per second.")]
        [DisplayName("Rotation Speed 2")]
        [PropertySortOrder(14)]
        [SliderRange(-.2f, .2f, -1)]
        public float mRotationSpeed2
        {
            get { return _mRotationSpeed2; }
            set { _mRotationSpeed2 = value; }
        }

        /// <summary>
        /// FileFilter uses the FileDialog filter format of label and pattern pairs separated by
        /// bars. The setter still stores any string, with no check on extension or existence.
        /// </summary>
        [Description("Texture used used for the reticle when pointing at a busy spot.")]
        [DisplayName("Busy reticle texture 1")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(2)]
        [SubAssetProperty(true)]
        public string mTextureFilenameBusy1
        {
            get { return _mTextureFilenameBusy1; }
            // Setting a texture name only changes the string held here; nothing in this class
            // loads or validates the file.
            set { _mTextureFilenameBusy1 = value; }
        }

        /// <summary>
        /// PropertySortOrder values run inactive 0 and 1, busy 2 and 3, path block 4 and 5, usable
        /// empty 6 and 7, usable occupied 8 and 9, then radius 10, height 11, fade 12, speeds 13
        /// and 14, and color 15.
        /// </summary>
        [Description("Texture used used for the reticle when NOT pointing at a busy spot.")]
        [DisplayName("Busy reticle texture 2")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(3)]
        [SubAssetProperty(true)]
        public string mTextureFilenameBusy2
        {
            get { return _mTextureFilenameBusy2; }
            set { _mTextureFilenameBusy2 = value; }
        }

        [Description("Texture used used for the reticle when pointing at an inactive spot.")]
        [DisplayName("Inactive reticle texture 1")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(0)]
        [SubAssetProperty(true)]
        public string mTextureFilenameInactive1
        {
            get { return _mTextureFilenameInactive1; }
            set { _mTextureFilenameInactive1 = value; }
        }

        [Description("Texture used used for the reticle when pointing at an inactive spot.")]
        [DisplayName("Inactive reticle texture 2")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(1)]
        [SubAssetProperty(true)]
        public string mTextureFilenameInactive2
        {
            get { return _mTextureFilenameInactive2; }
            set { _mTextureFilenameInactive2 = value; }
        }

        [Description("Texture used used for the reticle when pointing at a path blocking spot.")]
        [DisplayName("PathBlock reticle texture 1")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(4)]
        [SubAssetProperty(true)]
        public string mTextureFilenamePathBlock1
        {
            get { return _mTextureFilenamePathBlock1; }
            set { _mTextureFilenamePathBlock1 = value; }
        }

        [Description("Texture used used for the reticle when NOT pointing at a path blocking spot.")]
        [DisplayName("PathBlock reticle texture 2")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(5)]
        [SubAssetProperty(true)]
        public string mTextureFilenamePathBlock2
        {
            get { return _mTextureFilenamePathBlock2; }
            set { _mTextureFilenamePathBlock2 = value; }
        }

        [Description("Texture used used for the reticle when pointing at a usable and empty spot.")]
        [DisplayName("UsableEmpty reticle texture 1")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(6)]
        [SubAssetProperty(true)]
        public string mTextureFilenameUsableEmpty1
        {
            get { return _mTextureFilenameUsableEmpty1; }
            set { _mTextureFilenameUsableEmpty1 = value; }
        }

        [Description("Texture used used for the reticle when NOT pointing at a usable and empty spot.")]
        [DisplayName("UsableEmpty reticle texture 2")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(7)]
        [SubAssetProperty(true)]
        public string mTextureFilenameUsableEmpty2
        {
            get { return _mTextureFilenameUsableEmpty2; }
            set { _mTextureFilenameUsableEmpty2 = value; }
        }

        [Description("Texture used used for the reticle when pointing at a usable and occupied spot.")]
        [DisplayName("UsableOccupied reticle texture 1")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(8)]
        [SubAssetProperty(true)]
        public string mTextureFilenameUsableOccupied1
        {
            get { return _mTextureFilenameUsableOccupied1; }
            set { _mTextureFilenameUsableOccupied1 = value; }
        }

        [Description("Texture used used for the reticle when NOT pointing at a usable and occupied spot.")]
        [DisplayName("UsableOccupied reticle texture 2")]
        [FileFilter(
             @"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" +
             @"PS3 Graphics Texture Format (*.gtf)|*.gtf|" +
             @"Portable Network Graphic (*.png)|*.png|" +
             @"Direct Draw Surface (*.dds)|*.dds|" +
             @"Targa (*.tga)|*.tga|" +
             @"JPEG (*.jpg)|*.jpg|" +
             @"TIFF (*.tiff)|*.tiff|" +
             @"ALL (*.*)|*.*")]
        [PropertySortOrder(9)]
        [SubAssetProperty(true)]
        public string mTextureFilenameUsableOccupied2
        {
            get { return _mTextureFilenameUsableOccupied2; }
            set { _mTextureFilenameUsableOccupied2 = value; }
        }

        /// <summary>
        /// Reads or writes the whole object as one length-prefixed binary record and returns false
        /// on any failed step or mismatch. The save flag picks the direction, and both directions
        /// use the same call sequence, so adding, removing or reordering a field call makes
        /// existing records unreadable.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            // Offset of the record start. On save it is used to back-patch the header; on load it
            // is used to measure or skip the record.
            long start = stream.GetOffset();

            // Hash and version
            int hash = StaticClassHashCode;
            // The header packs the version into bits 24 to 31 and the record length into bits 0 to
            // 23. On save the length starts as 0, so version 3 first writes 0x03000000.
            uint uruct = StaticClassVersion << 24;
            if (success)
                success = Serialize(context, stream, save, ref uruct); // Combined Version and struct size into one uint
            // On load these split the header just read from the stream. On save they only reflect
            // the placeholder and are not consulted.
            uint fileVersion = uruct >> 24;
            uint fileSize = uruct & 0x00FFFFFF;
            if (success)
                success = Serialize(context, stream, save, ref hash);

            // If we're reading, make sure the hash and version numbers match
            if (!save)
            {
                // After a mismatch, every later step is gated on success, so no field is read and
                // the object keeps its current values. The size check at the end then skips the
                // rest of the record.
                if (fileVersion != StaticClassVersion || hash != StaticClassHashCode)
                {
                    success = false;
                }
            }

            // Provide default values for sub-assets
            if (_mLightBarColor == null)
            {
                // Ensures a color object exists before it is passed by reference, both as the
                // value to save and as the starting value for a load.
                _mLightBarColor = new HPColor(0, 0, 255);
            }

            // These calls define the binary layout, and load must see fields in exactly the order
            // they were written.
            if (success)
                success = Serialize(context, stream, save, ref _mFadeStartHeightRatio);
            if (success)
                success = Serialize(context, stream, save, ref _mLightBarColor);
            if (success)
                success = Serialize(context, stream, save, ref _mReticleHeight);
            if (success)
                success = Serialize(context, stream, save, ref _mReticleRadius);
            if (success)
                success = Serialize(context, stream, save, ref _mRotationSpeed1);
            if (success)
                success = Serialize(context, stream, save, ref _mRotationSpeed2);
            // The ten texture strings follow the numeric fields and the color, in the same order
            // as the private field declarations.
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameBusy1);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameBusy2);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameInactive1);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameInactive2);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenamePathBlock1);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenamePathBlock2);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameUsableEmpty1);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameUsableEmpty2);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameUsableOccupied1);
            if (success)
                success = Serialize(context, stream, save, ref _mTextureFilenameUsableOccupied2);
            // Base class data sits inside this record after this class's fields, so it counts
            // toward the stored length.
            if (success)
                success = base.Serialize(context, stream, save);
            long end = stream.GetOffset();
            // Bytes consumed since the record start, header and hash included.
            long lengthWritten = end - start;
            if (save)
            {
                // Back-patch with the real length. For a 200-byte record at version 3 the header
                // becomes 0x030000C8. The length shares the word with the version, so it must stay
                // below 2^24 bytes.
                uruct = ((uint)(ClassVersion << 24)) | (uint)lengthWritten;
                // Seeking back to the header and then to end again leaves the stream positioned
                // after this record for whatever is written next.
                stream.SeekAbsolute(start);
                Serialize(context, stream, save, ref uruct);
                stream.SeekAbsolute(end);
            }

            if (!save)
            {
                // Any disagreement between the stored and consumed length fails the load and moves
                // the stream to start + fileSize so the caller can continue with the next record.
                // A version or hash rejection causes this, as does a length change in the field
                // layout. Example: a stored size of 120 with only the header and hash consumed
                // seeks to start + 120.
                if (fileSize != lengthWritten)
                {
                    stream.SeekAbsolute(start + fileSize);
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Reads or writes one field chosen by its exact, case-sensitive property name, with no
        /// record header, version or hash around it. Any name not matched here, including an
        /// unrecognised one, is handed to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mFadeStartHeightRatio")
                return Serialize(context, stream, save, ref _mFadeStartHeightRatio);
            if (memberName == "mLightBarColor")
                return Serialize(context, stream, save, ref _mLightBarColor);
            // Nested names address a member of the color. The 15-character prefix
            // "mLightBarColor." is stripped, so "mLightBarColor.x" forwards "x". The call goes
            // through the property getter, so a null color is first replaced by the default.
            if (memberName.StartsWith("mLightBarColor."))
                return mLightBarColor.SerializeMember(context, memberName.Substring(15), stream, save);
            if (memberName == "mReticleHeight")
                return Serialize(context, stream, save, ref _mReticleHeight);
            if (memberName == "mReticleRadius")
                return Serialize(context, stream, save, ref _mReticleRadius);
            if (memberName == "mRotationSpeed1")
                return Serialize(context, stream, save, ref _mRotationSpeed1);
            if (memberName == "mRotationSpeed2")
                return Serialize(context, stream, save, ref _mRotationSpeed2);
            if (memberName == "mTextureFilenameBusy1")
                return Serialize(context, stream, save, ref _mTextureFilenameBusy1);
            if (memberName == "mTextureFilenameBusy2")
                return Serialize(context, stream, save, ref _mTextureFilenameBusy2);
            if (memberName == "mTextureFilenameInactive1")
                return Serialize(context, stream, save, ref _mTextureFilenameInactive1);
            if (memberName == "mTextureFilenameInactive2")
                return Serialize(context, stream, save, ref _mTextureFilenameInactive2);
            if (memberName == "mTextureFilenamePathBlock1")
                return Serialize(context, stream, save, ref _mTextureFilenamePathBlock1);
            if (memberName == "mTextureFilenamePathBlock2")
                return Serialize(context, stream, save, ref _mTextureFilenamePathBlock2);
            if (memberName == "mTextureFilenameUsableEmpty1")
                return Serialize(context, stream, save, ref _mTextureFilenameUsableEmpty1);
            if (memberName == "mTextureFilenameUsableEmpty2")
                return Serialize(context, stream, save, ref _mTextureFilenameUsableEmpty2);
            if (memberName == "mTextureFilenameUsableOccupied1")
                return Serialize(context, stream, save, ref _mTextureFilenameUsableOccupied1);
            if (memberName == "mTextureFilenameUsableOccupied2")
                return Serialize(context, stream, save, ref _mTextureFilenameUsableOccupied2);

            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// Applies one XML element to the matching property, keyed by element name, and returns
        /// true for each recognised field. It is meant to be called once per child element of the
        /// node that SerializeToXml wrote.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            bool success = false;
            string n = node.Name;
            // The base element holds base class data. Each of its children goes to the base
            // handler, and the result is the AND of them all, so one failure makes the result
            // false while the remaining children are still applied. An empty base element yields
            // true.
            if (n == "base")
            { 
                success = true;
                foreach (XmlNode child in node.ChildNodes)
                {
                    success &= base.SerializeMemberFromXml(context, child);
                }
            }
            else if (n == "mFadeStartHeightRatio")
            { mFadeStartHeightRatio = float.Parse(node.InnerXml); return true; }
            else if (n == "mLightBarColor")
            { mLightBarColor = (HPColor)SerializeObjectFromXml(context, node, "HPColor"); return true; }
            else if (n == "mReticleHeight")
            { mReticleHeight = float.Parse(node.InnerXml); return true; }
            else if (n == "mReticleRadius")
            { mReticleRadius = float.Parse(node.InnerXml); return true; }
            else if (n == "mRotationSpeed1")
            { mRotationSpeed1 = float.Parse(node.InnerXml); return true; }
            else if (n == "mRotationSpeed2")
            { mRotationSpeed2 = float.Parse(node.InnerXml); return true; }
            else if (n == "mTextureFilenameBusy1")
            { mTextureFilenameBusy1 = node.InnerText; return true; }
            else if (n == "mTextureFilenameBusy2")
            { mTextureFilenameBusy2 = node.InnerText; return true; }
            else if (n == "mTextureFilenameInactive1")
            { mTextureFilenameInactive1 = node.InnerText; return true; }
            else if (n == "mTextureFilenameInactive2")
            { mTextureFilenameInactive2 = node.InnerText; return true; }
            else if (n == "mTextureFilenamePathBlock1")
            { mTextureFilenamePathBlock1 = node.InnerText; return true; }
            else if (n == "mTextureFilenamePathBlock2")
            { mTextureFilenamePathBlock2 = node.InnerText; return true; }
            else if (n == "mTextureFilenameUsableEmpty1")
            { mTextureFilenameUsableEmpty1 = node.InnerText; return true; }
            else if (n == "mTextureFilenameUsableEmpty2")
            { mTextureFilenameUsableEmpty2 = node.InnerText; return true; }
            else if (n == "mTextureFilenameUsableOccupied1")
            { mTextureFilenameUsableOccupied1 = node.InnerText; return true; }
            else if (n == "mTextureFilenameUsableOccupied2")
            { mTextureFilenameUsableOccupied2 = node.InnerText; return true; }
            else
                return base.SerializeMemberFromXml(context, node);
            // Only the base branch reaches this line; every other branch has already returned.
            return success;
        }

        /// <summary>
        /// Writes one element named nodeName containing the base data first and then one child per
        /// field. Because the reader matches each child by name, the order of these children does
        /// not matter for loading.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount is above 1, so a singly referenced
            // object's element has no attributes.
            if (RefCount > 1)
            { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
            // success is still true here, so base data is always written, and its result is the
            // only failure this method can report.
            success = success && base.SerializeToXml(context, "base");
            // Floats are written with the current culture's ToString and read back with
            // float.Parse under whatever culture is current at load time.
            context.XmlWriter.WriteElementString("mFadeStartHeightRatio", mFadeStartHeightRatio.ToString());
            // Reading mLightBarColor through the getter creates the default when the field is
            // null, so the color element is present after any save.
            if (mLightBarColor != null)
            { SerializeObjectToXml(context, mLightBarColor, "mLightBarColor"); }
            context.XmlWriter.WriteElementString("mReticleHeight", mReticleHeight.ToString());
            context.XmlWriter.WriteElementString("mReticleRadius", mReticleRadius.ToString());
            context.XmlWriter.WriteElementString("mRotationSpeed1", mRotationSpeed1.ToString());
            context.XmlWriter.WriteElementString("mRotationSpeed2", mRotationSpeed2.ToString());
            // Null file names become empty elements, so after a round trip through XML they come
            // back as empty strings.
            context.XmlWriter.WriteElementString("mTextureFilenameBusy1", mTextureFilenameBusy1 == null ? "" : mTextureFilenameBusy1);
            context.XmlWriter.WriteElementString("mTextureFilenameBusy2", mTextureFilenameBusy2 == null ? "" : mTextureFilenameBusy2);
            context.XmlWriter.WriteElementString("mTextureFilenameInactive1", mTextureFilenameInactive1 == null ? "" : mTextureFilenameInactive1);
            context.XmlWriter.WriteElementString("mTextureFilenameInactive2", mTextureFilenameInactive2 == null ? "" : mTextureFilenameInactive2);
            context.XmlWriter.WriteElementString("mTextureFilenamePathBlock1", mTextureFilenamePathBlock1 == null ? "" : mTextureFilenamePathBlock1);
            context.XmlWriter.WriteElementString("mTextureFilenamePathBlock2", mTextureFilenamePathBlock2 == null ? "" : mTextureFilenamePathBlock2);
            context.XmlWriter.WriteElementString("mTextureFilenameUsableEmpty1", mTextureFilenameUsableEmpty1 == null ? "" : mTextureFilenameUsableEmpty1);
            context.XmlWriter.WriteElementString("mTextureFilenameUsableEmpty2", mTextureFilenameUsableEmpty2 == null ? "" : mTextureFilenameUsableEmpty2);
            context.XmlWriter.WriteElementString("mTextureFilenameUsableOccupied1", mTextureFilenameUsableOccupied1 == null ? "" : mTextureFilenameUsableOccupied1);
            context.XmlWriter.WriteElementString("mTextureFilenameUsableOccupied2", mTextureFilenameUsableOccupied2 == null ? "" : mTextureFilenameUsableOccupied2);
            // Closes the element opened with nodeName, so nested calls for the base data and the
            // color have already closed their own elements.
            context.XmlWriter.WriteEndElement();
            return success;
        }

    }   // ReticleSettings class
}   // DRARORO namespace
