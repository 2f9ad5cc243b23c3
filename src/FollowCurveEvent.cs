/*
 * Holds the settings of a mission event that moves along a named curve: a curve name, a follow
 * mode, start and end waits, an ease-in duration, an ease-out point, a primary speed, a look-ahead
 * value and two flags. It extends ImmediateMissionEvent and uses the same record scheme as the
 * other serializable classes. Serialize writes a version-and-length header and a class hash, then
 * the ten fields, then the base event's data, and patches the length in after saving.
 * SerializeMember reaches one field by name. The XML pair writes and reads each field as a text
 * element named after its property, with the base event nested under a base element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    ///
    /// Class
    ///
    public class FollowCurveEvent : ImmediateMissionEvent
    {
        //
        // Constructor
        //
        public FollowCurveEvent() { }
        //
        // HPSerializable
        //
        #region HPSerializable
        [Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }
        /// <summary>
        /// Each instance override returns its static counterpart, so the type and any instance
        /// report the same values.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }
        [Browsable(false)]
        public override String FileExtension { get { return StaticFileExtension; } }
        [Browsable(false)]
        public override String DisplayName { get { return StaticDisplayName; } }

        #region Static
        /// <summary>
        /// The hash follows the header in every record and must match on load, or the record is
        /// rejected.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -625282127; } }
        /// <summary>
        /// With version 0, the top 8 bits of the header are zero, so the saved header word equals
        /// the record length alone.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static String StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static String StaticDisplayName { get { return ""; } }
        #endregion
        /// <summary>
        /// One method both saves and loads, depending on save. The sequence of calls below is the
        /// binary layout, and a false result from any step skips all later steps.
        /// </summary>
        protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
        {
            Boolean result = true;

            // The start offset lets the header be rewritten after saving and lets a failed load
            // jump to the record's stored end.
            Int64 start_offset = stream.GetOffset();
            Int32 elemHash = StaticClassHashCode;
            // Placeholder header for saving: version 0 in the top 8 bits and a zero length, filled
            // in once the body's size is known.
            UInt32 elemInfo = StaticClassVersion << 24;


            if (result) result = Serialize<UInt32>(context, stream, save, ref elemInfo);
            // For example, a stored word of 0x00000050 gives elemVersion 0 and elemInitialLength
            // 80.
            UInt32 elemVersion = elemInfo >> 24;
            UInt32 elemInitialLength = elemInfo & 0x00FFFFFF;
            if (result) result = Serialize<Int32>(context, stream, save, ref elemHash);

            // A version or hash mismatch on load sets result to false, so none of the fields below
            // are read.
            if (!save)
            {
                if (elemVersion != StaticClassVersion || elemHash != StaticClassHashCode)
                    result = false;
            }

            // The ten fields go in alphabetical order of name, and the generic argument selects
            // each value's type. The curve name uses the overload without a type argument. Any
            // change to this order or set of fields makes records saved before the change
            // unreadable.
            if (result) result = Serialize(context, stream, save, ref _mCurveName);
            if (result) result = Serialize<Single>(context, stream, save, ref _mEaseInDuration);
            if (result) result = Serialize<Single>(context, stream, save, ref _mEaseOutCurveTime);
            if (result) result = Serialize<Single>(context, stream, save, ref _mEndWaitTime);
            if (result) result = Serialize<CurveFollowMode>(context, stream, save, ref _mFollowMode);
            if (result) result = Serialize<Single>(context, stream, save, ref _mLookAhead);
            if (result) result = Serialize<Boolean>(context, stream, save, ref _mPreExecute);
            if (result) result = Serialize<Single>(context, stream, save, ref _mPrimarySpeed);
            if (result) result = Serialize<Single>(context, stream, save, ref _mStartWaitTime);
            if (result) result = Serialize<Boolean>(context, stream, save, ref _mUseLookAt);
            // The base event's data is written or read last, inside this same record, so its
            // length counts toward this record's length.
            if (result) result = base.Serialize(context, stream, save);

            Int64 cend_offset = stream.GetOffset();
            // The length includes the header and the base event's data.
            Int64 length = cend_offset - start_offset;

            if (save)
            {
                // The length must fit in the low 24 bits, under 0x1000000. The stream seeks back
                // to overwrite the placeholder header, then returns to the end so later writes
                // follow the record.
                elemInfo = (ClassVersion << 24) | (UInt32)length;
                stream.SeekAbsolute(start_offset);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref elemInfo);
                stream.SeekAbsolute(cend_offset);
            }

            // If a loaded record's stored length differs from what was consumed, including after a
            // header mismatch, the stream moves to start plus the stored length and the method
            // reports failure.
            if (!save && ((Int64)elemInitialLength != length))
            {
                stream.SeekAbsolute(start_offset + (Int64)elemInitialLength);

                result = false;
            }

            return result;

        }
        /// <summary>
        /// Reads or writes a single field by property name, with no header, using the same call
        /// that Serialize makes for that field. Unknown names go to the base event.
        /// </summary>
        public override Boolean SerializeMember(HPSerializationContext context, String memberName, HPStream stream, Boolean save)
        {

            if (memberName == "mCurveName") return Serialize(context, stream, save, ref _mCurveName);
            if (memberName == "mEaseInDuration") return Serialize<Single>(context, stream, save, ref _mEaseInDuration);
            if (memberName == "mEaseOutCurveTime") return Serialize<Single>(context, stream, save, ref _mEaseOutCurveTime);
            if (memberName == "mEndWaitTime") return Serialize<Single>(context, stream, save, ref _mEndWaitTime);
            if (memberName == "mFollowMode") return Serialize<CurveFollowMode>(context, stream, save, ref _mFollowMode);
            if (memberName == "mLookAhead") return Serialize<Single>(context, stream, save, ref _mLookAhead);
            if (memberName == "mPreExecute") return Serialize<Boolean>(context, stream, save, ref _mPreExecute);
            if (memberName == "mPrimarySpeed") return Serialize<Single>(context, stream, save, ref _mPrimarySpeed);
            if (memberName == "mStartWaitTime") return Serialize<Single>(context, stream, save, ref _mStartWaitTime);
            if (memberName == "mUseLookAt") return Serialize<Boolean>(context, stream, save, ref _mUseLookAt);

            return base.SerializeMember(context, memberName, stream, save);

        }

        /// <summary>
        /// Assigns one field from an XML element named after its property. Names not handled here
        /// go to the base event's handler.
        /// </summary>
        protected override Boolean SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {

                case "base":
                    {
                        Boolean result = true;

                        // Children of the base element belong to the base event. Each is passed
                        // on, and the results are ANDed, so one failure makes the group report
                        // false while the other children are still applied.
                        foreach (XmlNode node2 in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, node2);
                        }

                        return result;
                    }

                case "mCurveName":
                    {
                        // An empty element gives an empty string, so a curve name written from
                        // null reads back as "".
                        mCurveName = node.InnerText;
                        return true;
                    }

                case "mEaseInDuration":
                    {
                        // Single.Parse here and Single.ToString in SerializeToXml both use the
                        // current culture. Text written under one decimal separator reads back
                        // only under a culture with the same separator. Text that is not a number
                        // throws rather than returning false.
                        mEaseInDuration = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mEaseOutCurveTime":
                    {
                        mEaseOutCurveTime = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mEndWaitTime":
                    {
                        mEndWaitTime = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mFollowMode":
                    {
                        // Enum.Parse takes the name that ToString wrote and throws on a name that
                        // CurveFollowMode does not define.
                        mFollowMode = (CurveFollowMode)Enum.Parse(typeof(CurveFollowMode), node.InnerXml);
                        return true;
                    }

                case "mLookAhead":
                    {
                        mLookAhead = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mPreExecute":
                    {
                        // Boolean.Parse accepts the True and False text that Boolean.ToString
                        // writes, ignoring case, and throws on anything else.
                        mPreExecute = Boolean.Parse(node.InnerXml);
                        return true;
                    }

                case "mPrimarySpeed":
                    {
                        mPrimarySpeed = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mStartWaitTime":
                    {
                        mStartWaitTime = Single.Parse(node.InnerXml);
                        return true;
                    }

                case "mUseLookAt":
                    {
                        mUseLookAt = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                default:
                    {
                        return base.SerializeMemberFromXml(context, node);
                    }

            }
        }

        /// <summary>
        /// Writes this event as one element named nodeName: the base event first under a base
        /// element, then the ten fields as text elements, under the names SerializeMemberFromXml
        /// reads.
        /// </summary>
        protected override Boolean SerializeToXml(HPSerializationContext context, String nodeName)
        {
            Boolean result = true;

            context.XmlWriter.WriteStartElement(nodeName);

            // Only an object with more than one reference gets an Xref attribute.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }

            // The base event is always written because result starts true. Its result only sets
            // the return value, and the fields and closing element are written regardless.
            result = result && base.SerializeToXml(context, "base");
            // A null curve name is written as an empty element.
            context.XmlWriter.WriteElementString("mCurveName", (this.mCurveName == null ? "" : this.mCurveName));
            // Floats, the enum and the booleans go through their ToString, which is the text the
            // matching Parse calls read back.
            context.XmlWriter.WriteElementString("mEaseInDuration", this.mEaseInDuration.ToString());
            context.XmlWriter.WriteElementString("mEaseOutCurveTime", this.mEaseOutCurveTime.ToString());
            context.XmlWriter.WriteElementString("mEndWaitTime", this.mEndWaitTime.ToString());
            context.XmlWriter.WriteElementString("mFollowMode", this.mFollowMode.ToString());
            context.XmlWriter.WriteElementString("mLookAhead", this.mLookAhead.ToString());
            context.XmlWriter.WriteElementString("mPreExecute", this.mPreExecute.ToString());
            context.XmlWriter.WriteElementString("mPrimarySpeed", this.mPrimarySpeed.ToString());
            context.XmlWriter.WriteElementString("mStartWaitTime", this.mStartWaitTime.ToString());
            context.XmlWriter.WriteElementString("mUseLookAt", this.mUseLookAt.ToString());
            context.XmlWriter.WriteEndElement();

            return result;
        }
        #endregion


        //
        // Variables
        //

        #region Variables
        private String _mCurveName;
        /// <summary>
        /// A new event starts with no start wait, end wait or ease-in. Ease-out starts at 1,
        /// look-ahead is 0.5, speed is 180, the mode is Forward and both flags are off. The curve
        /// name above starts null.
        /// </summary>
        private Single _mEaseInDuration = 0f;
        private Single _mEaseOutCurveTime = 1f;
        private Single _mEndWaitTime = 0f;
        private CurveFollowMode _mFollowMode = CurveFollowMode.Forward;
        private Single _mLookAhead = 0.5f;
        private Boolean _mPreExecute = false;
        private Single _mPrimarySpeed = 180f;
        private Single _mStartWaitTime = 0f;
        private Boolean _mUseLookAt = false;
        #endregion


        //
        // Properties
        //

        #region Properties



        [Description("The name of the curve to load and follow.")]
        [DisplayName("Curve Name")]
        [PropertySortOrder(0)]
        public String mCurveName
        {
            // PropertySortOrder values 0 to 9 order the grid as curve name, follow mode, start
            // wait, end wait, ease-in, primary speed, ease-out, look-ahead, use look-at and
            // pre-execute.
            get { return _mCurveName; }
            set { _mCurveName = value; }
        }

        /// <summary>
        /// The SliderRange arguments, 0 and 20 here, are not checked by the property. The setter
        /// stores any value, including one parsed from XML that lies outside that range.
        /// </summary>
        [SliderRange(0f, 20f, -1)]
        [DisplayName("Ease In Duration (seconds)")]
        [Description("")]
        [PropertySortOrder(4)]
        public Single mEaseInDuration
        {
            get { return _mEaseInDuration; }
            set { _mEaseInDuration = value; }
        }

        /// <summary>
        /// The ease-out point has a slider range of 0 to 1, and its default of 1 is that range's
        /// upper end.
        /// </summary>
        [PropertySortOrder(6)]
        [SliderRange(0f, 1f, -1)]
        [DisplayName("Ease Out Curve Time")]
        [Description("When to start easing towards zero speed.")]
        public Single mEaseOutCurveTime
        {
            get { return _mEaseOutCurveTime; }
            set { _mEaseOutCurveTime = value; }
        }

        [DisplayName("End Wait Time")]
        [PropertySortOrder(3)]
        [SliderRange(0f, 10f, -1)]
        [Description("Delay before transitioning out of the curve event once the end of the curve is reached.")]
        public Single mEndWaitTime
        {
            get { return _mEndWaitTime; }
            set { _mEndWaitTime = value; }
        }

        [DisplayName("Follow Mode")]
        [PropertySortOrder(1)]
        [Description("Controls how to move along the curve.")]
        public CurveFollowMode mFollowMode
        {
            get { return _mFollowMode; }
            set { _mFollowMode = value; }
        }

        /// <summary>
        /// Look-ahead is the only slider here with a nonzero minimum, 0.1; its default of 0.5 lies
        /// inside the range.
        /// </summary>
        [SliderRange(0.1f, 5f, -1)]
        [PropertySortOrder(7)]
        [DisplayName("Look Ahead")]
        [Description("Controls how far ahead along the curve to face while moving along it.")]
        public Single mLookAhead
        {
            get { return _mLookAhead; }
            set { _mLookAhead = value; }
        }

        /// <summary>
        /// A plain flag with no slider, stored and serialized like the other boolean, use look-at.
        /// </summary>
        [Description("Whether to initialize the level's starting camera position to the first point in the curve in anticipation of playing the curve immediately after the level loads in.")]
        [DisplayName("Pre-execute")]
        [PropertySortOrder(9)]
        public Boolean mPreExecute
        {
            get { return _mPreExecute; }
            set { _mPreExecute = value; }
        }

        /// <summary>
        /// The primary speed's slider runs from 0 to 500, and its default of 180 lies within that
        /// range.
        /// </summary>
        [Description("How quickly to move along the curve when not smoothing in or out.")]
        [PropertySortOrder(5)]
        [SliderRange(0f, 500f, -1)]
        [DisplayName("Primary Speed")]
        public Single mPrimarySpeed
        {
            get { return _mPrimarySpeed; }
            set { _mPrimarySpeed = value; }
        }

        /// <summary>
        /// The start wait and the end wait share the same 0 to 10 slider range and both default to
        /// 0.
        /// </summary>
        [Description("Delay before beginning movement along curve.")]
        [SliderRange(0f, 10f, -1)]
        [PropertySortOrder(2)]
        [DisplayName("Start Wait Time")]
        public Single mStartWaitTime
        {
            get { return _mStartWaitTime; }
            set { _mStartWaitTime = value; }
        }

        [PropertySortOrder(8)]
        [Description("Whether to use a look at target while moving along the curve. Overrides Look Ahead.")]
        [DisplayName("Use Look At")]
        public Boolean mUseLookAt
        {
            get { return _mUseLookAt; }
            set { _mUseLookAt = value; }
        }
        #endregion
    }
}
