/*
 * Adds no data of its own to SingleTargetControllerDescription. In the binary format it wraps the
 * base class data in its own header, a version 6 word carrying the record length plus the class
 * hash; in XML the base data sits under a base element. Named-member access is passed straight to
 * the base class.
 */
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml;


	public class ConeTargetControllerDescription : SingleTargetControllerDescription
	{
		/// <summary>
		/// Checked on load against the static twins; a stored record with a different hash, or any
		/// version other than 6, is rejected.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 218311381;
			}
		}
		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 6;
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
				return 218311381;
			}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 6;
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
			bool Result = true;
			long FirstOffset = stream.GetOffset();
			int ClassHashCode = ConeTargetControllerDescription.StaticClassHashCode;
			// 6 << 24 is 0x06000000. After the body is written, the low 24 bits receive the record
			// length. For example, 0x06000028 for 40 bytes reads back as Version 6 and ReadLength
			// 40.
			uint VersionWithHash = ConeTargetControllerDescription.StaticClassVersion << 24;
			if (Result)
			{
				Result = HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
			}
			uint Version = VersionWithHash >> 24;
			uint ReadLength = VersionWithHash & 0xFFFFFF;
			if (Result)
			{
				Result = HPSerializable.Serialize<int>(context, stream, save, ref ClassHashCode);
			}
			if (!save)
			{
				if (Version != StaticClassVersion || ClassHashCode != StaticClassHashCode)
				{
					Result = false;
				}
			}
			// The whole body is the base class data, so Length is the header size plus whatever
			// the base writes.
			if (Result)
			{
				Result = base.Serialize(context, stream, save);
			}
			long LastOffset = stream.GetOffset();
			long Length = LastOffset - FirstOffset;
			if (save)
			{
				VersionWithHash = ClassVersion << 24 | (uint)Length;
				stream.SeekAbsolute(FirstOffset);
				HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
				stream.SeekAbsolute(LastOffset);
			}

			// On a mismatch, the stream moves to the stored end of the record. This includes a
			// failed header check that skipped the body.
			if (!save && ReadLength != Length)
			{
				stream.SeekAbsolute(FirstOffset + ReadLength);
				Result = false;
			}

			return Result;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool Result = true;
					foreach (XmlNode BaseNode in node.ChildNodes)
					{
						Result &= base.SerializeMemberFromXml(context, BaseNode);
					}
					return Result;
				}
				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}
		/// <summary>
		/// The element holds only the optional Xref attribute and the base child.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool Result = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			Result = Result && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteEndElement();
			return Result;
		}
	}
}
