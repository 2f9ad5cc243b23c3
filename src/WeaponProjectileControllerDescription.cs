/*
 * Extends SingleTargetControllerDescription with two aiming times, both floats defaulting to 0.
 * Its binary record begins with its own packed version/size header and class hash, followed by the
 * two floats. It then calls the parent's Serialize, which writes a complete record of its own, so
 * one record sits nested inside the other. Each level checks its own version, hash and size on
 * load. The XML form nests the same way: the parent's element, itself holding a "base" child, is
 * written inside this one's "base" element.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class WeaponProjectileControllerDescription : SingleTargetControllerDescription
    {
        #region Properties
        /// <summary>
        /// Browsable(false) keeps these identity values out of the property grid. Serialize checks
        /// the static values, so they must match the instance ones.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1591850274; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 6; }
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
        static public new int StaticClassHashCode
        {
            get { return -1591850274; }
        }

        
        [Browsable(false)]
        static public new uint StaticClassVersion
        {
            get { return 6; }
        }

        [Browsable(false)]
        static public new string StaticFileExtension
        {
            get { return ""; }
        }

        [Browsable(false)]
        static public new string StaticDisplayName
        {
            get { return ""; }
        }

        /// <summary>
        /// Order 0 lists this property above the lead time, which has order 1.
        /// </summary>
        [global::System.ComponentModel.Description("How long to continue aiming at a target that is doomed.")]
        [global::System.ComponentModel.DisplayName("Doomed target aim time")]
        [PropertySortOrder(0)]
        public float mDoomedTargetAimTime
        {
            get { return _mDoomedTargetAimTime; }
            set { _mDoomedTargetAimTime = value; }
        }

        [global::System.ComponentModel.DisplayName("Target aim lead time")]
        [global::System.ComponentModel.Description("Aim at position where target might be in specified time.")]
        [PropertySortOrder(1)]
        public float mTargetAimLeadTime
        {
            get { return _mTargetAimLeadTime; }
            set { _mTargetAimLeadTime = value; }
        }

        #endregion Properties

        #region Constructors

        #endregion Constructors

        #region Serialization

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long offsetForSize = stream.GetOffset();

            // Store version & calculated hash with signature
            int localClassHash = StaticClassHashCode;
            // Version 6 becomes 0x06000000, with the size bits left as a zero placeholder.
            uint packedVersionHash = StaticClassVersion << 24;

            if (success)
                success = Serialize(context, stream, save, ref packedVersionHash);
            // On load these split the header that was read. On save they only split the
            // placeholder.
            uint fileVersion = (packedVersionHash >> 24);
            uint fileSize = (packedVersionHash & 0x0FFFFFF);
            if (success)
                success = Serialize(context, stream, save, ref localClassHash);

            // A mismatch makes every later step skip, so the floats and the nested parent record
            // are left unread.
            if(!save)
            {
                if (fileVersion != StaticClassVersion || localClassHash != StaticClassHashCode)
                    success = false;
            }

            // Stream order: the doomed time, then the lead time, then the parent's nested record.
            // Save and load must keep this order.
            if (success)
                success = Serialize(context, stream, save, ref _mDoomedTargetAimTime);
            
            if (success)
                success = Serialize(context, stream, save, ref _mTargetAimLeadTime);
            
            // Do header
            if (success)
                success = base.Serialize(context, stream, save);

            // The size covers this header, both floats and the whole nested parent record.
            long eofOffset = stream.GetOffset();
            long actualFileSize = eofOffset - offsetForSize;
            if (save)
            {
                // For example, a 60-byte record packs to 0x0600003C. The header is rewritten in
                // place, then the stream returns to the end.
                packedVersionHash = ClassVersion << 24 | (uint)(actualFileSize);
                stream.SeekAbsolute(offsetForSize);
                Serialize(context, stream, save, ref packedVersionHash);
                stream.SeekAbsolute(eofOffset);
            }

            // On a mismatch the stream moves to the stored end of the record, past the nested
            // parent record, and the load is reported as failed.
            if (!save && (long)fileSize != actualFileSize)
            {
                stream.SeekAbsolute(offsetForSize + fileSize);
                success = false;
            }

            return (success);
        }

        /// <summary>
        /// Reads or writes one of the two floats when asked by its property name. Other names go to
        /// the parent.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mDoomedTargetAimTime":
                    return Serialize(context, stream, save, ref _mDoomedTargetAimTime);
                case "mTargetAimLeadTime":
                    return Serialize(context, stream, save, ref _mTargetAimLeadTime);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        /// <summary>
        /// The children of "base" go to the parent's reader. That reader handles its own inner
        /// "base" element in the same way, which matches the nesting SerializeToXml produces.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
                case "mDoomedTargetAimTime":
                    // float.Parse uses the current culture, matching the ToString used when
                    // writing. Text it cannot parse throws.
                    mDoomedTargetAimTime = float.Parse(node.InnerXml);
                    return true;
                case "mTargetAimLeadTime":
                    mTargetAimLeadTime = float.Parse(node.InnerXml);
                    return true;
            }
return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// The parent writes its element under the name "base" and places its own "base" child
        /// inside it. The two floats follow as elements named as in SerializeMemberFromXml.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
                                    

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            success = success && base.SerializeToXml(context, "base");

                                
            context.XmlWriter.WriteElementString("mDoomedTargetAimTime", mDoomedTargetAimTime.ToString());

            
            context.XmlWriter.WriteElementString("mTargetAimLeadTime", mTargetAimLeadTime.ToString());

            
            context.XmlWriter.WriteEndElement();
            return (success);
        }

        #endregion Serialization

        /// <summary>
        /// Backing fields for the two aiming properties. Each defaults to 0 until it is set or
        /// loaded.
        /// </summary>
        private float _mDoomedTargetAimTime;
        private float _mTargetAimLeadTime;
    }
}
