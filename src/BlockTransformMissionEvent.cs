/*
 * Defines a mission event that carries one setting, the name of a block transform keyframe, and
 * moves it between a binary stream, single named members and XML. Serialize handles a record made
 * of a versioned header, a class hash, the name and then the base class's data, and on save goes
 * back to fill in the record's real size. The XML methods nest the base data under a "base"
 * element before the name. The hash and version returned by the instance and static properties are
 * the values the header is checked against on load.
 */
using System.Xml;
using System.ComponentModel;
namespace DRARORO
{
	public class BlockTransformMissionEvent : ImmediateMissionEvent
	{
		[DisplayName("Block Transform Event Name")]
		[PropertySortOrder(0)]
		[Description("Name of the block transform keyframe to move everything to.")]
		public string mBlockTransformEventName { get { return _mBlockTransformEventName; } set { _mBlockTransformEventName = value; } }
		/// <summary>
		/// Starts as an empty string, so a fresh event has a non-null name to serialize; a null set
		/// through the property is written to XML as an empty element and reads back as an empty
		/// string.
		/// </summary>
		string _mBlockTransformEventName = "";

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long offset = stream.GetOffset();

			int hash = StaticClassHashCode;
			uint versionAndSize = StaticClassVersion << 24;
			// On save this writes a placeholder header with the version in the top 8 bits and a
			// size of 0 in the low 24; on load it reads the stored header, which the next two
			// lines split into version and recorded size.
			if (success) success = Serialize(context, stream, save, ref versionAndSize);
			uint size = (versionAndSize >> 24) & 0xFFFFFF;
			uint sizeCheck = versionAndSize & 0xFFFFFF;
			if (success) success = Serialize(context, stream, save, ref hash);
			if (!save)
			{
				if (size != StaticClassVersion || hash != StaticClassHashCode) success = false;
			}
			if (success) success = Serialize(context, stream, save, ref _mBlockTransformEventName);
			if (success) success = base.Serialize(context, stream, save);
			long endOffset = stream.GetOffset();
			long writtenSize = endOffset - offset;
			if (save)
			{
				versionAndSize = (ClassVersion << 24) | (uint)writtenSize;
				stream.SeekAbsolute(offset);
				Serialize(context, stream, save, ref versionAndSize);
				stream.SeekAbsolute(endOffset);
			}
			else
			{
				// On load a mismatch, such as a header recording 40 bytes when fewer were read
				// because the hash check failed and the field reads were skipped, moves the stream
				// to offset + 40 so the caller continues after this record, and reports failure.
				if (sizeCheck != writtenSize)
				{
					stream.SeekAbsolute(offset + sizeCheck);
					success = false;
				}
			}


			return success;
		}



		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mBlockTransformEventName") return Serialize(context, stream, save, ref _mBlockTransformEventName);
			else return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
			case "base":
			{
				bool success = true;
				foreach (XmlNode childNode in node.ChildNodes)
				{
					success &= base.SerializeMemberFromXml(context, childNode);
				}
				return success;
			}
			case "mBlockTransformEventName":
				mBlockTransformEventName = node.InnerText;
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			success = success && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mBlockTransformEventName", (mBlockTransformEventName == null) ? "" : mBlockTransformEventName);
			context.XmlWriter.WriteEndElement();
			return success;
		}
		public BlockTransformMissionEvent()
		{
		}

		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 127657306;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 0U;
			}
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return 127657306;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 0U;
			}
		}

		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "";
			}
		}
	}
}
