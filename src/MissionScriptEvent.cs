/*
 * Defines the mission script event layer directly above HPSerializable, with no fields of its own.
 * Its binary record is a header (version and length in one uint, then the class hash code)
 * followed by whatever HPSerializable's Serialize writes. Its XML element holds the HPSerializable
 * content inside a "base" child. The binary load path rejects a record whose version or hash code
 * differs from the constants declared here.
 */
using System.ComponentModel;
using System.Xml;
namespace DRARORO
{
	public class MissionScriptEvent : HPSerializable
	{
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 845287410;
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
				return 845287410;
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
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int i = MissionScriptEvent.StaticClassHashCode;
			uint num = MissionScriptEvent.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref i);
			}
			if (!save && (num2 != MissionScriptEvent.StaticClassVersion || i != MissionScriptEvent.StaticClassHashCode))
			{
				flag = false;
			}
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long offset2 = stream.GetOffset();
			long num4 = offset2 - offset;
			if (save)
			{
				// Save rewrites the header once the body size is known. For example, version 0 and
				// a 40-byte record give 0 << 24 | 40 = 40. The stream then returns to offset2 so
				// later writes follow this record.
				num = (this.ClassVersion << 24 | (uint)num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(offset2);
			}
			if (!save && (long)((ulong)num3) != num4)
			{
				stream.SeekAbsolute(offset + (long)((ulong)num3));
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
			if (node.Name != null && node.Name == "base")
			{
				bool flag = true;
				foreach (XmlNode node2 in node.ChildNodes)
				{
					// Using & rather than && keeps processing every child even after one fails,
					// while still returning false overall.
					flag &= base.SerializeMemberFromXml(context, node2);
				}
				return flag;
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only when RefCount is above 1.
			if (base.RefCount > 1u)
			{
				context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
			}
			flag = (flag && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
