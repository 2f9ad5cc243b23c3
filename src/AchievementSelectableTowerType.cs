// Type Info
// 0 - AchievementSelectableTowerType
// 1 - string

using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// Holds one tower type name chosen for an achievement, and moves it between the object, a
	/// binary HPStream and XML. Serialize writes or reads a header, then the name, then the base
	/// class data. On save it patches the header with the final byte length, and on load it rejects
	/// a header whose version or class hash differs. The XML pair nests base data under a "base"
	/// element and writes the name as its own element.
	/// </summary>
	public class AchievementSelectableTowerType : HPSerializable
	{
		#region Constructor
		#endregion

		#region Properties
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -1409921523;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 0;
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
				return -1409921523;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 0;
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
		/// Starts as an empty string, so a fresh object holds "" rather than null, and so does one
		/// loaded from an empty XML element.
		/// </summary>
		private string _mTowerTypeName = "";
        [DisplayName("TowerTypeName")]
        [DropDownListFunction("AMP.FormMain", "GetTowerTypeNames")]
		[Description("Select tower type.")]
		[PropertySortOrder(0)]
		public string mTowerTypeName
		{
			get
			{
				return _mTowerTypeName;
			}
			set
			{
				_mTowerTypeName = value;
			}
		}
		#endregion

		#region Methods
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool ret = true;

			long startOffset = stream.GetOffset();

			int fourCC = StaticClassHashCode;
			// The header uint keeps the version in its top 8 bits and the byte length in its low
			// 24 bits. The length is zero until the save path patches it, and on load the whole
			// value is replaced by what the stream holds.
			uint staticVersionBytes = StaticClassVersion << 24;
			if(ret)
			{
				ret = Serialize<uint>(context, stream, save, ref staticVersionBytes);
			}

			uint versionCheck = staticVersionBytes >> 24;
			uint dataLength = staticVersionBytes & 0x00ffffff;

			if (ret)
			{
				ret = Serialize<int>(context, stream, save, ref fourCC);
			}

			if (!save)
			{
				if (versionCheck != StaticClassVersion || fourCC != StaticClassHashCode)
				{
					ret = false;
				}
			}

			if(ret)
			{
				ret = Serialize(context, stream, save, ref _mTowerTypeName);
			}

			if(ret)
			{
				ret = base.Serialize(context, stream, save);
			}

			long endOffset = stream.GetOffset();
			long serializatedDataLength = endOffset - startOffset;
			// The length is known only now, so the code seeks back to the header and rewrites it
			// with version 0 and the length. For example, 20 bytes gives 20. It then returns to
			// the end so later writes follow this object.
			if (save)
			{
				staticVersionBytes = (ClassVersion << 24) | (uint)serializatedDataLength;
				stream.SeekAbsolute(startOffset);
				Serialize<uint>(context, stream, save, ref staticVersionBytes);
				stream.SeekAbsolute(endOffset);
			}

			if (!save)
			{
				// A stored length that differs from the bytes consumed fails the load, but first
				// moves the stream to the recorded end so reading resumes after this object.
				if ((long)dataLength != serializatedDataLength)
				{
					stream.SeekAbsolute(startOffset + dataLength);
					ret = false;
				}
			}

			return ret;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mTowerTypeName")
			{
				return Serialize(context, stream, save, ref _mTowerTypeName);
			}

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool ret = true;
					foreach (XmlNode childNode in node.ChildNodes)
					{
						ret &= base.SerializeMemberFromXml(context, childNode);
					}
					return ret;
				}
				case "mTowerTypeName":
				{
					mTowerTypeName = node.InnerText;
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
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
			// A null name is written as an empty element and reads back as "" through InnerText.
			context.XmlWriter.WriteElementString("mTowerTypeName", mTowerTypeName != null ? mTowerTypeName : "");
			context.XmlWriter.WriteEndElement();
			
			return ret;
		}
		#endregion
	}
}
