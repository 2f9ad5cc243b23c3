/*
 * Holds the list of UI font entries kept in files with the "fontlist" extension, and moves it
 * between a binary stream and XML. On save, Serialize writes a header word, the class hash, the
 * list and the base members, then patches the header with the block size. On load it checks hash
 * and version and jumps to the recorded end on a mismatch. The XML writer emits each entry as an
 * element named after its runtime type. The reader rebuilds the list from those child elements
 * through SerializeObjectFromXml.
 */
using System.ComponentModel;

namespace DRARORO
{
	public class HPUIFontList
		: HPSerializable
	{
		#region Serializable members
		[Browsable(false)]	override public int ClassHashCode { get { return unchecked((int)0xb9616053); } }
		[Browsable(false)]	override public uint ClassVersion { get { return (uint)0x00; } }
		/// <summary>
		/// Unlike the other classes here, this type gives a file extension and display name, and
		/// the static copies return the same strings.
		/// </summary>
		[Browsable(false)]	override public string FileExtension { get { return "fontlist"; } }
		[Browsable(false)]	override public string DisplayName { get { return "UI Font List"; } }

		[Browsable(false)]	public static int StaticClassHashCode { get { return unchecked((int)0xb9616053); } }
		[Browsable(false)]	public static uint StaticClassVersion { get { return (uint)0x00; } }
		[Browsable(false)]	public static string StaticFileExtension { get { return "fontlist"; } }
		[Browsable(false)]	public static string StaticDisplayName { get { return "UI Font List"; } }

		[DisplayName("Font List")]
		[PropertySortOrder(0)]
		[Description("List of fonts used by the engine when displaying UI strings to the user.")]
		public SerializableList<HPUIFontListItem> mFontList { get { return _mFontList; } set { _mFontList = value; } }

		override protected bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			var success = true;
			var startOffset = stream.GetOffset();

			var classHashCode = StaticClassHashCode;
			// Version in the top byte, block size in the low 24 bits, with the size left zero
			// until saving finishes.
			var classVohbi = (StaticClassVersion << 24);
			if (success) success &= Serialize(context, stream, save, ref classVohbi);
			var classVersion = (classVohbi >> 24) & 0xFF;
			var vohbi = classVohbi & 0x00FFFFFF;
			if (success) success &= Serialize(context, stream, save, ref classHashCode); 
			if (!save)
			{
				if ((classVersion != StaticClassVersion) 
					|| (classHashCode != StaticClassHashCode))
				{
					// Hash/Version mismatch
					success = false;
				}
			}

			// Ensures the ref call gets a list on both save and load, for example after mFontList
			// was set to null.
			if (_mFontList == null) _mFontList = new SerializableList<HPUIFontListItem>();
			// The list sits between the hash and the base members in the stream.
			if (success) success &= Serialize(context, stream, save, ref _mFontList);
			if (success) success &= base.Serialize(context, stream, save);

			var endOffset = stream.GetOffset();
			var writtenSize = endOffset - startOffset;

			// If we're saving, write the class version and written size as vohbi
			if (save)
			{
				// A 64-byte block at version 0 stores 0x00000040; the block must stay under 2^24
				// bytes.
				classVohbi = (ClassVersion << 24) | ((uint)writtenSize);
				stream.SeekAbsolute(startOffset);
				Serialize(context, stream, save, ref classVohbi);
				stream.SeekAbsolute(endOffset);
			}

			// If we're not saving, make sure we actually read the correct amount for forward compatibility
			if (!save && (vohbi != (uint)writtenSize))
			{
				// Skips to the recorded end of the block after a short or failed read, so the
				// stream stays aligned for the next object.
				stream.SeekAbsolute(startOffset + (long)vohbi);
				success = false;
			}

            return success;
		}

        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
			// This path passes the field as it is, without the null replacement that Serialize
			// performs.
			if (memberName == "mFontList")
				return Serialize(context, stream, save, ref _mFontList);

			return base.SerializeMember(context, memberName, stream, save);
        }

        override protected bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
					bool retVal = true;
					foreach (System.Xml.XmlNode childNode in node.ChildNodes)
					{
						retVal &= base.SerializeMemberFromXml(context, childNode);
					}
					return retVal;

            	case "mFontList":
					{
						// The element's contents replace the whole list rather than adding to the
						// existing entries.
						mFontList = new SerializableList<HPUIFontListItem>();
						foreach (System.Xml.XmlNode childNode in node.ChildNodes)
						{
							// Each child is built by SerializeObjectFromXml and cast to
							// HPUIFontListItem; a different object type makes the cast throw.
							mFontList.Add((HPUIFontListItem)SerializeObjectFromXml(context, childNode));
						}
					}
					return true;

               default:
                    break;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            var success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1) context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

			success = success && base.SerializeToXml(context, "base");

			// A null or empty list writes no element, so on reading the mFontList case never runs
			// and the list keeps its current value.
			if (mFontList != null && mFontList.Count > 0)
			{ 
				context.XmlWriter.WriteStartElement("mFontList");
				foreach (var listEntry in mFontList)
				{
					// The element name is the entry's runtime type name, and that element later
					// comes back as a child node for SerializeObjectFromXml.
					SerializeObjectToXml(context, listEntry, listEntry.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}

			context.XmlWriter.WriteEndElement();

            return success;
        }
		#endregion
		#region Members
		/// <summary>
		/// Starts as an empty list, so a new object serialises with zero entries.
		/// </summary>
		SerializableList<HPUIFontListItem> _mFontList = new SerializableList<HPUIFontListItem>();
		#endregion
    }
}
