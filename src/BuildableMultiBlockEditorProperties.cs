/*
 * Holds which players may build on a multi-block and converts that value to and from binary and
 * XML. The value is mPlayerPermissions, which defaults to HPPlayerId.Host and is edited as flags.
 * Serialize frames it in a versioned, length-stamped record: header word, type hash, the
 * permissions value, then the base class record, with the header rewritten once the length is
 * known. SerializeMember selects the field by name. The XML pair writes the base element first and
 * the permissions as enum text.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public class BuildableMultiBlockEditorProperties : MultiBlockEditorProperties
	{
		///////////////////////////////////////////////////////////////////////////
       	// Member variables
        private HPPlayerId _mPlayerPermissions = HPPlayerId.Host;
						
		///////////////////////////////////////////////////////////////////////////
       	// Auto-generated properties
        [Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1706086182; }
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
            get { return -1706086182; }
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
        [Description("Players that have permission to build on this block.")]
        [DisplayName("Player Ownership")]
        [PropertySortOrder(0)]
        [EditAsFlags]
        public HPPlayerId mPlayerPermissions
        {
            get { return _mPlayerPermissions; }
            set { _mPlayerPermissions = value; }
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Serialization
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            Int64 startPosition = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            // Version 0 shifted into the top byte leaves the whole word 0 on save. The low 24 bits
            // are filled in only after the body is written.
            uint classVersion = StaticClassVersion << 24;
            if (result)
                result = Serialize(context, stream, save, ref classVersion);
            // On load, a stored header of 0x0000002A splits into version 0 and an origSize of 42
            // bytes, measured from startPosition.
            uint origVersion = (classVersion >> 24);
            uint origSize = (uint)(classVersion & 0x00FFFFFF);
            if (result)
                result = Serialize(context, stream, save, ref classHashCode);
            // Only loading validates here. A mismatch clears result, so no field is read and the
            // length check at the end skips the record.
            if (!save)
            {
                if (origVersion != (uint)StaticClassVersion || 
                    classHashCode != StaticClassHashCode)
                {
                    // This is the wrong version / type
                    result = false;
                }
            }
            // Read or written before the base record. Swapping these steps changes the binary
            // layout and stops existing data from loading.
            if (result)
                result = Serialize(context, stream, save, ref _mPlayerPermissions);
            if (result)
                result = base.Serialize(context, stream, save);
            Int64 endPosition = stream.GetOffset();
            // Includes the header word and hash, since startPosition was taken before them. This
            // is the same measure the stored size uses.
            ulong bytesWritten = (ulong)(endPosition - startPosition);
            if (save)
            {
                classVersion = ((uint)ClassVersion << 24) | ((uint)bytesWritten);
                // Seeks back to overwrite the zero-size placeholder, then returns to endPosition
                // so the caller continues after this record.
                stream.SeekAbsolute(startPosition);
                Serialize(context, stream, save, ref classVersion);
                stream.SeekAbsolute(endPosition);
            }
            // Also catches records that loaded without error but consumed a different number of
            // bytes than recorded. The stream still ends at startPosition + origSize.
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
			// Exact, case-sensitive match. Any other name, including a dotted path, falls through
			// to the base class.
			if (memberName == "mPlayerPermissions")
                return Serialize(context, stream, save, ref _mPlayerPermissions);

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
                case "mPlayerPermissions":
                    // Enum.Parse accepts a single name, a number, or comma-separated names ORed
                    // together, which covers what ToString writes below. An unknown name throws.
                    mPlayerPermissions = (HPPlayerId) Enum.Parse(typeof(HPPlayerId), node.InnerXml);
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
			// The base element is written first, so its children precede mPlayerPermissions in the
			// output.
			result = result && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mPlayerPermissions", mPlayerPermissions.ToString());
            context.XmlWriter.WriteEndElement();
            return result;
        }
						
		///////////////////////////////////////////////////////////////////////////
       	// Custom segment
	}
}
