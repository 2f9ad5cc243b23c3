/*
 * Declares three serializable types that share one binary framing: a 32-bit word with an 8-bit
 * version over a 24-bit byte size, then a class hash, then the body. The save path patches the
 * size in after writing the body, and the load path checks it. The message type and the
 * mission-event type add no fields and pass every member and XML node to their bases.
 * HPAmbientLightSettings writes three colors and three intensities before its base body. It fills
 * null colors with fixed defaults, resolves dotted member paths, and reads and writes each value
 * as a named XML element.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DRARORO;

namespace DRARORO
{
    #region MessageCarrier
    // Attaches powercore to a unit.
    public class HPMessageData_AttachPowerCore : HPMessageData_NetworkBase
    {
        /// <summary>
        /// Nothing is set here; every stored value comes from HPMessageData_NetworkBase through
        /// base.Serialize.
        /// </summary>
        public HPMessageData_AttachPowerCore() : base() { }

        #region Common
        #region Static
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension { get { return StaticFileExtension; } }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName { get { return StaticDisplayName; } }

        /// <summary>
        /// This constant is written right after the version word and compared on load. Data saved
        /// earlier only loads back while the constant and StaticClassVersion stay unchanged.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode { get { return -549091580; } }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion { get { return 0x00000000; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion
        #region Serialize
        /// <summary>
        /// The order is fixed: version/size word, hash, base body. A load must read the same
        /// sequence that a save wrote.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serializeOk = true;

            //==========================================
            // Get stream offset before serializing header
            //==========================================
            long streamStart = stream.GetOffset();


            //==========================================
            // Serialize header
            //==========================================
            int tempClassHashCode = StaticClassHashCode;
            // The 24-bit size field starts at zero and is filled in only after the body is
            // written.
            uint tempClassVersion = StaticClassVersion << 24;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);

            // Reading the word back splits it into the saved version, taken from bits 24 to 31,
            // and the saved size, taken from bits 0 to 23.
            uint expectedClassVersion = tempClassVersion >> 24;
            uint compiledSize = tempClassVersion & 0xFFFFFF;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<Int32>(context, stream, save, ref tempClassHashCode);

            // Only the load path checks the header, because on save both values are this class's
            // own constants.
            if (!save)
            {
                // Ensure class versions are the same
                if ((expectedClassVersion != StaticClassVersion)
                    || ((Int32)tempClassHashCode != StaticClassHashCode))
                    serializeOk = false;
            }


            //==========================================
            // Serialize class body
            //==========================================
            if (serializeOk)
                serializeOk &= base.Serialize(context, stream, save);


            //==========================================
            // Verify class body serialized the expected number of bytes.
            // If size is incorrect, update header so that
            // loading only deserializes as much data as was
            // stored and saving contains the correct size.
            //==========================================
            long streamEnd = stream.GetOffset();
            // The span includes the header bytes because streamStart was taken before the version
            // word.
            long streamSize = streamEnd - streamStart;

            // Once the body length is known, the save path writes the word a second time at its
            // original offset. It then restores the position so later writes continue after the
            // body.
            if (save)
            {
                // Update size in saved file.
                tempClassVersion = (ClassVersion << 24) | (uint)streamSize;

                // For example, if version 0 and header plus body took 16 bytes, the rewritten word
                // is 0x00000010.
                stream.SeekAbsolute(streamStart);
                HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);
                stream.SeekAbsolute(streamEnd);
            }

            // A size mismatch fails the load but still moves the stream to the stored end, so a
            // following object can be read at its own start.
            if (save == false && ((long)compiledSize != streamSize))
            {
                // Skip to the end of the stored data and
                // return a failure code from serialization.
                stream.SeekAbsolute(streamStart + (long)compiledSize);
                serializeOk = false;
            }

            return serializeOk;
        }
        #endregion
        #region SerializeMember
        /// <summary>
        /// This class adds no members, so every member path goes to the base.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion
        #region SerializeMemberFromXml
        /// <summary>
        /// A "base" element holds the base members as children. Any other node name goes straight
        /// to the base handler.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            bool serializeOk = true;
            switch (node.Name)
            {
                case "base":
                    {
                        serializeOk       = true;
                        // The result is the AND over all children, so one failing child fails the
                        // whole "base" node.
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                            serializeOk &= base.SerializeMemberFromXml(context, childNode);
                        break;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }

            return serializeOk;
        }
        #endregion
        #region SerializeToXml
        /// <summary>
        /// The output is an element named nodeName wrapping one child element "base" for the
        /// inherited members.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool serializeOk = true;
            context.XmlWriter.WriteStartElement(nodeName);

            // The Xref attribute appears only when RefCount exceeds 1.
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            serializeOk &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return serializeOk;
        }
        #endregion
        #endregion
    }
    #endregion

    #region PropertyClass
    /// <summary>
    /// Stores three colors with an intensity for each. The getters replace a null color with a
    /// fixed default, so code that reads through a property never sees null.
    /// </summary>
    public class HPAmbientLightSettings : HPSerializable
    {
        public HPAmbientLightSettings() : base() { }

        #region Common
        #region Static
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension { get { return StaticFileExtension; } }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName { get { return StaticDisplayName; } }

        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode { get { return -1625209127; } }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion { get { return 0x00000000; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion
        #region Serialize
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serializeOk = true;

            //==========================================
            // Get stream offset before serializing header
            //==========================================
            long streamStart = stream.GetOffset();


            //==========================================
            // Serialize header
            //==========================================
            int tempClassHashCode = StaticClassHashCode;
            // The version moves to the top byte; the zero low bits are later replaced by the span
            // length.
            uint tempClassVersion = StaticClassVersion << 24;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);

            uint expectedClassVersion = tempClassVersion >> 24;
            uint compiledSize = tempClassVersion & 0xFFFFFF;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<Int32>(context, stream, save, ref tempClassHashCode);

            if (!save)
            {
                // Ensure class versions are the same
                if ((expectedClassVersion != StaticClassVersion)
                    || ((Int32)tempClassHashCode != StaticClassHashCode))
                    serializeOk = false;
            }


            //==========================================
            // Serialize class body
            //==========================================
            if (_mGroundColor == null)
                _mGroundColor = new HPColor(224,228,255);
            // Defaults are set before the body is handled, so a ref call never receives a null
            // color. They match the property getters' defaults.
            if (_mHorizonColor == null)
                _mHorizonColor = new HPColor(143,121,130);
            if (_mSkyColor == null)
                _mSkyColor = new HPColor(120,168,240);

            // The six fields are handled in a fixed order: ground color, ground intensity, horizon
            // color, horizon intensity, sky color, sky intensity. Loading depends on the same
            // order as saving.
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<HPColor>(context, stream, save, ref _mGroundColor);
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<float>(context, stream, save, ref _mGroundColorIntensity);
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<HPColor>(context, stream, save, ref _mHorizonColor);
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<float>(context, stream, save, ref _mHorizonColorIntensity);
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<HPColor>(context, stream, save, ref _mSkyColor);
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<float>(context, stream, save, ref _mSkyColorIntensity);

            // Unlike the two message types, this class stores its own fields first and the base
            // body after them.
            if (serializeOk)
                serializeOk &= base.Serialize(context, stream, save);


            //==========================================
            // Verify class body serialized the expected number of bytes.
            // If size is incorrect, update header so that
            // loading only deserializes as much data as was
            // stored and saving contains the correct size.
            //==========================================
            long streamEnd = stream.GetOffset();
            // The span covers the header, the six fields and the base body together.
            long streamSize = streamEnd - streamStart;

            if (save)
            {
                // Update size in saved file.
                tempClassVersion = (ClassVersion << 24) | (uint)streamSize;

                stream.SeekAbsolute(streamStart);
                HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);
                stream.SeekAbsolute(streamEnd);
            }

            // On load, the span read is compared with the stored size. A mismatch seeks to the end
            // of the stored data and returns false.
            if (save == false && ((long)compiledSize != streamSize))
            {
                // Skip to the end of the stored data and
                // return a failure code from serialization.
                stream.SeekAbsolute(streamStart + (long)compiledSize);
                serializeOk = false;
            }

            return serializeOk;
        }
        #endregion
        #region SerializeMember
        /// <summary>
        /// Finds one field by name, where a prefix such as "mGroundColor." passes the rest of the
        /// path to that color's own SerializeMember. Unmatched names fall through the nested
        /// switches to the base.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch(memberName)
            {
                case "mGroundColor":
                    return HPSerializable.Serialize<HPColor>(context, stream, save, ref _mGroundColor);
                default:
                // "mGroundColor." is 13 characters, so Substring(13) turns "mGroundColor.X" into
                // "X". The property getter supplies a default color if the field is null.
                if (memberName.StartsWith("mGroundColor."))
                    return mGroundColor.SerializeMember(context, memberName.Substring(13), stream, save);
                else switch(memberName)
                {
                case "mGroundColorIntensity":
                    return HPSerializable.Serialize<float>(context, stream, save, ref _mGroundColorIntensity);
                case "mHorizonColor":
                    return HPSerializable.Serialize<HPColor>(context, stream, save, ref _mHorizonColor);
                default:
                // "mHorizonColor." is 14 characters, so Substring(14) drops the prefix and keeps
                // the rest of the path.
                if (memberName.StartsWith("mHorizonColor."))
                    return mHorizonColor.SerializeMember(context, memberName.Substring(14), stream, save);
                else switch(memberName)
                {
                case "mHorizonColorIntensity":
                    return HPSerializable.Serialize<float>(context, stream, save, ref _mHorizonColorIntensity);
                case "mSkyColor":
                    return HPSerializable.Serialize<HPColor>(context, stream, save, ref _mSkyColor);
                default:
                // "mSkyColor." is 10 characters, so Substring(10) leaves only the path inside the
                // sky color.
                if (memberName.StartsWith("mSkyColor."))
                    return mSkyColor.SerializeMember(context, memberName.Substring(10), stream, save);
                else switch(memberName)
                {
                case "mSkyColorIntensity":
                    return HPSerializable.Serialize<float>(context, stream, save, ref _mSkyColorIntensity);
                default:
                    // Any name not matched above, including one that only shares a prefix without
                    // the dot, goes to the base class.
                    return base.SerializeMember(context, memberName, stream, save);
                }
                }
                }
            }
        }
        #endregion
        #region SerializeMemberFromXml
        /// <summary>
        /// Each field has an element of its own name. The "base" element's children go to the base
        /// class, and any other node also goes to the base.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            bool serializeOk = true;
            switch (node.Name)
            {
                case "base":
                    {
                        serializeOk       = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                            serializeOk &= base.SerializeMemberFromXml(context, childNode);
                        break;
                    }
                case "mGroundColor":
                    // The color is built from the node by SerializeObjectFromXml and cast to
                    // HPColor. Assigning through the property replaces the whole color object.
                    mGroundColor                = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;
                case "mGroundColorIntensity":
                    // float.Parse reads the node's inner text with the current culture and throws
                    // on text that is not a number instead of returning false.
                    mGroundColorIntensity       = float.Parse(node.InnerXml);
                    return true;
                case "mHorizonColor":
                    mHorizonColor               = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;
                case "mHorizonColorIntensity":
                    mHorizonColorIntensity      = float.Parse(node.InnerXml);
                    return true;
                case "mSkyColor":
                    mSkyColor                   = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
                    return true;
                case "mSkyColorIntensity":
                    mSkyColorIntensity          = float.Parse(node.InnerXml);
                    return true;
                default:
                    return base.SerializeMemberFromXml(context, node);
            }

            return serializeOk;
        }
        #endregion
        #region SerializeToXml
        /// <summary>
        /// Writes the base members first under "base" and then each field as a named element, in
        /// the same order as the binary form.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool serializeOk = true;
            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            serializeOk &= base.SerializeToXml(context, "base");
            // Reading mGroundColor through its getter fills a null field with the default. The
            // same holds for the other two colors.
            if(mGroundColor != null)
                HPSerializable.SerializeObjectToXml(context, mGroundColor, "mGroundColor");
            // ToString uses the current culture. Reading the text back with float.Parse gives the
            // same value only under the same number format.
            context.XmlWriter.WriteElementString("mGroundColorIntensity", mGroundColorIntensity.ToString());
            if(mHorizonColor != null)
                HPSerializable.SerializeObjectToXml(context, mHorizonColor, "mHorizonColor");
            context.XmlWriter.WriteElementString("mHorizonColorIntensity", mHorizonColorIntensity.ToString());
            if(mSkyColor != null)
                HPSerializable.SerializeObjectToXml(context, mSkyColor, "mSkyColor");
            context.XmlWriter.WriteElementString("mSkyColorIntensity", mSkyColorIntensity.ToString());
            context.XmlWriter.WriteEndElement();
            return serializeOk;
        }
        #endregion
        #endregion
        /// <summary>
        /// The color fields start null and are filled on first use by the getters or by Serialize.
        /// The intensity fields start at 0.4, 0.5 and 0.4.
        /// </summary>
        private HPColor _mGroundColor;
        private float _mGroundColorIntensity = 0.4f;
        private HPColor _mHorizonColor;
        private float _mHorizonColorIntensity = 0.5f;
        private HPColor _mSkyColor;
        private float _mSkyColorIntensity = 0.4f;
        /// <summary>
        /// The getter assigns the default (224,228,255) to the field when it is null, then returns
        /// the field. The setter stores whatever it is given, including null.
        /// </summary>
        [System.ComponentModel.Description("Color used for the ground in the ambient light model.")]
        [PropertySortOrder(1)]
        [System.ComponentModel.DisplayName("Ground Color")]
        public HPColor mGroundColor { get { return _mGroundColor == null ? _mGroundColor = new HPColor(224,228,255) : _mGroundColor; } set { _mGroundColor = value; } }
        /// <summary>
        /// The setter does not clamp, so a value outside the slider range of 0 to 1 is stored and
        /// serialized unchanged.
        /// </summary>
        [System.ComponentModel.DisplayName("Ground Intensity")]
        [System.ComponentModel.Description("Intensity of the ground color.")]
        [PropertySortOrder(4)]
        [SliderRange(0.0f, 1.0f, -1)]
        public float mGroundColorIntensity { get { return _mGroundColorIntensity; } set { _mGroundColorIntensity = value; } }
        /// <summary>
        /// A null horizon color is replaced by (143,121,130) on first read through this getter.
        /// </summary>
        [PropertySortOrder(2)]
        [System.ComponentModel.DisplayName("Horizon Color")]
        [System.ComponentModel.Description("Color used for the horizon in the ambient light model.")]
        public HPColor mHorizonColor { get { return _mHorizonColor == null ? _mHorizonColor = new HPColor(143,121,130) : _mHorizonColor; } set { _mHorizonColor = value; } }
        [System.ComponentModel.DisplayName("Horizon Intensity")]
        [PropertySortOrder(5)]
        [System.ComponentModel.Description("Intensity of the horizon color.")]
        [SliderRange(0.0f, 1.0f, -1)]
        public float mHorizonColorIntensity { get { return _mHorizonColorIntensity; } set { _mHorizonColorIntensity = value; } }
        /// <summary>
        /// The sort values run from 0 to 5 across the six properties. The colors take 0 to 2 and
        /// the intensities take 3 to 5.
        /// </summary>
        [System.ComponentModel.DisplayName("Sky Color")]
        [System.ComponentModel.Description("Color used for the sky in the ambient light model.")]
        [PropertySortOrder(0)]
        public HPColor mSkyColor { get { return _mSkyColor == null ? _mSkyColor = new HPColor(120,168,240) : _mSkyColor; } set { _mSkyColor = value; } }
        /// <summary>
        /// As with the other intensities, the 0 to 1 range is only declared by the attribute and is
        /// not enforced by the setter.
        /// </summary>
        [System.ComponentModel.DisplayName("Sky Intensity")]
        [System.ComponentModel.Description("Intensity of the sky color.")]
        [SliderRange(0.0f, 1.0f, -1)]
        [PropertySortOrder(3)]
        public float mSkyColorIntensity { get { return _mSkyColorIntensity; } set { _mSkyColorIntensity = value; } }
    }
    #endregion

    // 102663547
    public class FormationScriptMarker : ImmediateMissionEvent
    {
        /// <summary>
        /// Adds no fields, so its stored content is whatever ImmediateMissionEvent writes, inside
        /// this class's header.
        /// </summary>
        public FormationScriptMarker() : base() { }

        #region Common
        #region Static
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension { get { return StaticFileExtension; } }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName { get { return StaticDisplayName; } }

        /// <summary>
        /// Equal to the number in the comment above the class. It is written after the version word
        /// and must match on load.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode { get { return 102663547; } }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion { get { return 0x00000000; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension { get { return ""; } }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName { get { return ""; } }
        #endregion
        #region Serialize
        /// <summary>
        /// Uses the same framing as the other two types. Only the hash constant differs, so data
        /// written by one type fails the hash check when read as another.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serializeOk = true;

            //==========================================
            // Get stream offset before serializing header
            //==========================================
            long streamStart = stream.GetOffset();


            //==========================================
            // Serialize header
            //==========================================
            int tempClassHashCode = StaticClassHashCode;
            // Version 0 shifted left by 24 is 0, so before patching the whole word is the zero
            // placeholder.
            uint tempClassVersion = StaticClassVersion << 24;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);

            uint expectedClassVersion = tempClassVersion >> 24;
            // Masking with 0xFFFFFF keeps the low 24 bits of the word, which hold the stored span
            // length.
            uint compiledSize = tempClassVersion & 0xFFFFFF;
            if (serializeOk)
                serializeOk &= HPSerializable.Serialize<Int32>(context, stream, save, ref tempClassHashCode);

            if (!save)
            {
                // Ensure class versions are the same
                if ((expectedClassVersion != StaticClassVersion)
                    || ((Int32)tempClassHashCode != StaticClassHashCode))
                    serializeOk = false;
            }


            //==========================================
            // Serialize class body
            //==========================================
            if (serializeOk)
                serializeOk &= base.Serialize(context, stream, save);


            //==========================================
            // Verify class body serialized the expected number of bytes.
            // If size is incorrect, update header so that
            // loading only deserializes as much data as was
            // stored and saving contains the correct size.
            //==========================================
            long streamEnd = stream.GetOffset();
            long streamSize = streamEnd - streamStart;

            // The word is rewritten with ClassVersion in the top byte and the measured span in the
            // low 24 bits.
            if (save)
            {
                // Update size in saved file.
                tempClassVersion = (ClassVersion << 24) | (uint)streamSize;

                stream.SeekAbsolute(streamStart);
                HPSerializable.Serialize<uint>(context, stream, save, ref tempClassVersion);
                stream.SeekAbsolute(streamEnd);
            }

            // When a load reads a span different from the stored size, the stream jumps to the
            // stored end and the result is false.
            if (save == false && ((long)compiledSize != streamSize))
            {
                // Skip to the end of the stored data and
                // return a failure code from serialization.
                stream.SeekAbsolute(streamStart + (long)compiledSize);
                serializeOk = false;
            }

            return serializeOk;
        }
        #endregion
        #region SerializeMember
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion
        #region SerializeMemberFromXml
        /// <summary>
        /// Only a "base" element is handled here, by passing each child to ImmediateMissionEvent.
        /// Every other node goes to the base unchanged.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            bool serializeOk = true;
            switch (node.Name)
            {
                case "base":
                    {
                        serializeOk       = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                            serializeOk &= base.SerializeMemberFromXml(context, childNode);
                        break;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }

            return serializeOk;
        }
        #endregion
        #region SerializeToXml
        /// <summary>
        /// Writes an element holding only the inherited members under "base", plus the Xref
        /// attribute when more than one reference exists.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool serializeOk = true;
            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            serializeOk &= base.SerializeToXml(context, "base");
            context.XmlWriter.WriteEndElement();
            return serializeOk;
        }
        #endregion
        #endregion
    }
}
