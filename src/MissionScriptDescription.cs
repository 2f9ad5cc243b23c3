/*
 * Holds a list of mission script events and moves it between memory, a binary stream and XML. The
 * binary Serialize writes these parts in order: a header word with the version in its top 8 bits
 * and the block's byte size in its low 24 bits, then the class hash, the event list and the base
 * class data. It then goes back and fills in the size. On load the same steps read the header, and
 * the block is rejected if the version, hash or length disagree. The XML methods put base data in
 * a "base" element and the events in an "mScriptEvents" element.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace DRARORO
{
    public class MissionScriptDescription : HPSerializable
    {
        /// <summary>
        /// Starts as an empty list, so a new description holds a non-null list before anything is
        /// loaded into it.
        /// </summary>
        SerializableList<MissionScriptEvent> _mScriptEvents = new SerializableList<MissionScriptEvent>();
        [PropertySortOrder(0)]
        [Description("Array of script events.")]
        [DisplayName("Script Events")]
        [SelectableType]
        public SerializableList<MissionScriptEvent> mScriptEvents
        {
            get { return _mScriptEvents; }
            set { _mScriptEvents = value; }
        }

        #region Overrideable Properties
        ///<summary>Returns a unique 32 bit hash of the class name. This is for internal use, so it is virtual incase a class wants to override and hash differently.</summary>
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
        ///<summary>Returns the unsigned 8-bit class version for this instance. This can be used to optionally support serializing different formats of file. </summary>
        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
        ///<summary>Returns the file extension used when saving this to a file without the trailing dot. </summary>
        [Browsable(false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }
        ///<summary>Returns a short description of this class and it's purpose. </summary>
        [Browsable(false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }
        #endregion

        /// <summary>
        /// On load, the hash read from the stream must equal this value, or Serialize returns false
        /// without reading the fields.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return 1265859193; }
        }
        [Browsable(false)]
        public static uint StaticClassVersion
        {
            // The version is shifted into the top 8 bits of the header word, so only values 0 to
            // 255 can be stored.
            get { return 0; }
        }
        [Browsable(false)]
        public static string StaticFileExtension
        {
            get { return "script"; }
        }
        [Browsable(false)]
        public static string StaticDisplayName
        {
            get { return "Script Events Description"; }
        }
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool serialized = true;
            // The offset is taken before the header is written, so the recorded size counts the
            // header word, the hash, the list and the base data.
            long offset = stream.GetOffset();
            int classHash = StaticClassHashCode;
            // On save this writes the version with a size of zero as a placeholder. On load the
            // ref receives the stored header word instead.
            uint classVersion = StaticClassVersion << 24;
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classVersion);
            }
            // Splits the header word. With version 0 and a 52-byte block the stored word is 52,
            // which gives version 0 and backupSize 52.
            uint version = (classVersion >> 24);
            uint backupSize = classVersion & ((1u << 24) - 1);
            if (serialized)
            {
                serialized = Serialize(context, stream, save, ref classHash);
            }
            if (!save)
            {
                // A block written by another class or version fails here. Every later step checks
                // serialized, so no fields are read after that.
                if (version != StaticClassVersion || classHash != StaticClassHashCode)
                {
                    serialized = false;
                }
            }
            // Makes sure SerializePointer is never handed a null list, whether saving or loading.
            if (_mScriptEvents == null) _mScriptEvents = new SerializableList<MissionScriptEvent>();
            if (serialized) serialized = SerializePointer(context, stream, save, ref _mScriptEvents, false);
            // In the binary layout this class's data comes before the base data, while XML writes
            // base data first. Existing files depend on this order.
            if (serialized) serialized = base.Serialize(context, stream, save);
            long nextOffset = stream.GetOffset();
            long size = nextOffset - offset;
            if (save)
            {
                // Rewrites the header with the real size at the starting offset, then seeks back
                // to the block end so later writes continue after it.
                classVersion = (ClassVersion << 24) | (uint)size;
                stream.SeekAbsolute(offset);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(nextOffset);
            }
            // When the length read differs from the stored size, the stream skips to where the
            // stored size says the block ends. The caller can then go on to the next block while
            // this one reports failure.
            if (!save && (long)backupSize != size) 
            {
                stream.SeekAbsolute(offset + backupSize); 
                serialized = false;
            }
            return serialized;
        }
        public override bool SerializeMember(HPSerializationContext context,
            string memberName, HPStream stream, bool save)
        {
            // Serializes a single field chosen by exact name. Any other name is passed on to the
            // base class.
            if (memberName == "mScriptEvents")
            {
                return SerializePointer(context, stream, save, ref _mScriptEvents, false);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }
        protected override bool SerializeMemberFromXml(HPSerializationContext context,
            System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        // Each child of the base element goes to the base class in turn. A failure
                        // on any child makes the result false, but the remaining children are
                        // still processed.
                        bool success = true;
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, child);
                        }
                        return success;
                    }
                case "mScriptEvents":
                    {
                        // Assigns a fresh list, so loading throws away any events that were
                        // already present rather than adding to them.
                        this.mScriptEvents = new SerializableList<MissionScriptEvent>();
                        foreach (System.Xml.XmlNode child in node.ChildNodes)
                        {
                            // The cast throws InvalidCastException if a child deserializes to
                            // something that is not a MissionScriptEvent.
                            mScriptEvents.Add((MissionScriptEvent)SerializeObjectFromXml(context, child, null));
                        }
                        break;
                    }
                default:
                    {
                        return base.SerializeMemberFromXml(context, node);
                    }
            }
            return true;
        }
        protected override bool SerializeToXml(HPSerializationContext context,
            string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when RefCount shows that more than one holder
            // references this object.
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success &= base.SerializeToXml(context, "base");
            // A null or empty list writes no element at all. On load, the missing element leaves
            // the current list unchanged.
            if (mScriptEvents != null && mScriptEvents.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mScriptEvents");
                foreach (MissionScriptEvent entry in mScriptEvents)
                {
                    // Each entry element is named after the entry's runtime type, not a fixed tag.
                    SerializeObjectToXml(context, entry, entry.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
