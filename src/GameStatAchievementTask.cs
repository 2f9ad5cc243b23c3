/*
 * Describes an achievement task by a compare operator, a goal value and a list of stat names, and
 * saves or loads them in binary and XML forms. The binary Serialize writes a header word that
 * packs class version 5 with the object's byte size. It then writes the class hash, the operator,
 * the goal, the names and the base class's data in that order, and patches in the real size
 * afterwards. On load it rejects a mismatched version, hash or size and moves the stream to the
 * recorded end. SerializeMember handles one field by name, and the XML pair writes and reads a
 * "base" element before the three fields, with the names as child elements.
 */
using System;
using System.ComponentModel;

namespace DRARORO
{
    public class GameStatAchievementTask : HPAchievementTask
    {
        /// <summary>
        /// Defaults to GE, while the goal value defaults to 0 and the list to empty.
        /// </summary>
        private GameStatAchievementTaskCompareOperator _mCompareOperator = GameStatAchievementTaskCompareOperator.GE;
        private float _mGoalValue;
        /// <summary>
        /// The public setter can replace this list, including with null, which is why both
        /// Serialize and SerializeToXml check for null.
        /// </summary>
        private SerializableList<string> _mStatNames = new SerializableList<string>();

        [Browsable(false)]
        public override int ClassHashCode { get { return 0x427B0AD7; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 5; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        [Browsable(false)]
        public static new int StaticClassHashCode { get { return 0x427B0AD7; } }
        [Browsable(false)]
        public static new uint StaticClassVersion { get { return 5; } }
        [Browsable(false)]
        public static new string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static new string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// The operator and goal are only stored here; this class makes no comparison against stat
        /// values.
        /// </summary>
        [Description("Comparison operator used when comparing: result = (statvalue operator GoalValue)")]
        [PropertySortOrder(2)]
        [DisplayName("Compare Operator")]
        public GameStatAchievementTaskCompareOperator mCompareOperator
        {
            get { return _mCompareOperator; }
            set { _mCompareOperator = value; }
        }
        [DisplayName("Goal Value")]
        [PropertySortOrder(1)]
        [Description("Value that will be compared for completion of the task.")]
        public float mGoalValue
        {
            get { return _mGoalValue; }
            set { _mGoalValue = value; }
        }
        [Description("The set of stats that will be summed and compared with the Goal Value")]
        [DisplayName("Stat Names")]
        [PropertySortOrder(0)]
        public SerializableList<string> mStatNames
        {
            get { return _mStatNames; }
            set { _mStatNames = value; }
        }

        /* NEW SERIALIZE FOR THIS OBJECT */

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // Each step runs only while bSuccess holds, so a failed field leaves later ones
            // untouched but still lets the size logic below run.
            bool bSuccess = true;

            // save the starting offset of this object
            long startOffset = stream.GetOffset();

            // read or write the class version (packed with the size) and the class hash
            int classHash = StaticClassHashCode;
            // Version 5 sits in the top byte: the placeholder is 0x05000000, and an object
            // occupying 48 bytes is patched to 0x05000030.
            uint uiBitpackedClassVersionAndSize = StaticClassVersion << 24;

            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref uiBitpackedClassVersionAndSize);
            }

            uint readClassVersion = uiBitpackedClassVersionAndSize >> 24;
            uint readClassSize = (uint)(uiBitpackedClassVersionAndSize & 0xFFFFFF);

            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref classHash);
            }

            // on load, verify version and hash - if failed, flag the failure
            if (!save && (readClassVersion != StaticClassVersion || classHash != StaticClassHashCode))
            {
                bSuccess = false;
            }
            // Serialize the class members


            // make sure list is not null to be able to properly serialize it
            if (_mStatNames == null)
                _mStatNames = new SerializableList<string>();
            if (bSuccess)
            {
                // The operator is stored ahead of the goal and the names, and this order must
                // match between save and load.
                bSuccess = Serialize(context, stream, save, ref _mCompareOperator);
            }
            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref _mGoalValue);
            }
            if (bSuccess)
            {
                // Because the list is passed by ref, loading can replace the instance held in
                // _mStatNames.
                bSuccess = Serialize(context, stream, save, ref _mStatNames);
            }
            if (bSuccess)
            {
                // Base class data comes last, inside the size measured for this object.
                bSuccess = base.Serialize(context, stream, save);
            }

            // get the current offset
            long endOffset = stream.GetOffset();

            // and calculate size of the serialized area
            long sizeOfObject = endOffset - startOffset;
            // on save, go back and write the class version and the actual size into the header
            if (save)
            {
                // The low 24 bits take the size, up to 0xFFFFFF bytes, and the top 8 take the
                // virtual ClassVersion.
                uiBitpackedClassVersionAndSize = (this.ClassVersion << 24) | (uint)sizeOfObject;
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref uiBitpackedClassVersionAndSize);
                stream.SeekAbsolute(endOffset);
            }

            // on load, verify size - if the size of the object is wrong, force stream to expected end
            if (!save && ((long)readClassSize != sizeOfObject))
            {
                // On load the stream is forced to startOffset plus the stored size, so the objects
                // that follow are read from the right place even after a partial read.
                stream.SeekAbsolute(startOffset + readClassSize);
                bSuccess = false;
            }
            return (bSuccess);
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Gives access to one field by name without the header; unknown names pass to the base
            // class.
            if (memberName == "mCompareOperator")
            {
                return Serialize(context, stream, save, ref _mCompareOperator);
            }
            if (memberName == "mGoalValue")
            {
                return Serialize(context, stream, save, ref _mGoalValue);
            }
            if (memberName == "mStatNames")
            {
                return Serialize(context, stream, save, ref _mStatNames);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }
        
        /* XML SERIALIZE FOR THIS OBJECT */

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool bSuccess = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            // &= keeps processing every child and yields false if any one of them
                            // failed.
                            bSuccess &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return (bSuccess);
                    }
                case "mCompareOperator":
                    // Enum.Parse accepts the member name that mCompareOperator.ToString() writes
                    // in SerializeToXml, and throws on text that is neither a member name nor a
                    // number.
                    mCompareOperator = (GameStatAchievementTaskCompareOperator)Enum.Parse(typeof(GameStatAchievementTaskCompareOperator), node.InnerXml);
                    return true;
                case "mGoalValue":
                    // float.Parse uses the current culture, matching the string concatenation in
                    // SerializeToXml, and throws on empty or malformed text.
                    mGoalValue = float.Parse(node.InnerXml);
                    return true;
                case "mStatNames":
                    {
                        // A fresh list replaces the old one, and each child's InnerText is added
                        // whatever the child element's name, so the string items written by
                        // SerializeToXml reload in order.
                        mStatNames = new SerializableList<string>();
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            mStatNames.Add(childNode.InnerText);
                        }
                        return (true);
                    }
            }

            // Element names not handled here go to the base class.
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool bSuccess = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // if we are reused by more than one object, add Xref attribute
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            bSuccess = bSuccess && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mCompareOperator", mCompareOperator.ToString());
            context.XmlWriter.WriteElementString("mGoalValue", "" + mGoalValue);
            // An empty or null list writes no mStatNames element. On reload the list is then left
            // as it was before reading, which for a new object is the empty list from the field
            // initializer.
            if (mStatNames != null && mStatNames.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mStatNames");
                foreach (string str in mStatNames)
                {
                    // Each name goes in its own string element, and concatenating with an empty
                    // string writes a null entry as empty text.
                    context.XmlWriter.WriteElementString("string", "" + str);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();
            return (bSuccess);
        }
    }
}
