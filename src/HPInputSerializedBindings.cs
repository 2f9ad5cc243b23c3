/*
 * Holds a list of input binding items as a file type of its own with a bindings extension, and
 * moves that list between objects and either a binary HPStream or XML. Binary saving writes a
 * version-and-size header word, the type hash, the list and then the base class data, and
 * afterwards patches the header with the final length; loading reuses the same method and checks
 * the version, hash and length. XML writing emits each list item as an element named after its
 * runtime type, and XML reading rebuilds the list from those elements.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;

namespace DRARORO
{
    public class HPInputSerializedBindings : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            // Unlike types whose values are empty strings, this type reports its static extension
            // and display name.
            get { return StaticFileExtension; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }

        #region Class static members
        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            get { return -311079396; }
        }
        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 0; }
        }
        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get { return "bindings"; }
        }
        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get { return "Input Bindings"; }
        }
        /// <summary>
        /// The list starts empty, so a new object holds null only if the setter assigns null.
        /// </summary>
        private SerializableList<HPInputSerializedBindingItem> _mBindingList = new SerializableList<HPInputSerializedBindingItem>();

        [Description("List of bindings of controls to input functions."), DisplayName("Binding List")]
        [PropertySortOrder(0)]
        public SerializableList<HPInputSerializedBindingItem> mBindingList
        {
            get { return _mBindingList; }
            set { _mBindingList = value; }
        }

        #endregion

        /// <summary>
        /// The record layout is header word, hash, binding list, then base data; the header's size
        /// field is patched after writing.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool ret = true;

            long headerOffset = stream.GetOffset();

            int hash = StaticClassHashCode;
            uint found = (StaticClassVersion << 24);
            ret = ret && Serialize(context, stream, save, ref found);

            UInt32 actualVersion = found >> 24;
            UInt32 actualSizeInFile = found & 0x00FFFFFF;

            ret = ret && Serialize(context, stream, save, ref hash);

            if (!save)
            {
                if (actualVersion != StaticClassVersion || hash != StaticClassHashCode)
                    ret = false;
            }

            // The setter accepts null, so the list is replaced with an empty one before it is
            // passed by ref, on both save and load.
            if (mBindingList == null)
            {
                mBindingList = new SerializableList<HPInputSerializedBindingItem>();
            }

            ret = ret && Serialize(context, stream, save, ref _mBindingList);


            ret = ret && base.Serialize(context, stream, save);

            long trailerOffset = stream.GetOffset();
            long sizeInFile = trailerOffset - headerOffset;

            if (save)
            {
                found = (ClassVersion << 24) | (uint)sizeInFile;
                stream.SeekAbsolute(headerOffset);
                Serialize(context, stream, save, ref found);

                stream.SeekAbsolute(trailerOffset);
            }

            // If the consumed length differs from the stored one, the stream moves to the recorded
            // record end and the load fails.
            if (!save && actualSizeInFile != sizeInFile)
            {
                stream.SeekAbsolute(headerOffset + actualSizeInFile);
                ret = false;
            }

            return ret;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mBindingList":
                    // Reads or writes the whole list as one member, not a single item.
                    return Serialize(context, stream, save, ref _mBindingList);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            string memberName = node.Name;
            bool ret;

            switch (memberName)
            {
                case "base":
                    ret = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        ret &= base.SerializeMemberFromXml(context, child);
                    }
                    return ret;
                case "mBindingList":
                    {
                        // A fresh list replaces the old one, so loaded items are never appended to
                        // existing ones; each child element becomes one item, in document order.
                        mBindingList = new SerializableList<HPInputSerializedBindingItem>();
                        foreach (XmlNode xmlPart in node.ChildNodes)
                        {
                            // The cast throws InvalidCastException if a child deserializes to an
                            // unrelated type, and if the call returns null, the cast passes and a
                            // null entry is added.
                            mBindingList.Add((HPInputSerializedBindingItem)SerializeObjectFromXml(context, xmlPart, null));
                        }
                        return true;
                    }
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool ret = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            ret = ret && base.SerializeToXml(context, "base");


            // A null or empty list writes no mBindingList element at all, so on reading, a new
            // object keeps the empty list from its field initializer.
            if (mBindingList != null && mBindingList.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mBindingList");
                foreach (HPInputSerializedBindingItem part in mBindingList)
                {
                    // The element name is the item's runtime type name, so each derived item type
                    // is written under its own name.
                    SerializeObjectToXml(context, part, part.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();
            return ret;
        }
    }
}
