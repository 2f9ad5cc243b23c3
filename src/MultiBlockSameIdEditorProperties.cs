/*
 * Adds a chosen material name and a hidden list of material name strings to the multi-block editor
 * properties, and saves and loads both. The constructor and Serialize make sure the list exists
 * before use. Serialize writes the packed version/size header and class hash, the material, the
 * list, then base data, and when loading it checks the header and the record size. In XML the list
 * becomes one child element per entry and is rebuilt from the children's text on read.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace DRARORO
{
    public class MultiBlockSameIdEditorProperties : MultiBlockEditorProperties
    {
        string _mMaterial = "";
        SerializableList<string> _mMaterialNames;
        /// <summary>
        /// Creating the list here gives a new instance an empty list rather than null, so Add and
        /// enumeration need no check.
        /// </summary>
        public MultiBlockSameIdEditorProperties()
        {
            _mMaterialNames = new SerializableList<string>();
        }

        [PropertySortOrder(1)]
        [DropDownListFunction("DG2Editor.MainForm", "GetBlockSupportedMaterials")]
        [DisplayName("Material")]
        [Description("Material to skin this object with.")]
        public string mMaterial
        {
            get { return _mMaterial; }
            set { _mMaterial = value; }
        }

        /// <summary>
        /// Hidden from the property grid, but still replaceable through the setter, including with
        /// null.
        /// </summary>
        [Browsable(false)]
        [PropertySortOrder(0)]
        public SerializableList<string> mMaterialNames
        {
            get { return _mMaterialNames; }
            set { _mMaterialNames = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long initialOffset = stream.GetOffset();

            int classHashCode = StaticClassHashCode;

            uint classEntry = StaticClassVersion << 24;
            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classEntry);

            // For a uint, shifting right by 24 leaves only the top 8 bits, so no mask is needed.
            uint classVersion = classEntry >> 24;
            uint classSize = (classEntry & 0x00FFFFFF);

            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref classHashCode);

            if (!save)
            {
                if (classVersion != StaticClassVersion ||
                    classHashCode != StaticClassHashCode)
                {
                    success = false;
                }
            }


            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mMaterial);

            // The list is passed by ref, so it is recreated here if the setter left it null,
            // giving the call an object to write or fill.
            if (_mMaterialNames == null)
                _mMaterialNames = new SerializableList<string>();

            // The material is stored before the list and both before base data; loading follows
            // the same order.
            if (success)
                success = HPSerializable.Serialize(context, stream, save, ref _mMaterialNames);

            if (success)
                success = base.Serialize(context, stream, save);

            long finalOffset = stream.GetOffset();
            long size = finalOffset - initialOffset;
            // The placeholder header is overwritten with the measured size, then the position
            // returns to the record's end.
            if (save)
            {
                classEntry = (uint)(ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(initialOffset);
                HPSerializable.Serialize(context, stream, save, ref classEntry);

                stream.SeekAbsolute(finalOffset);
            }

            if (!save)
            {
                // classSize is uint and size is long; the comparison widens classSize. On a
                // mismatch the stream skips to the stored end and the load fails.
                if (classSize != size)
                {
                    stream.SeekAbsolute(initialOffset + classSize);
                    success = false;
                }

            }
            return success;
        }

        /// <summary>
        /// Only exact names match; the list is read or written as a whole.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mMaterial")
                return HPSerializable.Serialize(context, stream, save, ref _mMaterial);
            else if (memberName == "mMaterialNames")
                return HPSerializable.Serialize(context, stream, save, ref _mMaterialNames);

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        success &= base.SerializeMemberFromXml(context, childNode);
                    return success;

                case "mMaterial":
                    mMaterial = node.InnerText;
                    return true;

                // Replaces the list with one built from the text of every child element, whatever
                // each child is named. An element with no children gives an empty list.
                case "mMaterialNames":
                    mMaterialNames = new SerializableList<string>();
                    foreach (System.Xml.XmlNode subNode in node.ChildNodes)
                    {

                        mMaterialNames.Add(subNode.InnerText);
                    }
                    return true;


            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool returnValue = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (base.RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", base.Xref.ToString());

            returnValue = returnValue && base.SerializeToXml(context, "base");

            context.XmlWriter.WriteElementString("mMaterial", mMaterial == null ? "" : mMaterial);

            // A null or empty list writes no element at all. On reading, the field is then left as
            // it was, which for a new instance is the constructor's empty list.
            if (mMaterialNames != null && mMaterialNames.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mMaterialNames");
                foreach (var subitem in mMaterialNames)
                {
                    context.XmlWriter.WriteElementString("string", subitem.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteEndElement();
            return returnValue;
        }

        /// <summary>
        /// These return the same constants as the static properties used to check a loaded header.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return unchecked((int)0x15286FEE); }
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
        public static new int StaticClassHashCode
        {
            get { return unchecked((int)0x15286FEE); }
        }

        [Browsable(false)]
        public static new uint StaticClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public static new string StaticFileExtension
        {
            get { return ""; }
        }

        [Browsable(false)]
        public static new string StaticDisplayName
        {
            get { return ""; }
        }
    }
}
