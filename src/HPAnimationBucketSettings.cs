/*
 * Holds a named animation bucket, which is a list of HPAnimationSettings plus a play behavior, and
 * moves it between objects and two formats: a binary HPStream and XML. Serialize frames the
 * members with a header word and the class hash. The header word holds the version in its top byte
 * and the byte size in its low 24 bits. Serialize then reads or writes the members in a fixed
 * order, followed by the base-class data, and on save it patches the header with the measured
 * size. SerializeMember handles a single named member and falls back to the base class.
 * SerializeMemberFromXml and SerializeToXml must use the same element names for the XML to
 * round-trip.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class HPAnimationBucketSettings : HPSerializable
    {
        /// <summary>
        /// Starts as an empty list, so a new bucket serializes with zero animations; the property
        /// setter can store null, which Serialize replaces again before use.
        /// </summary>
        private SerializableList<HPAnimationSettings> _mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
        #region ClassGuids
        /// <summary>
        /// Keep equal to StaticClassHashCode, which is the value Serialize actually writes and
        /// checks.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get
            {
                return -1489291173;
            }
        }

        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            get
            {
                return -1489291173;
            }
        }

        #endregion
        #region ClassVersion

        /// <summary>
        /// Serialize first writes StaticClassVersion but rewrites the header with this instance
        /// value on save, while loading compares against StaticClassVersion, so the two must match.
        /// Only the top byte holds the version, so values above 255 lose bits.
        /// </summary>
        [Browsable(false)]
        public override uint ClassVersion
        {
            get
            {
                return 0;
            }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get
            {
                return 0;
            }
        }

        #endregion
        #region FileExtension

        [Browsable(false)]
        public override string FileExtension
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get
            {
                return "";
            }
        }


        #endregion
        #region DisplayName

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get
            {
                return "";
            }
        }

        #endregion
        #region mAnimationSettingsArray

        /// <summary>
        /// Animations to choose from.
        /// </summary>
        [PropertySortOrder(2)]
        [DisplayName("Animations")]
        [Description("Animations to choose from.")]
        public SerializableList<HPAnimationSettings> mAnimationSettingsArray
        {
            get { return _mAnimationSettingsArray; }
            set { _mAnimationSettingsArray = value; }
        }
        #endregion
        #region mName

        /// <summary>
        /// Name of animation bucket.
        /// </summary>
        [PropertySortOrder(0)]
        [DisplayName("Name")]
        [Description("Name of animation bucket.")]
        public string mName
        {
            get { return _mName; }
            set { _mName = value; }
        }
        private string _mName;
        #endregion
        #region mPlayBehavior

        /// <summary>
        /// Controls how animations from this bucket are chosen.
        /// </summary>
        [PropertySortOrder(1)]
        [DisplayName("Play Behavior")]
        [Description("Controls how animations from this bucket are chosen.")]
        public AnimationBucketPlayBehavior mPlayBehavior
        {
            get { return _mPlayBehavior; }
            set { _mPlayBehavior = value; }
        }
        private AnimationBucketPlayBehavior _mPlayBehavior;
        #endregion
        #region Serialize

        /// <summary>
        /// Works in both directions: with save true each ref argument is written, otherwise it is
        /// filled from the stream. Every step runs only while success is still true, so one failed
        /// read skips all later members and the base class.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;

            // remember where we started in the stream
            Int64 startingLocation = stream.GetOffset();

            // write/read class id for validation (use int)
            int classHashCode = StaticClassHashCode;

            // write/read class version for forward/backward compatibility (use byte rather than int to save space)
            // put class version in high byte of size so that a memberwise inspection of the file
            // still sees 4 byte values which all end in 0
            UInt32 classVersion = StaticClassVersion << 24;
            // process the class version in place
            if (success)
                success = HPSerializable.Serialize<UInt32>(context, stream, save, ref classVersion);
            // we'll interpret the version and non - version portions of the data below
            UInt32 serializedClassVersion = (classVersion >> 24);
            // Used only on load. Example: a stored word of 0x00000030 gives version 0 and a size
            // of 48 bytes.
            UInt32 serializedSize = (classVersion & 0x0ffffff);

            // process the class hash code value in place
            if (success)
                success = HPSerializable.Serialize<Int32>(context, stream, save, ref classHashCode);

            // don't bother reading on if we are finding garbage data
            if (!save)
            {
                // A wrong version or hash stops all further member reads; the size check at the
                // end then seeks to where the header says this object ends.
                if ((serializedClassVersion != StaticClassVersion) || (classHashCode != StaticClassHashCode))
                {
                     success = false;
                }
            }

            // Gives the ref call a list instance even when null was assigned through the property.
            if (_mAnimationSettingsArray == null)
                _mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
            // Members pass through the stream in a fixed order: the list, the name, the play
            // behavior, then the base class. Loading reads them back in that order, so reordering
            // or inserting a member changes the binary layout.
            if (success)
                    success = HPSerializable.Serialize<HPAnimationSettings>(context, stream, save, ref _mAnimationSettingsArray);


            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mName);


            if (success)
                    success = HPSerializable.Serialize<AnimationBucketPlayBehavior>(context, stream, save, ref _mPlayBehavior);


            // serialize the base class
            if (success)
                success = base.Serialize(context, stream, save);

            // The measured size covers everything from the header word through the base-class
            // data.
            Int64 actualLocation = stream.GetOffset();
            Int64 actualSize = actualLocation - startingLocation;

            // if we're saving, update the class version/size header with the actual size we just wrote
            if (save)
            {
                // Packs the instance version into the top byte and the measured size into the low
                // 24 bits; with version 0 and 48 bytes this gives 0x00000030. Sizes above
                // 16,777,215 bytes reach into the version byte.
                classVersion = ((ClassVersion << 24) | (UInt32)actualSize);
                // Seeks back to overwrite the header written earlier, then returns to the end so
                // later writes follow this object.
                stream.SeekAbsolute(startingLocation);
                HPSerializable.Serialize<UInt32>(context, stream, save, ref classVersion);
                stream.SeekAbsolute(actualLocation);
            }

            // if we're loading, use the actual size we just measured to verify how much we read
            if ((!save) && (serializedSize != actualSize))
            {
                // move to the correct location 
                stream.SeekAbsolute(startingLocation + (Int64)serializedSize);
                // fail this serialization
                success = false;
            }

            return success;
        }


        /// <summary>
        /// Reads or writes one member by its property name with the same calls Serialize uses, but
        /// without the header or hash; unmatched names go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mAnimationSettingsArray":
                    return HPSerializable.Serialize<HPAnimationSettings>(context, stream, save, ref _mAnimationSettingsArray);

                case "mName":
                    return HPSerializable.Serialize(context, stream, save, ref _mName);

                case "mPlayBehavior":
                    return HPSerializable.Serialize<AnimationBucketPlayBehavior>(context, stream, save, ref _mPlayBehavior);

                default:
                    return base.SerializeMember(context, memberName, stream, save);
            }
        }

        #endregion
        #region SerializeFromXml

        /// <summary>
        /// Called once per child element of this object's XML node; the element name selects the
        /// member.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // The "base" element written by SerializeToXml wraps the base-class members, so
                // each of its children goes to the base handler. Every child is tried, and the
                // result is false if any one fails.
                case "base":
                    {
                        bool success = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }

                case "mAnimationSettingsArray":
                    {
                        // Replaces the whole list rather than appending, so the XML holds the
                        // complete set. Each child is built by SerializeObjectFromXml and cast, so
                        // a non-null object of another type throws InvalidCastException.
                        mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            mAnimationSettingsArray.Add((HPAnimationSettings)HPSerializable.SerializeObjectFromXml(context, childNode, null));
                        }
                        return true;
                    }

                case "mName":
                    {
                        // An empty element yields an empty string, so a null name saved as ""
                        // loads back as "".
                        mName = node.InnerText;
                        return true;
                    }

                case "mPlayBehavior":
                    {
                        // Enum.Parse matches member names case-sensitively and throws on text it
                        // doesn't recognise.
                        mPlayBehavior = (AnimationBucketPlayBehavior)Enum.Parse(typeof(AnimationBucketPlayBehavior), node.InnerXml);
                        return true;
                    }
            }
            return base.SerializeMemberFromXml(context, node);
        }
        

        #endregion
        #region SerializeToXml

        /// <summary>
        /// Writes one element named nodeName containing the base-class members under "base",
        /// followed by this class's members under the names SerializeMemberFromXml expects.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is added only when RefCount is above 1.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
                // Save mAnimationSettingsArray  SerializableList<HPAnimationSettings>
                if (mAnimationSettingsArray != null && mAnimationSettingsArray.Count > 0)
                {
                    // A null or empty list writes no element at all, so on load the list keeps
                    // what it already holds, which for a new object is the empty list from the
                    // field initializer.
                    context.XmlWriter.WriteStartElement("mAnimationSettingsArray");
                    {
                        foreach (HPAnimationSettings list_mAnimationSettingsArray in mAnimationSettingsArray)
                        {
                            // Each entry's element is named after its runtime type, so subclasses
                            // of HPAnimationSettings keep their own type name; a null entry would
                            // throw at GetType.
                            HPSerializable.SerializeObjectToXml(context, list_mAnimationSettingsArray, list_mAnimationSettingsArray.GetType().Name);
                        }
                    }
                    context.XmlWriter.WriteEndElement();
                }

                // Null is written as an empty element.
                context.XmlWriter.WriteElementString("mName", (mName == null ? "" : mName));
                // Written as the enum member name, which Enum.Parse in SerializeMemberFromXml
                // reads back.
                context.XmlWriter.WriteElementString("mPlayBehavior", mPlayBehavior.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }

        
        #endregion
    }
}
