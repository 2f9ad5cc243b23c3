/*
 * Holds a bone name and a particle effect name that an editor offers as drop-down choices, and
 * saves or loads them in a versioned binary form and in XML. The binary Serialize writes a header
 * word that packs the class version with the object's byte size. It then writes the class hash,
 * the two strings and the base class's data, and goes back to patch in the real size. On load it
 * rejects a wrong version, hash or size. SerializeToXml and SerializeMemberFromXml mirror each
 * other element by element, with the base class's data nested in a "base" element.
 */
using System.ComponentModel;
using System.Xml;


namespace DRARORO
{
    public class BlockParticleEffectEditorProperties : HPSerializable
    {
        /// <summary>
        /// Both names start as empty strings rather than null, but the public setters accept any
        /// value, so the XML writer still guards against null.
        /// </summary>
        private string _mBoneName = "";
        private string _mEffectName = "";

        /// <summary>
        /// The instance and static hash and version must agree, because Serialize writes the static
        /// values but patches the header on save with the instance ClassVersion.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return -475973982; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return 0; } }
        [Browsable(false)]
        public override string FileExtension { get { return ""; } }
        [Browsable(false)]
        public override string DisplayName { get { return ""; } }

        [Browsable(false)]
        public static new int StaticClassHashCode { get { return -475973982; } }
        [Browsable(false)]
        public static new uint StaticClassVersion { get { return 0; } }
        [Browsable(false)]
        public static new string StaticFileExtension { get { return ""; } }
        [Browsable(false)]
        public static new string StaticDisplayName { get { return ""; } }

        /// <summary>
        /// The property stores any string; nothing here checks it against the drop-down choices.
        /// </summary>
        [DropDownListFunction("DG2Editor.MainForm", "GetBoneNames")]
        [PropertySortOrder(0)]
        [DisplayName("Bone Name")]
        [Description("Valid bone names for this object.")]
        public string mBoneName
        {
            get { return _mBoneName; }
            set { _mBoneName = value; }
        }

        [PropertySortOrder(1)]
        [DisplayName("Effect Name")]
        [DropDownListFunction("DG2Editor.MainForm", "GetParticleEffectNames")]
        [Description("Valid effect named assigned to the given bone.")]
        public string mEffectName
        {
            get { return _mEffectName; }
            set { _mEffectName = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            // Each step runs only while bSuccess is still true, so a failed read or write skips
            // the later fields, but the size logic at the end still runs.
            bool bSuccess = true;

            // save the starting offset of this object
            long startOffset = stream.GetOffset();

            // read or write the class version (packed with the size) and the class hash
            int classHash = StaticClassHashCode;
            // The version sits in the top 8 bits and the size in the low 24, so version 0 for an
            // object occupying 40 bytes packs to 0x00000028. On save the size here is zero and is
            // patched in at the end once it is known.
            uint uiBitpackedClassVersionAndSize = StaticClassVersion << 24;

            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref uiBitpackedClassVersionAndSize);
            }

            // On save these only echo the placeholder. They matter on load, where for example
            // 0x00000028 splits into version 0 and size 40.
            uint readClassVersion = uiBitpackedClassVersionAndSize >> 24;
            uint readClassSize = (uint)(uiBitpackedClassVersionAndSize & 0xFFFFFF);

            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref classHash);
            }

            // on load, verify version and hash - if failed, flag the failure
            if (!save && (readClassVersion != StaticClassVersion || classHash != StaticClassHashCode))
            {
                // A mismatch leaves the members unread, and the size check below then moves the
                // stream past the whole stored object.
                bSuccess = false;
            }

            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref _mBoneName);
            }
            if (bSuccess)
            {
                bSuccess = Serialize(context, stream, save, ref _mEffectName);
            }
            if (bSuccess)
            {
                // Base class data follows this class's own fields, so the stored size covers both.
                bSuccess = base.Serialize(context, stream, save);
            }

            // get the current offset
            long endOffset = stream.GetOffset();

            // and calculate size of the serialized area
            long sizeOfObject = endOffset - startOffset;
            // on save, go back and write the class version and the actual size into the header
            if (save)
            {
                // Uses the virtual ClassVersion; the low 24 bits can hold a size of up to 0xFFFFFF
                // bytes.
                uiBitpackedClassVersionAndSize = (this.ClassVersion << 24) | (uint)sizeOfObject;
                // Seeking back overwrites the placeholder header in place, and seeking to
                // endOffset afterwards leaves the stream where the next object begins.
                stream.SeekAbsolute(startOffset);
                Serialize(context, stream, save, ref uiBitpackedClassVersionAndSize);
                stream.SeekAbsolute(endOffset);
            }

            // on load, verify size - if the size of the object is wrong, force stream to expected end
            if (!save && ((long)readClassSize != sizeOfObject))
            {
                // Jumping to the recorded end keeps the data that follows aligned, even when this
                // object was read only in part or not at all.
                stream.SeekAbsolute(startOffset + readClassSize);
                bSuccess = false;
            }
            return (bSuccess);
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            // Reads or writes one field on its own, without the header, hash or size; names not
            // matched here pass to the base class.
            if (memberName == "mBoneName")
            {
                return Serialize(context, stream, save, ref _mBoneName);
            }
            if (memberName == "mEffectName")
            {
                return Serialize(context, stream, save, ref _mEffectName);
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
                            // Each child of the base element goes to the base class, and &= keeps
                            // processing after a failure while still reporting false if any child
                            // failed.
                            bSuccess &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return (bSuccess);
                    }
                case "mBoneName":
                    // InnerText takes the element's text content, so an empty element yields an
                    // empty string.
                    mBoneName = node.InnerText;
                    return true;
                case "mEffectName":
                    mEffectName = node.InnerText;
                    return true;
            }

            // Element names not handled here are passed to the base class.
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

            // The base element is written before this class's own fields, using the name that
            // SerializeMemberFromXml expects.
            bSuccess = bSuccess && base.SerializeToXml(context, "base");

            // A null name is written as an empty element, so it reloads as an empty string.
            context.XmlWriter.WriteElementString("mBoneName", "" + (this.mBoneName == null ? "" : this.mBoneName));
            context.XmlWriter.WriteElementString("mEffectName", "" + (this.mEffectName == null ? "" : this.mEffectName));

            context.XmlWriter.WriteEndElement();
            return (bSuccess);
        }
    }
}
