/*
 * Describes a named material and its list of channel descriptions, and converts both to binary and
 * XML forms. Serialize writes a header word and type hash, then the channel list, the name and the
 * base data, and then stamps the record's byte length into the header. Loading checks hash,
 * version and length. The XML writer gives each channel an element named after its runtime type,
 * and the reader rebuilds the list from those child elements. The name may be null in memory, but
 * after an XML round trip it comes back as an empty string.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public class HPMaterialDescription : HPSerializable
	{
		///////////////////////////////////////////////////////////////////////////
       	// Member variables
        private SerializableList<HPMaterialChannelDescription> _mChannels = new SerializableList<HPMaterialChannelDescription>();
        private string _mMaterialName;
						
		///////////////////////////////////////////////////////////////////////////
       	// Auto-generated properties
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return 1572838944; }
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
            get { return 1572838944; }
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
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom-generated properties
        [Description("These are the game specific channels that are a part of this material.")]
        [DisplayName("Channels")]
        [PropertySortOrder(1)]
        public SerializableList<HPMaterialChannelDescription> mChannels
        {
            get { return _mChannels; }
            set { _mChannels = value; }
        }
        [Description("This is the name assigned to this specific material.")]
        [DisplayName("Material Name")]
        [PropertySortOrder(0)]
        public string mMaterialName
        {
            get { return _mMaterialName; }
            set { _mMaterialName = value; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Serialization
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            Int64 startPosition = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            uint classVersion = StaticClassVersion << 24;
            if (result)
                result = Serialize(context, stream, save, ref classVersion);
            uint origVersion = (classVersion >> 24);
            uint origSize = (uint)(classVersion & 0x00FFFFFF);
            if (result)
                result = Serialize(context, stream, save, ref classHashCode);
            if (!save)
            {
                if (origVersion != (uint)StaticClassVersion || 
                    classHashCode != StaticClassHashCode)
                {
                    // This is the wrong version / type
                    result = false;
                }
            }
			// A list set to null through the property is replaced with an empty one so the generic
			// list serializer always has an object. A null list is therefore saved as an empty
			// one.
			if (_mChannels == null)
			    _mChannels = new SerializableList<HPMaterialChannelDescription>();
            if (result)
                result = Serialize<HPMaterialChannelDescription>(context, stream, save, ref _mChannels);
            if (result)
                result = Serialize(context, stream, save, ref _mMaterialName);
            if (result)
                result = base.Serialize(context, stream, save);
            Int64 endPosition = stream.GetOffset();
            ulong bytesWritten = (ulong)(endPosition - startPosition);
            if (save)
            {
                // For example, version 0 with a 300-byte record gives a header of 0x0000012C.
                classVersion = ((uint)ClassVersion << 24) | ((uint)bytesWritten);
                stream.SeekAbsolute(startPosition);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(endPosition);
            }
            if (!save && ((ulong)origSize != bytesWritten))
            {
                stream.SeekAbsolute(startPosition + (int)origSize);
                result = false;
            }
            return result;
        }

        public override bool SerializeMember(HPSerializationContext context, 
                                             string memberName, 
                                             HPStream stream, 
                                             bool save)
        {
			// Each name reads or writes the whole member. No dotted path reaches a single channel,
			// so other names go to the base class.
			if (memberName == "mChannels")
                return Serialize<HPMaterialChannelDescription>(context, stream, save, ref _mChannels);
            if (memberName == "mMaterialName")
                return Serialize(context, stream, save, ref _mMaterialName);

            // Ok, couldn't find a local member, so call the parent
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
			switch (node.Name)
            {
                case "base":
                    {
                        bool result = true;
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            result &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return result;
                    }
                case "mChannels":
                    // A fresh list replaces the current one, so channels from XML are not appended
                    // to existing ones. An mChannels element with no children yields an empty
                    // list.
                    mChannels = new SerializableList<HPMaterialChannelDescription> ();
                    foreach (XmlNode childNode in node.ChildNodes)
                    {
                        // Null is passed as the expected type name, and the result is cast to
                        // HPMaterialChannelDescription. An element that yields some other type
                        // throws InvalidCastException here.
                        mChannels.Add((HPMaterialChannelDescription)(HPSerializable.SerializeObjectFromXml(context, childNode, null)));
                    }
                    return true;
                case "mMaterialName":
                    // InnerText of an empty element is an empty string, so a null name written
                    // below returns as an empty string, not null.
                    mMaterialName = node.InnerText;
                    return true;
            };
            // Ok, not found, try the base class
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;
            context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			    context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			result = result && base.SerializeToXml(context, "base");
			// A null or empty list writes no mChannels element at all. When such XML is loaded,
			// the mChannels case is not reached and the list is left as it was.
			if (mChannels != null && mChannels.Count > 0)
			{
			    context.XmlWriter.WriteStartElement("mChannels");
			    foreach (HPMaterialChannelDescription obj in mChannels)
			    {
                    // The element name is the channel's runtime class name, not a fixed member
                    // name.
                    HPSerializable.SerializeObjectToXml(context, obj, obj.GetType().Name);
			    }
		        context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mMaterialName", mMaterialName == null ? "" : mMaterialName);
            context.XmlWriter.WriteEndElement();
            return result;
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom segment
	}
}
