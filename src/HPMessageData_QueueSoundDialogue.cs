/*
 * Message data record that only wraps HPSerializable's own record. The binary form is the header
 * word, the class hash code, then the base class record. The XML form is one element with the base
 * class under "base". Lookups by member name and unrecognised XML nodes go straight to the base
 * class.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPMessageData_QueueSoundDialogue : HPSerializable
	{
		/// <summary>
		/// The instance hash and version must equal the static ones, since Serialize writes the
		/// static values and rewrites the header with ClassVersion.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
		get
		{
			return 60170082;
		}
		}
		[Browsable(false)]
		public override uint ClassVersion
		{
		get
		{
			return 0u;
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
			return 60170082;
		}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
		get
		{
			return 0u;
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
		/// <summary>
		/// The header holds the version in bits 24 to 31 and the record size in bits 0 to 23. It is
		/// written as a placeholder, then patched when the size is known.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = HPMessageData_QueueSoundDialogue.StaticClassHashCode;
			uint num = HPMessageData_QueueSoundDialogue.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			// Split of the header on load. With version 0 the size is the whole value, so a header
			// of 16 means a 16-byte record.
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			// A version or hash mismatch prevents the base read but not the repositioning at the
			// end.
			if (!save && ((num2 != HPMessageData_QueueSoundDialogue.StaticClassVersion) || (staticClassHashCode != HPMessageData_QueueSoundDialogue.StaticClassHashCode)))
			{
				flag = false;
			}
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long num5 = stream.GetOffset();
			long num4 = num5 - offset;
			// Back-patches the header with the real size, then returns to the end of the record.
			if (save)
			{
				num = (this.ClassVersion << 24) | ((uint) num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(num5);
			}
			// On load, a size mismatch moves the stream to the recorded end and marks the load as
			// failed.
			if (!save && (num4 != (long) num3))
			{
				stream.SeekAbsolute(offset + ((long) num3));
				flag = false;
			}
			return flag;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			if (name == "base")
			{
				bool flag = true;
				// Each child is passed to the base class even after one fails; the result is false
				// if any failed.
				foreach (XmlNode baseNode in node.ChildNodes)
				{
					flag &= base.SerializeMemberFromXml(context, baseNode);
				}
				return flag;
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (base.RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", base.Xref.ToString());
			}
			flag = flag && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
