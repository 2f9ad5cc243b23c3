/*
 * Stores whether gamepad feedback is on, plus a list of per-event feedback settings, and moves
 * both between a binary stream and XML. Serialize frames the flag, the list and the base data in a
 * record. Its header is patched with the real size on save and checked on load, and the list goes
 * through the base class's list overload. The XML writer emits base data, then the flag, then the
 * list only when it has items, each item named by its type. The reader rebuilds the list from
 * those children.
 */
namespace DRARORO
{
    using System;
    using System.Xml;
    using System.Windows.Forms;
    using DRARORO;
    using System.ComponentModel;

    public class HPGamepadFeedbackSettings : HPSerializable
    {
        /// <summary>
        /// Feedback is on by default, and the list starts empty rather than null.
        /// </summary>
        private bool _mEnabled = true;
        private SerializableList<HPGamepadFeedbackEventSettings> _mEventSettings = new SerializableList<HPGamepadFeedbackEventSettings>();

        /// <summary>
        /// The instance and static hash and version must stay equal: load checks the static ones,
        /// save patches the header with ClassVersion.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 1588463044; }
        }
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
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

        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return 1588463044; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 0; }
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
        
        [DisplayName("Enabled")]
        [DescriptionAttribute("Turn on/off feedback events.")]
        [PropertySortOrder(0)]
        public bool mEnabled
        {
            get { return _mEnabled; }
            set { _mEnabled = value; }
        }
        [DisplayName("Events")]
        [DescriptionAttribute("This is a list of the feedback events for the game.")]
        [PropertySortOrder(1)]
        public SerializableList<HPGamepadFeedbackEventSettings> mEventSettings
        {
            get { return _mEventSettings; }
            set { _mEventSettings = value; }
        }

        #region Constructors
        #endregion
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool lRetVal = true;

            long lStartOffset = stream.GetOffset();
            int lClassHash = StaticClassHashCode;
            // Placeholder header: version in the top 8 bits, size 0 in the low 24, rewritten with
            // the real size after a save.
            UInt32 lVersionAndSize = (StaticClassVersion << 24);

            long lPosition;
            long lSize;
            UInt32 lOldVersion;
            UInt32 lOldSize;

            if (lRetVal) lRetVal = Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
            // On load, a stored word of 0x00000030 would give version 0 and size 48.
            lOldVersion = ((lVersionAndSize >> 24));
            lOldSize = ((lVersionAndSize & 0x00FFFFFF));

            if (lRetVal) lRetVal = Serialize<int>(context, stream, save, ref lClassHash);
            // A wrong version or hash fails the load; the fields are then skipped and the size
            // check seeks past the record.
            if (!save)
            {
                if (lOldVersion != StaticClassVersion ||
                    lClassHash != StaticClassHashCode)
                {
                    lRetVal = false;
                }
            }

            // A null list, which the public setter allows, is replaced first so the list overload
            // always gets an object; this runs even when the header check failed.
            if (mEventSettings == null)
                mEventSettings = new SerializableList<HPGamepadFeedbackEventSettings>();

            if (lRetVal) lRetVal = Serialize<bool>(context, stream, save, ref _mEnabled);
            // The type argument names the element type while the ref passes the whole list.
            if (lRetVal) lRetVal = Serialize<HPGamepadFeedbackEventSettings>(context, stream, save, ref _mEventSettings);

            if (lRetVal) lRetVal = base.Serialize(context, stream, save);

            lPosition = stream.GetOffset();
            lSize = (lPosition - lStartOffset);

            if (save)
            {
                // Overwrite the header at the start with the measured size, which includes the
                // header, then seek back to the end.
                lVersionAndSize = ((ClassVersion << 24) | ((UInt32)lSize));
                stream.SeekAbsolute(lStartOffset);
                Serialize<UInt32>(context, stream, save, ref lVersionAndSize);
                stream.SeekAbsolute(lPosition);
            }

            // A size mismatch moves the stream to start plus the stored size, so the caller lands
            // after this record, and reports failure.
            if (!save &&
                (lOldSize != (UInt32)lSize))
            {
                stream.SeekAbsolute(lStartOffset + lOldSize);
                lRetVal = false;
            }

            return lRetVal;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mEnabled":
                    return Serialize<bool>(context, stream, save, ref _mEnabled);
                // Any name other than these two is passed on to the base class.
                case "mEventSettings":
                    return Serialize<HPGamepadFeedbackEventSettings>(context, stream, save, ref _mEventSettings);
            }

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            bool lRetVal;
            switch (node.Name)
            {
                case "mEnabled":
                    mEnabled = bool.Parse(node.InnerXml);
                    return true;
                case "mEventSettings":
                    // A fresh list replaces the old one, so loading does not append to existing
                    // items.
                    mEventSettings = new SerializableList<HPGamepadFeedbackEventSettings>();
                    foreach (XmlNode lNode in node.ChildNodes)
                    {
                        // Each child is built by SerializeObjectFromXml and cast; an object of
                        // another type makes the cast throw InvalidCastException.
                        mEventSettings.Add((HPGamepadFeedbackEventSettings)HPSerializable.SerializeObjectFromXml(context, lNode));
                    }
                    return true;

                case "base":
                    lRetVal = true;
                    foreach (XmlNode lNode in node.ChildNodes)
                    {
                        // &= visits every child even after a failure and reports false if any
                        // failed.
                        lRetVal &= base.SerializeMemberFromXml(context, lNode);
                    }
                    return lRetVal;
            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool lRetVal = true;
            context.XmlWriter.WriteStartElement(nodeName);

            // Only objects referenced more than once carry an Xref attribute.
            if (this.RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            lRetVal = lRetVal && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());
            // mEventSettings
            if (mEventSettings != null && mEventSettings.Count > 0)
            {
                // Reached only for a non-empty list; an empty or null list writes no element, so
                // reading then keeps the object's current list.
                context.XmlWriter.WriteStartElement("mEventSettings");
                foreach (HPGamepadFeedbackEventSettings val in mEventSettings)
                {
                    // Each item's element is named after its runtime type, so subclasses keep
                    // their own name.
                    HPSerializable.SerializeObjectToXml(context, val, val.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();

            return lRetVal;
        }
    }
}
