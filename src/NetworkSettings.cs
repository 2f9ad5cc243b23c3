/*
 * Holds a network host provider choice as a serializable settings object, with one string field
 * behind an editor property. Serialize writes or reads a binary block: a packed size/version
 * header, the class hash, the field, then the base class's data. SerializeMember handles one field
 * chosen by name. The XML pair writes and reads the same field plus a nested "base" element. Save
 * and load must visit fields in the same order, because the binary layout is positional.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class NetworkSettings : HPSerializable
	{
		/// <summary>
		/// Defaults to "ENet" until a binary or XML load overwrites it.
		/// </summary>
		private string _mNetworkHostProvider = "ENet";
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return -324624581; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return "network"; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return "Network Settings"; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return -324624581; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return "network"; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return "Network Settings"; } }

		[System.ComponentModel.DisplayName("Network Host Provider")]
		[System.ComponentModel.Description("The provider you would like to use for game connections.")]
		[PropertySortOrder(0)]
		[DropDownListFunction("AMP.HPSerializableAsset", "GetNetworkHostProvider")]
		public string mNetworkHostProvider
		{
			get { return _mNetworkHostProvider; }
			set { _mNetworkHostProvider = value; }
		}

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool allOk = true;
			long classStartPos = stream.GetOffset();
			int classHashCode = DRARORO.NetworkSettings.StaticClassHashCode;
			// The header keeps the version in the top 8 bits and the block's byte size in the low
			// 24. On save this first write carries size 0 and is patched once the real size is
			// known.
			uint classSizeVersion = DRARORO.NetworkSettings.StaticClassVersion << 24;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
			}
			uint classVersion = (classSizeVersion >> 24);
			// Keeps only the low 24 bits. For header 0x00000028, classVersion is 0 and classSize
			// is 40.
			uint classSize = ((classSizeVersion >> 24) << 24) ^ classSizeVersion;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			}

			if (!save)
			{
				// On a mismatch the field and base reads are skipped, and the size check below may
				// then seek to the block's recorded end.
				if (classVersion != DRARORO.NetworkSettings.StaticClassVersion ||
					classHashCode != DRARORO.NetworkSettings.StaticClassHashCode)
				{
					allOk = false;
				}
			}

			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mNetworkHostProvider);
			}
			if (allOk)
			{
				allOk = base.Serialize(context, stream, save);
			}
			long classEndPos = stream.GetOffset();
			long curSize = classEndPos - classStartPos;
			if (save)
			{
				classSizeVersion = (ClassVersion << 24) | (uint)curSize;
				// Back-patches the header with the measured size, then returns to the end so that
				// later writes follow this block.
				stream.SeekAbsolute(classStartPos);
				HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
				stream.SeekAbsolute(classEndPos);
			}

			// On load, a size that differs from the recorded one moves the stream to the recorded
			// end, so the next read starts after this block, and reports failure.
			if (!save && classSize != (ulong)curSize)
			{
				stream.SeekAbsolute(classStartPos + classSize);
				allOk = false;
			}

			return allOk;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mNetworkHostProvider")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mNetworkHostProvider);
			}
			else
			{
				return base.SerializeMember(context, memberName, stream, save);
			}
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool allOk = true;
					foreach (XmlNode n in node.ChildNodes)
					{
						allOk &= base.SerializeMemberFromXml(context, n);
					}
					return allOk;
				}

				case "mNetworkHostProvider":
				{
					mNetworkHostProvider = node.InnerText;

					return true;
				}

				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool allOk = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			allOk = allOk && base.SerializeToXml(context, "base");
			// A null provider is written as an empty element, so it reads back as an empty string
			// rather than null.
			context.XmlWriter.WriteElementString("mNetworkHostProvider", mNetworkHostProvider == null ? "" : mNetworkHostProvider);
			context.XmlWriter.WriteEndElement();

			return allOk;
		}
	}
}
