// Type Info
// 0 - HPInputSerializedBindingItem
// 1 - string

using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// Holds one input binding as a pair of names, a game function and an input source, and
	/// serializes it to a binary HPStream and to XML. Serialize writes a header whose top byte is
	/// the version and whose low 24 bits hold the byte length. It then writes the class hash, the
	/// function name, the source name and the base data, and after saving seeks back to patch in
	/// the real length. Loading fails on a version or hash mismatch, or on a length that disagrees
	/// with the bytes read. SerializeMember and SerializeMemberFromXml dispatch on the member or
	/// element name and pass unknown names to the base.
	/// </summary>
	public class HPInputSerializedBindingItem : HPSerializable
	{
		#region Constructor
		#endregion

		#region Properties
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -624867388;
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
				return -624867388;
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
		/// Has no initializer, so it is null until set. XML output turns null into an empty
		/// element, which reads back as "" rather than null.
		/// </summary>
		private string _mGameFunctionName;
[PropertySortOrder(0)]
[DisplayName("Game Function")]
[Description("This is the name of the function you want to bind.")]
		public string mGameFunctionName
		{
			get
			{
				return _mGameFunctionName;
			}
			set
			{
				_mGameFunctionName = value;
			}
		}

		private string _mInputSourceName;
[PropertySortOrder(1)]
[DisplayName("Input Source")]
[Description("This is the name of the input you want to bind to the function.")]
		public string mInputSourceName
		{
			get
			{
				return _mInputSourceName;
			}
			set
			{
				_mInputSourceName = value;
			}
		}
		#endregion

		#region Methods
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool ret = true;

			long startOffset = stream.GetOffset();

			int fourCC = StaticClassHashCode;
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
				// The function name is read or written before the source name, and this order is
				// the binary layout.
				ret = Serialize(context, stream, save, ref _mGameFunctionName);
			}

			if(ret)
			{
				ret = Serialize(context, stream, save, ref _mInputSourceName);
			}

			if(ret)
			{
				ret = base.Serialize(context, stream, save);
			}

			long endOffset = stream.GetOffset();
			long serializatedDataLength = endOffset - startOffset;
			if (save)
			{
				// Version 0 leaves the top byte clear, so the patched header equals the length;
				// for example, 28 bytes gives 28.
				staticVersionBytes = (ClassVersion << 24) | (uint)serializatedDataLength;
				stream.SeekAbsolute(startOffset);
				Serialize<uint>(context, stream, save, ref staticVersionBytes);
				stream.SeekAbsolute(endOffset);
			}

			if (!save)
			{
				if ((long)dataLength != serializatedDataLength)
				{
					// Jumping to startOffset plus the stored length leaves the stream at this
					// object's recorded end, even when its contents did not read as expected.
					stream.SeekAbsolute(startOffset + dataLength);
					ret = false;
				}
			}

			return ret;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mGameFunctionName")
			{
				return Serialize(context, stream, save, ref _mGameFunctionName);
			}
			if (memberName == "mInputSourceName")
			{
				return Serialize(context, stream, save, ref _mInputSourceName);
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
					// &= keeps visiting every child after one fails, and still reports false if
					// any did.
					foreach (XmlNode childNode in node.ChildNodes)
					{
						ret &= base.SerializeMemberFromXml(context, childNode);
					}
					return ret;
				}
				case "mGameFunctionName":
				{
					mGameFunctionName = node.InnerText;
					return true;
				}
				case "mInputSourceName":
				{
					mInputSourceName = node.InnerText;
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
			// Both names are always written, as empty elements when null, so the set of elements
			// does not vary.
			context.XmlWriter.WriteElementString("mGameFunctionName", mGameFunctionName != null ? mGameFunctionName : "");
			context.XmlWriter.WriteElementString("mInputSourceName", mInputSourceName != null ? mInputSourceName : "");
			context.XmlWriter.WriteEndElement();
			
			return ret;
		}
		#endregion
	}
}
