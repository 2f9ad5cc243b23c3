/*
 * Holds the game-mode camera tuning values and a nested CameraActionSettings, and shows them in
 * the editor's property grid: movement, mouse and controller response, zoom, rotation, a
 * picture-in-picture rectangle and four test toggles. The fields take three paths. Serialize reads
 * or writes a fixed-order binary block framed by a version/size header and the class hash.
 * SerializeMember moves one field chosen by name, and SerializeToXml with SerializeMemberFromXml
 * writes and reads one XML element per field. The nested settings object is created on first use,
 * so the property, the binary path and the XML writer all see an instance. Adding or renaming a
 * field means updating every one of these paths together with the private defaults.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms.Design;

namespace DRARORO
{
    public class GameCameraSettings : HPSerializable
    {
        #region Editor Properties

        /// <summary>
        /// PropertySortOrder only sets the grid order (0 to 26 here). The binary and XML paths list
        /// fields alphabetically by member name, so moving a property in the grid changes neither
        /// stored format.
        /// </summary>
        [DisplayName("Acceleration"),
        Description("Acceleration of the camera in game mode."),
        PropertySortOrder(0)]
        public float mAcceleration
        {
            // Every plain property here passes straight through to its backing field; no setter
            // clamps or checks the value, so negatives or NaN are stored as given.
            get { return _mAcceleration; }
            set { _mAcceleration = value; }
        }

        [DisplayName("Max Speed"),
        Description("The maximum speed of the camera in game mode."),
        PropertySortOrder(1)]
        public float mSpeedMax
        {
            get { return _mSpeedMax; }
            set { _mSpeedMax = value; }
        }

        [DisplayName("Mouse Speed Multiplier"),
        Description("Used to increase target mouse speed."),
        PropertySortOrder(2)]
        public float mMouseSpeedMultiplier
        {
            get { return _mMouseSpeedMultiplier; }
            set { _mMouseSpeedMultiplier = value; }
        }

        [DisplayName("Mouse Speed Smoothing"),
        Description("How much of current Mouse Speed to keep when calculating new mouse speed."),
        PropertySortOrder(3)]
        public float mMouseSpeedSmoothing
        {
            get { return _mMouseSpeedSmoothing; }
            set { _mMouseSpeedSmoothing = value; }
        }

        [DisplayName("Drag"),
        Description("Drag force per second applied to camera movement."),
        PropertySortOrder(4)]
        public float mDrag
        {
            get { return _mDrag; }
            set { _mDrag = value; }
        }

        [DisplayName("Zoom Speedup"),
        Description("How much the acceleration goes up based on zoom."),
        PropertySortOrder(5)]
        public float mZoomSpeedUp
        {
            get { return _mZoomSpeedUp; }
            set { _mZoomSpeedUp = value; }
        }

        [DisplayName("Zoom Drag Adjust"),
        Description("How much the drag goes up based on zoom."),
        PropertySortOrder(6)]
        public float mZoomDragAdjust
        {
            get { return _mZoomDragAdjust; }
            set { _mZoomDragAdjust = value; }
        }

        /// <summary>
        /// The default of 0.25 is kept in _mDeadZone below and applies until a load or an edit
        /// replaces it.
        /// </summary>
        [Description("Magnitude of the vector that the game camera input must exceed to cause movement."),
        DisplayName("Dead Zone"),
        PropertySortOrder(7)]
        public float mDeadZone
        {
            get { return _mDeadZone; }
            set { _mDeadZone = value; }
        }

        [DisplayName("Controller Response Exponent"),
        Description("How much deceleration there is at lower positions"),
        PropertySortOrder(8)]
        public float mControllerResponseExponent
        {
            get { return _mControllerResponseExponent; }
            set { _mControllerResponseExponent = value; }
        }

        [DisplayName("Controller Response Linear"),
        Description("How much linear affect there is to the acceleration curve"),
        PropertySortOrder(9)]
        public float mControllerResponseLinear
        {
            get { return _mControllerResponseLinear; }
            set { _mControllerResponseLinear = value; }
        }

        [DisplayName("Zoom Increment"),
        Description("Camera zoom increment per mouse wheel tick."),
        PropertySortOrder(10)]
        public float mZoomIncrement
        {
            get { return _mZoomIncrement; }
            set { _mZoomIncrement = value; }
        }

        [DisplayName("Zoom Interpolation Speed Multiplier"),
        Description("Multiplier for the time it takes a single increment zoom to stabilize (1 second)."),
        PropertySortOrder(11)]
        public float mZoomInterpolationSpeedMultiplier
        {
            get { return _mZoomInterpolationSpeedMultiplier; }
            set { _mZoomInterpolationSpeedMultiplier = value; }
        }

        [DisplayName("Rotate Speed Multiplier"),
        Description("Multiplier for time it takes a camera rotation to complete (1 second)."),
        PropertySortOrder(12)]
        public float mRotateSpeedMultiplier
        {
            get { return _mRotateSpeedMultiplier; }
            set { _mRotateSpeedMultiplier = value; }
        }

        /// <summary>
        /// Never returns null: a missing instance is created on read. Assigning null is accepted,
        /// and the next read replaces it with a fresh default instance.
        /// </summary>
        [DisplayName("Camera Action Settings"),
        Description("Settings related to gameplay camera zoom, rotation, etc."),
        PropertySortOrder(13)]
        public CameraActionSettings mCameraActionSettings
        {
            get
            {
                if (_mCameraActionSettings == null)
                {
                    _mCameraActionSettings = new CameraActionSettings();
                }
                return _mCameraActionSettings;
            }
            set { _mCameraActionSettings = value; }
        }

        /// <summary>
        /// The PIP values share SliderRange(0.0f, 1.0f, -1). With the defaults, X plus width is
        /// 0.745 + 0.25 = 0.995 and Y plus height is 0.74 + 0.25 = 0.99, both within that 0 to 1
        /// range.
        /// </summary>
        [DisplayName("PIP X"),
        Description("X location of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(14)]
        public float mPIPX
        {
            get { return _mPIPX; }
            set { _mPIPX = value; }
        }

        [DisplayName("PIP Y"),
        Description("Y location of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(15)]
        public float mPIPY
        {
            get { return _mPIPY; }
            set { _mPIPY = value; }
        }

        [DisplayName("PIP Width"),
        Description("Width of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(16)]
        public float mPIPWidth
        {
            get { return _mPIPWidth; }
            set { _mPIPWidth = value; }
        }

        [DisplayName("PIP Height"),
        Description("Height of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(17)]
        public float mPIPHeight
        {
            get { return _mPIPHeight; }
            set { _mPIPHeight = value; }
        }

        /// <summary>
        /// Nothing in this class keeps width and height between their min and max. The defaults are
        /// min 0.25, current 0.25 and max 0.5 for both axes.
        /// </summary>
        [DisplayName("PIP Min Width"),
        Description("Min Width of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(18)]
        public float mPIPMinWidth
        {
            get { return _mPIPMinWidth; }
            set { _mPIPMinWidth = value; }
        }

        [DisplayName("PIP Min Height"),
        Description("Min Height of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(19)]
        public float mPIPMinHeight
        {
            get { return _mPIPMinHeight; }
            set { _mPIPMinHeight = value; }
        }

        [DisplayName("PIP Max Width"),
        Description("Max Width of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(20)]
        public float mPIPMaxWidth
        {
            get { return _mPIPMaxWidth; }
            set { _mPIPMaxWidth = value; }
        }

        [DisplayName("PIP Max Height"),
        Description("Max Height of the PIP camera"),
        SliderRange(0.0f, 1.0f, -1),
        PropertySortOrder(21)]
        public float mPIPMaxHeight
        {
            get { return _mPIPMaxHeight; }
            set { _mPIPMaxHeight = value; }
        }

        [DisplayName("PIP - Time to change size."),
        Description("Time to change from max/min size of PIP."),
        PropertySortOrder(22)]
        public float mPIPSizeChangeTime
        {
            get { return _mPIPSizeChangeTime; }
            set { _mPIPSizeChangeTime = value; }
        }

        /// <summary>
        /// Three of the four test toggles default to true; mTestConstantLookAt has no initializer,
        /// so it starts false.
        /// </summary>
        [DisplayName("Test Smooth Deceleration"),
        Description("True means limit speed to current speed when approaching target"),
        PropertySortOrder(23)]
        public bool mTestSmoothDeceleration
        {
            get { return _mTestSmoothDeceleration; }
            set { _mTestSmoothDeceleration = value; }
        }

        [DisplayName("Test Constant LookAt"),
        Description("True means always look at LookAt; False means keep constant pitch when rotating"),
        PropertySortOrder(24)]
        public bool mTestConstantLookAt
        {
            get { return _mTestConstantLookAt; }
            set { _mTestConstantLookAt = value; }
        }

        [DisplayName("Test FOV Zoom"),
        Description("True to test zoom with FOV and not translating closer to target"),
        PropertySortOrder(25)]
        public bool mTestFOVzoom
        {
            get { return _mTestFOVzoom; }
            set { _mTestFOVzoom = value; }
        }

        [DisplayName("Test Z From T"),
        Description("True: z value based on interpolating t value; " +
                    "false: z set with moveVector, phi delta limited when it moves towards target."),
        PropertySortOrder(26)]
        public bool mTestZfromT
        {
            get { return _mTestZfromT; }
            set { _mTestZfromT = value; }
        }

        #endregion

        #region DRARORO Inherited Class Implementation

        /// <summary>
        /// Hidden from the grid. The static forms are what a loaded header and hash are compared
        /// against, and the instance ClassVersion is what the back-patched header carries.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return 1833000079; } }
        [Browsable(false)]
        public override int ClassHashCode { get { return 1833000079; } }

        [Browsable(false)]
        public static uint StaticClassVersion { get { return 3; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 3; } }

        [Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }

        [Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            // Start of this block, used both to measure its size and to seek back and rewrite the
            // header.
            long offset = stream.GetOffset();

            int hashCode = StaticClassHashCode;
            // Placeholder header: version 3 in the top byte and a size of zero, giving 0x03000000
            // until the back-patch below.
            UInt32 classVersion = StaticClassVersion << 24;

            if (ret)
                ret = Serialize<UInt32>(context, stream, save, ref classVersion);
            // On load these hold the version and size that were read; the size is compared with
            // the bytes actually consumed further down.
            UInt32 versionRead = classVersion >> 24;
            UInt32 sizeRead = (classVersion & 0x00ffffff);

            if (ret)
                ret = Serialize<int>(context, stream, save, ref hashCode);

            if (!save)
            {
                // A version or hash mismatch leaves ret false, so every field read below is
                // skipped and the fields keep their current values.
                if (versionRead != StaticClassVersion || hashCode != StaticClassHashCode)
                    ret = false;
            }

            // Makes sure an instance exists before the nested object is passed by ref on either
            // save or load.
            if (_mCameraActionSettings == null)
                _mCameraActionSettings = new CameraActionSettings();

            // This sequence is the binary layout, and save and load walk it identically.
            // Reordering, retyping, adding or removing a field shifts every later value, and only
            // a raised ClassVersion lets older blocks be rejected rather than misread.
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mAcceleration);
            // The nested object sits between the first two floats. It takes up however many bytes
            // its own Serialize writes, and that count is included in this block's size.
            if (ret)
                ret = Serialize<CameraActionSettings>(context, stream, save, ref _mCameraActionSettings);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mControllerResponseExponent);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mControllerResponseLinear);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mDeadZone);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mDrag);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mMouseSpeedMultiplier);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mMouseSpeedSmoothing);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPHeight);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPMaxHeight);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPMaxWidth);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPMinHeight);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPMinWidth);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPSizeChangeTime);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPWidth);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPX);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mPIPY);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mRotateSpeedMultiplier);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mSpeedMax);
            // The four bools come in alphabetical order, mixed among the floats by member name
            // rather than grouped by type.
            if (ret)
                ret = Serialize<bool>(context, stream, save, ref _mTestConstantLookAt);
            if (ret)
                ret = Serialize<bool>(context, stream, save, ref _mTestFOVzoom);
            if (ret)
                ret = Serialize<bool>(context, stream, save, ref _mTestSmoothDeceleration);
            if (ret)
                ret = Serialize<bool>(context, stream, save, ref _mTestZfromT);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mZoomDragAdjust);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mZoomIncrement);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mZoomInterpolationSpeedMultiplier);
            if (ret)
                ret = Serialize<float>(context, stream, save, ref _mZoomSpeedUp);
  
            // Base data follows this class's own fields, so it is also covered by the size
            // measured below.
            if (ret)
                ret = base.Serialize(context, stream, save);

            long currentOffset = stream.GetOffset();
            long size = currentOffset - offset;

            if (save)
            {
                // Back-patch with the measured length. A block of 0x90 bytes at version 3 becomes
                // 0x03000090. The stream then returns to the block end so the caller continues
                // after it.
                classVersion = ClassVersion << 24 | (UInt32)(size);
                stream.SeekAbsolute(offset);
                Serialize<UInt32>(context, stream, save, ref classVersion);
                stream.SeekAbsolute(currentOffset);
            }

            // When the stored size differs from what was read, the stream is moved to the stored
            // end so later data stays aligned, and failure is reported.
            if (!save && sizeRead != (UInt32)size)
            {
                stream.SeekAbsolute(offset + sizeRead);	// we still have to skip
                ret = false;				// but somehow something wrong happened in serialization
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Reads or writes one field alone, with no header, hash or version check. Names are
            // matched exactly and case-sensitively, and any name not listed falls through to the
            // base.
            if (memberName == "mAcceleration")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mAcceleration);
            }

            // The exact name moves the whole nested object; a dotted name is routed into it
            // instead.
            if (memberName == "mCameraActionSettings")
            {
                return HPSerializable.Serialize<CameraActionSettings>(context, stream, save, ref _mCameraActionSettings);
            }
            else if (memberName.StartsWith("mCameraActionSettings."))
            {
                // Strips the 22-character prefix "mCameraActionSettings." and forwards the rest,
                // so "mCameraActionSettings.X" becomes "X". Going through the property guarantees
                // an instance exists first.
                return mCameraActionSettings.SerializeMember(context, memberName.Substring(22), stream, save);
            }

            if (memberName == "mControllerResponseExponent")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mControllerResponseExponent);
            }

            if (memberName == "mControllerResponseLinear")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mControllerResponseLinear);
            }

            if (memberName == "mDeadZone")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mDeadZone);
            }

            if (memberName == "mDrag")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mDrag);
            }

            if (memberName == "mMouseSpeedMultiplier")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mMouseSpeedMultiplier);
            }

            if (memberName == "mMouseSpeedSmoothing")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mMouseSpeedSmoothing);
            }

            if (memberName == "mPIPHeight")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPHeight);
            }

            if (memberName == "mPIPMaxHeight")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPMaxHeight);
            }

            if (memberName == "mPIPMaxWidth")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPMaxWidth);
            }

            if (memberName == "mPIPMinHeight")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPMinHeight);
            }

            if (memberName == "mPIPMinWidth")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPMinWidth);
            }

            if (memberName == "mPIPSizeChangeTime")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPSizeChangeTime);
            }

            if (memberName == "mPIPWidth")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPWidth);
            }

            if (memberName == "mPIPX")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPX);
            }

            if (memberName == "mPIPY")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mPIPY);
            }

            if (memberName == "mRotateSpeedMultiplier")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mRotateSpeedMultiplier);
            }

            if (memberName == "mSpeedMax")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mSpeedMax);
            }

            if (memberName == "mTestConstantLookAt")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mTestConstantLookAt);
            }

            if (memberName == "mTestFOVzoom")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mTestFOVzoom);
            }

            if (memberName == "mTestSmoothDeceleration")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mTestSmoothDeceleration);
            }

            if (memberName == "mTestZfromT")
            {
                return HPSerializable.Serialize<bool>(context, stream, save, ref _mTestZfromT);
            }

            if (memberName == "mZoomDragAdjust")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mZoomDragAdjust);
            }

            if (memberName == "mZoomIncrement")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mZoomIncrement);
            }

            if (memberName == "mZoomInterpolationSpeedMultiplier")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mZoomInterpolationSpeedMultiplier);
            }

            if (memberName == "mZoomSpeedUp")
            {
                return HPSerializable.Serialize<float>(context, stream, save, ref _mZoomSpeedUp);
            }
            // Names not handled above, including any base-class members, are resolved by the base.
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            bool ret;
            // Dispatches on the element name, so the element order in the XML does not matter.
            // Unknown names are passed to the base.
            switch (node.Name)
            {
                // Handles the wrapper written by SerializeToXml: each child goes to the base,
                // failures are combined with &=, and the result is returned after the switch.
                case "base":
                    ret = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, childNode);
                    }
                    break;
                case "mAcceleration":
                    // Each value case parses the element text and returns true. Malformed text
                    // makes float.Parse or bool.Parse throw rather than return false.
                    mAcceleration = float.Parse(node.InnerXml);
                    return true;
                case "mCameraActionSettings":
                    // Rebuilds the nested object from the element under the type name
                    // "CameraActionSettings" and stores it through the property setter.
                    mCameraActionSettings = (CameraActionSettings)SerializeObjectFromXml(context, node, "CameraActionSettings");
                    return true;
                case "mControllerResponseExponent":
                    mControllerResponseExponent = float.Parse(node.InnerXml);
                    return true;
                case "mControllerResponseLinear":
                    mControllerResponseLinear = float.Parse(node.InnerXml);
                    return true;
                case "mDeadZone":
                    mDeadZone = float.Parse(node.InnerXml);
                    return true;
                case "mDrag":
                    mDrag = float.Parse(node.InnerXml);
                    return true;
                case "mMouseSpeedMultiplier":
                    mMouseSpeedMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mMouseSpeedSmoothing":
                    mMouseSpeedSmoothing = float.Parse(node.InnerXml);
                    return true;
                case "mPIPHeight":
                    mPIPHeight = float.Parse(node.InnerXml);
                    return true;
                case "mPIPMaxHeight":
                    mPIPMaxHeight = float.Parse(node.InnerXml);
                    return true;
                case "mPIPMaxWidth":
                    mPIPMaxWidth = float.Parse(node.InnerXml);
                    return true;
                case "mPIPMinHeight":
                    mPIPMinHeight = float.Parse(node.InnerXml);
                    return true;
                case "mPIPMinWidth":
                    mPIPMinWidth = float.Parse(node.InnerXml);
                    return true;
                case "mPIPSizeChangeTime":
                    mPIPSizeChangeTime = float.Parse(node.InnerXml);
                    return true;
                case "mPIPWidth":
                    mPIPWidth = float.Parse(node.InnerXml);
                    return true;
                case "mPIPX":
                    mPIPX = float.Parse(node.InnerXml);
                    return true;
                case "mPIPY":
                    mPIPY = float.Parse(node.InnerXml);
                    return true;
                case "mRotateSpeedMultiplier":
                    mRotateSpeedMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mSpeedMax":
                    mSpeedMax = float.Parse(node.InnerXml);
                    return true;
                case "mTestConstantLookAt":
                    // bool.Parse accepts "True" and "False" in any letter case, which covers what
                    // bool.ToString writes.
                    mTestConstantLookAt = bool.Parse(node.InnerXml);
                    return true;
                case "mTestFOVzoom":
                    mTestFOVzoom = bool.Parse(node.InnerXml);
                    return true;
                case "mTestSmoothDeceleration":
                    mTestSmoothDeceleration = bool.Parse(node.InnerXml);
                    return true;
                case "mTestZfromT":
                    mTestZfromT = bool.Parse(node.InnerXml);
                    return true;
                case "mZoomDragAdjust":
                    mZoomDragAdjust = float.Parse(node.InnerXml);
                    return true;
                case "mZoomIncrement":
                    mZoomIncrement = float.Parse(node.InnerXml);
                    return true;
                case "mZoomInterpolationSpeedMultiplier":
                    mZoomInterpolationSpeedMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mZoomSpeedUp":
                    mZoomSpeedUp = float.Parse(node.InnerXml);
                    return true;
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
            return ret;
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;
            // Opens this object's element; every field below is written as a child of it.
            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            // The base content is nested in its own "base" element, which the reader hands back to
            // the base child by child.
            ret = ret && base.SerializeToXml(context, "base");

            // float.ToString and float.Parse both use the current culture, so the text round-trips
            // when it is read under the same culture settings.
            context.XmlWriter.WriteElementString("mAcceleration", mAcceleration.ToString());

            // The getter never returns null, so in practice this element is always written.
            if (mCameraActionSettings != null)
                SerializeObjectToXml(context, mCameraActionSettings, "mCameraActionSettings");

            context.XmlWriter.WriteElementString("mControllerResponseExponent", mControllerResponseExponent.ToString());
            context.XmlWriter.WriteElementString("mControllerResponseLinear", mControllerResponseLinear.ToString());
            context.XmlWriter.WriteElementString("mDeadZone", mDeadZone.ToString());
            context.XmlWriter.WriteElementString("mDrag", mDrag.ToString());
            context.XmlWriter.WriteElementString("mMouseSpeedMultiplier", mMouseSpeedMultiplier.ToString());
            context.XmlWriter.WriteElementString("mMouseSpeedSmoothing", mMouseSpeedSmoothing.ToString());
            context.XmlWriter.WriteElementString("mPIPHeight", mPIPHeight.ToString());
            context.XmlWriter.WriteElementString("mPIPMaxHeight", mPIPMaxHeight.ToString());
            context.XmlWriter.WriteElementString("mPIPMaxWidth", mPIPMaxWidth.ToString());
            context.XmlWriter.WriteElementString("mPIPMinHeight", mPIPMinHeight.ToString());
            context.XmlWriter.WriteElementString("mPIPMinWidth", mPIPMinWidth.ToString());
            context.XmlWriter.WriteElementString("mPIPSizeChangeTime", mPIPSizeChangeTime.ToString());
            context.XmlWriter.WriteElementString("mPIPWidth", mPIPWidth.ToString());
            context.XmlWriter.WriteElementString("mPIPX", mPIPX.ToString());
            context.XmlWriter.WriteElementString("mPIPY", mPIPY.ToString());
            context.XmlWriter.WriteElementString("mRotateSpeedMultiplier", mRotateSpeedMultiplier.ToString());
            context.XmlWriter.WriteElementString("mSpeedMax", mSpeedMax.ToString());
            // Booleans are written as "True" or "False".
            context.XmlWriter.WriteElementString("mTestConstantLookAt", mTestConstantLookAt.ToString());
            context.XmlWriter.WriteElementString("mTestFOVzoom", mTestFOVzoom.ToString());
            context.XmlWriter.WriteElementString("mTestSmoothDeceleration", mTestSmoothDeceleration.ToString());
            context.XmlWriter.WriteElementString("mTestZfromT", mTestZfromT.ToString());
            context.XmlWriter.WriteElementString("mZoomDragAdjust", mZoomDragAdjust.ToString());
            context.XmlWriter.WriteElementString("mZoomIncrement", mZoomIncrement.ToString());
            context.XmlWriter.WriteElementString("mZoomInterpolationSpeedMultiplier", mZoomInterpolationSpeedMultiplier.ToString());
            context.XmlWriter.WriteElementString("mZoomSpeedUp", mZoomSpeedUp.ToString());
            // Closes the element opened above; the base content and every field sit inside it.
            context.XmlWriter.WriteEndElement();
            return ret;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Defaults for a new object. XML loading only overwrites fields whose elements are
        /// present, so any field missing from the XML keeps its value here. A successful binary
        /// load overwrites every field.
        /// </summary>
        float _mAcceleration = 3000.0f;
        float _mControllerResponseExponent = 1.5f;
        float _mControllerResponseLinear = 1.0f;
        float _mDeadZone = 0.25f;
        float _mDrag = 0.00001f;
        float _mMouseSpeedMultiplier = 1.2f;
        float _mMouseSpeedSmoothing = 0.9f;
        float _mPIPHeight = 0.25f;
        float _mPIPMaxHeight = 0.5f;
        float _mPIPMaxWidth = 0.5f;
        float _mPIPMinHeight = 0.25f;
        float _mPIPMinWidth = 0.25f;
        float _mPIPSizeChangeTime = 0.25f;
        float _mPIPWidth = 0.25f;
        float _mPIPX = 0.745f;
        float _mPIPY = 0.74f;
        float _mRotateSpeedMultiplier = 2.0f;
        float _mSpeedMax = 5000.0f;
        bool _mTestFOVzoom = true;
        bool _mTestSmoothDeceleration = true;
        bool _mTestZfromT = true;
        float _mZoomDragAdjust = 3.0f;
        float _mZoomIncrement = 0.13f;
        float _mZoomInterpolationSpeedMultiplier = 3.0f;
        float _mZoomSpeedUp = 2.5f;

        /// <summary>
        /// Null until the property getter or Serialize creates it. _mTestConstantLookAt has no
        /// initializer and therefore defaults to false.
        /// </summary>
        CameraActionSettings _mCameraActionSettings;
        bool _mTestConstantLookAt;
        #endregion
    }
}
