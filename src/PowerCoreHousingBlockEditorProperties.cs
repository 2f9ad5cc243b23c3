/*
 * Holds a power core housing block's editor settings: initial core count, core capacity and a
 * name, layered over BlockEditorProperties. Serialize frames a binary block with a packed
 * size/version header and a class hash, writes or reads the three fields in a fixed order, then
 * delegates to the base class. SerializeMember reads or writes a single field chosen by name.
 * SerializeToXml writes the base as a nested "base" element followed by the three fields, and
 * SerializeMemberFromXml routes each element back by name. Reordering the binary steps breaks
 * reading of previously saved data.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class PowerCoreHousingBlockEditorProperties : DRARORO.BlockEditorProperties
	{
		/// <summary>
		/// Both counts default to 24, the top of the editor slider range. Neither the setters nor
		/// the XML parse limits values to 0–24, and nothing here checks that mInitialCores stays at
		/// or below mMaxCores.
		/// </summary>
		private ushort _mInitialCores = 24;
		private ushort _mMaxCores = 24;
		private string _mName;
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return 855396605; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return 855396605; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }

		[System.ComponentModel.DisplayName("Initial Cores")]
		[System.ComponentModel.Description("How many cores the housing contains at start of level")]
		[PropertySortOrder(2)]
		[DRARORO.SliderRange(0.0f, 24.0f, -1)]
		public ushort mInitialCores
		{
			get { return _mInitialCores; }
			set { _mInitialCores = value; }
		}

		[System.ComponentModel.DisplayName("Max Cores")]
		[System.ComponentModel.Description("Core capacity for this housing")]
		[PropertySortOrder(1)]
		[DRARORO.SliderRange(0.0f, 24.0f, -1)]
		public ushort mMaxCores
		{
			get { return _mMaxCores; }
			set { _mMaxCores = value; }
		}

		[System.ComponentModel.DisplayName("Name")]
		[System.ComponentModel.Description("Name of this block.")]
		[PropertySortOrder(0)]
		public string mName
		{
			get { return _mName; }
			set { _mName = value; }
		}

		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool allOk = true;
			long classStartPos = stream.GetOffset();
			int classHashCode = DRARORO.PowerCoreHousingBlockEditorProperties.StaticClassHashCode;
			// The version goes into the top 8 bits. The low 24 bits hold the size, which is 0
			// until the back-patch after saving.
			uint classSizeVersion = DRARORO.PowerCoreHousingBlockEditorProperties.StaticClassVersion << 24;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
			}
			uint classVersion = (classSizeVersion >> 24);
			// Masks off the version. For header 0x0000002A, classVersion is 0 and classSize is 42.
			uint classSize = ((classSizeVersion >> 24) << 24) ^ classSizeVersion;
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			}

			if (!save)
			{
				// A wrong version or hash stops all field and base reads, but the size check still
				// runs.
				if (classVersion != DRARORO.PowerCoreHousingBlockEditorProperties.StaticClassVersion ||
					classHashCode != DRARORO.PowerCoreHousingBlockEditorProperties.StaticClassHashCode)
				{
					allOk = false;
				}
			}

			if (allOk)
			{
				// Field order is initial cores, max cores, name, then base data. It must be
				// identical on save and load, because nothing in the stream labels individual
				// fields.
				allOk = HPSerializable.Serialize(context, stream, save, ref _mInitialCores);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mMaxCores);
			}
			if (allOk)
			{
				allOk = HPSerializable.Serialize(context, stream, save, ref _mName);
			}
			if (allOk)
			{
				allOk = base.Serialize(context, stream, save);
			}
			long classEndPos = stream.GetOffset();
			long curSize = classEndPos - classStartPos;
			if (save)
			{
				// Uses the virtual ClassVersion while the initial header used StaticClassVersion.
				// Both return 0 here.
				classSizeVersion = (ClassVersion << 24) | (uint)curSize;
				stream.SeekAbsolute(classStartPos);
				HPSerializable.Serialize(context, stream, save, ref classSizeVersion);
				stream.SeekAbsolute(classEndPos);
			}

			if (!save && classSize != (ulong)curSize)
			{
				// Seeking to classStartPos + classSize keeps the stream aligned with the recorded
				// block end even when this load fails.
				stream.SeekAbsolute(classStartPos + classSize);
				allOk = false;
			}

			return allOk;
		}

		/// <summary>
		/// Each name maps to one backing field. Unknown names fall through to the base class, which
		/// may handle inherited members.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mInitialCores")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mInitialCores);
			}
			else
			if (memberName == "mMaxCores")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mMaxCores);
			}
			else
			if (memberName == "mName")
			{
				return HPSerializable.Serialize(context, stream, save, ref _mName);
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

				case "mInitialCores":
				{
					// ushort.Parse throws on empty, non-numeric or out-of-range text (above 65535)
					// rather than returning false.
					mInitialCores = ushort.Parse(node.InnerXml);

					return true;
				}

				case "mMaxCores":
				{
					mMaxCores = ushort.Parse(node.InnerXml);

					return true;
				}

				case "mName":
				{
					mName = node.InnerText;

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
			context.XmlWriter.WriteElementString("mInitialCores", mInitialCores.ToString());
			context.XmlWriter.WriteElementString("mMaxCores", mMaxCores.ToString());
			// A null name is written as an empty element and reads back as an empty string.
			context.XmlWriter.WriteElementString("mName", mName == null ? "" : mName);
			context.XmlWriter.WriteEndElement();

			return allOk;
		}
	}

}
