using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
    public class EventsDescription : HPSerializable
    {
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 396368031; }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            get { return "events"; }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get { return "Events Description"; }
        }

        [Browsable(false)]
        public new static int StaticClassHashCode
        {
            get { return 396368031; }
        }

        [Browsable(false)]
        public new static uint StaticClassVersion
        {
            get { return 0; }
        }

        [Browsable(false)]
        public new static string StaticFileExtension
        {
            get { return "events"; }
        }

        [Browsable(false)]
        public new static string StaticDisplayName
        {
            get { return "Events Description"; }
        }

        [DisplayName("Events")]
        [Description("Array of events.")]
        [PropertySortOrder(0)]
        public SerializableList<Event> mEvents
        {
            get { return _mEvents; }
            set { _mEvents = value; }
        }

        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;

            // Do not edit below this line.

            long chunk_start = stream.GetOffset();

            int loadedClassHashCode = (int)StaticClassHashCode;
            uint classVersionAndSize = ((uint)StaticClassVersion << 24);

            if (result) result = Serialize(context, stream, save, ref classVersionAndSize);

            uint loadedClassVersion = (uint)(classVersionAndSize >> 24);
            uint expectedClassSize = (uint)(classVersionAndSize & 0x00ffffff);

            if (result) result = Serialize(context, stream, save, ref loadedClassHashCode);

            if (!save)
            {
                if (loadedClassVersion != StaticClassVersion || loadedClassHashCode != StaticClassHashCode)
                {
                    result = false;
                }
            }

            // Do not edit above this line.

            // Instantiate inlined serializables and stl containers:

            if (_mEvents == null) _mEvents = new SerializableList<Event>();

            if (result) result = SerializePointer(context, stream, save, ref _mEvents, false);

            if (result) result = base.Serialize(context, stream, save);

            // Chunk size checking:

            long chunk_end = stream.GetOffset();
            long actual_chunk_size = chunk_end - chunk_start;

            if (save)
            {
                classVersionAndSize = (uint)((uint)ClassVersion << 24) | (uint)actual_chunk_size;

                stream.SeekAbsolute((int)chunk_start);
                Serialize(context, stream, save, ref classVersionAndSize);

                stream.SeekAbsolute((int)chunk_end);
            }

            if (!(save) && ((uint)actual_chunk_size) != expectedClassSize)
            {
                stream.SeekAbsolute(chunk_start + expectedClassSize);

                result = false;
            }

            return result;
        }

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mEvents") return HPSerializable.SerializePointer(context, stream, save, ref _mEvents, false);

            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool result = true;
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, childNode);
                    }
                    return result;

                case "mEvents":
					mEvents = new SerializableList<Event>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mEvents.Add((DRARORO.Event)DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null));
					}
                    return true;

            }

            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;

            context.XmlWriter.WriteStartElement(nodeName);

            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());

            result = result && base.SerializeToXml(context, "base");

            if (this.mEvents != null && this.mEvents.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mEvents");

                foreach (Event childObj in this.mEvents)
                {
                    HPSerializable.SerializeObjectToXml(context, childObj, childObj.GetType().Name);
                }

                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteEndElement();

            return result;
        }

        // Members:

        private SerializableList<Event> _mEvents = new SerializableList<Event>();
    }
}
