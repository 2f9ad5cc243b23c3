/*
 * Describes a mission event that plays a named sound, optionally at a bone, with minimum and
 * maximum hearing distances. It moves those four fields to and from a binary stream or XML. Each
 * format wraps the fields around the base class's own data. Binary writes a versioned,
 * size-stamped header, then these fields, then the base; XML nests the base under a "base" element
 * before the fields.
 */
using DRARORO;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class PlayPositionalSoundMissionEvent : ImmediateMissionEvent
	{
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 1408125573;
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
				return 1408125573;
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

		[PropertySortOrder(1)]
		[DisplayName("BoneName")]
		[Description("Optional name of a bone to play sound at - for positional sounds.")]
		public string mBoneName
		{
			get
			{
				return mBoneName_;
			}
			set
			{
				mBoneName_ = value;
			}
		}

		[DisplayName("CueName")]
		[PropertySortOrder(0)]
		[Description("Name of the sound to be played.")]
		public string mCueName
		{
			get
			{
				return mCueName_;
			}
			set
			{
				mCueName_ = value;
			}
		}

		[PropertySortOrder(3)]
		[DisplayName("Max Distance")]
		[Description("Max distance at which sound is heard.")]
		public float mMaxDistance
		{
			get
			{
				return mMaxDistance_;
			}
			set
			{
				mMaxDistance_ = value;
			}
		}

		[Description("Min distance at which full volume is heard.")]
		[PropertySortOrder(2)]
		[DisplayName("Min Distance")]
		public float mMinDistance
		{
			get
			{
				return mMinDistance_;
			}
			set
			{
				mMinDistance_ = value;
			}
		}

		/// <summary>
		/// Saves or loads one record laid out as a header word (version in the top 8 bits, byte
		/// size in the low 24), the class hash, the four fields in fixed order, and then the base
		/// data. On save the header first goes out with size 0 and is patched once the real length
		/// is known. On load, a mismatched version, hash or length makes the call fail.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;

			long offset = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			uint versionAndSize = StaticClassVersion << 24;

			if (success) { success = HPSerializable.Serialize<uint>(context, stream, save, ref versionAndSize); }

			uint version = versionAndSize >> 24;
			// With version 0, a 40-byte record's header word is just 40 (0x00000028). The size
			// counts the header itself, since offset is taken before it is written.
			uint classSize = versionAndSize & 0x00ffffff;

			if (success) { success = HPSerializable.Serialize<int>(context, stream, save, ref classHashCode); }

			if (!save)
			{
				if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
				{
					success = false;
				}
			}

			if (success) { success = HPSerializable.Serialize(context, stream, save, ref mBoneName_); }
			if (success) { success = HPSerializable.Serialize(context, stream, save, ref mCueName_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mMaxDistance_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mMinDistance_); }

			if (success) { success = base.Serialize(context, stream, save); }

			long newOffset = stream.GetOffset();
			long classByteSize = newOffset - offset;

			if (save)
			{
				versionAndSize = ClassVersion << 24 | ((uint)classByteSize);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionAndSize);
				stream.SeekAbsolute(newOffset);
			}

			if ((!save) && (classSize != classByteSize))
			{
				// Skips to the end recorded in the header, so the stream lands past this record
				// even when reading stopped early.
				stream.SeekAbsolute(offset + (long)classSize);
				success = false;
			}

			return success;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mBoneName") { return HPSerializable.Serialize(context, stream, save, ref mBoneName_); }
			if (memberName == "mCueName") { return HPSerializable.Serialize(context, stream, save, ref mCueName_); }
			if (memberName == "mMaxDistance") { return HPSerializable.Serialize<float>(context, stream, save, ref mMaxDistance_); }
			if (memberName == "mMinDistance") { return HPSerializable.Serialize<float>(context, stream, save, ref mMinDistance_); }

			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Takes one XML child element. "base" holds the base class's members, each passed on and
		/// all tried even after one fails. The four own names set their properties, and any other
		/// name goes to the base.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
					bool success = true;
					foreach (XmlNode subNode in node.ChildNodes)
					{
						success &= base.SerializeMemberFromXml(context, subNode);
					}
					return success;

				case "mBoneName":
					mBoneName = node.InnerText;
					break;
				case "mCueName":
					mCueName = node.InnerText;
					break;
				case "mMaxDistance":
					mMaxDistance = float.Parse(node.InnerXml);
					break;
				case "mMinDistance":
					mMinDistance = float.Parse(node.InnerXml);
					break;

				default:
					return base.SerializeMemberFromXml(context, node);
			}
			return true;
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
			// A null name is written as an empty element, so it reads back as an empty string
			// rather than null.
			context.XmlWriter.WriteElementString("mBoneName", (mBoneName == null) ? "" : mBoneName);
			context.XmlWriter.WriteElementString("mCueName", (mCueName == null) ? "" : mCueName);
			context.XmlWriter.WriteElementString("mMaxDistance", mMaxDistance.ToString());
			context.XmlWriter.WriteElementString("mMinDistance", mMinDistance.ToString());

			context.XmlWriter.WriteEndElement();
			return success;
		}

		private string mBoneName_;
		private string mCueName_;
		/// <summary>
		/// Defaults used until a load overwrites them; loading XML that lacks these elements keeps
		/// them.
		/// </summary>
		private float mMaxDistance_ = 500f;
		private float mMinDistance_ = 120f;

		public PlayPositionalSoundMissionEvent()
		{
		}
	}
}
