/*
 * Describes a mob-spawning mission event: which mob, how many, at what interval and scales, plus
 * optional sub-mob lists and wave bonus and wave id values, edited through attributed properties.
 * The binary Serialize writes a header, then all thirteen fields in a fixed order, then the
 * ImmediateMissionEvent record. SerializeMember reads or writes one field chosen by property name.
 * The XML pair writes and reads the same fields as child elements, with base content nested under
 * "base". The binary field order and the XML element names are the format itself, so renaming or
 * reordering them breaks existing data.
 */
using System;
using System.ComponentModel;
using System.Xml;
namespace DRARORO
{
	public class SpawnMobsEvent : ImmediateMissionEvent
	{
		/// <summary>
		/// Backing fields start at the defaults a new event gets. A binary load overwrites every
		/// field, but an XML load only sets the elements present, so a missing element keeps its
		/// value from here.
		/// </summary>
		private byte _mAbility = 0;
		private uint _mCount = 1u;
		private float _mHealthScale = 1f;
		private string _mMobName = "";
		private float _mRewardScale = 1f;
		private float _mSpawnInterval = 1f;
		/// <summary>
		/// The Description attributes call the three sub-mob lists order-specific, yet each is
		/// stored and loaded on its own, and nothing in this class keeps their lengths equal.
		/// </summary>
		private SerializableList<int> _mSubMobCounts = new SerializableList<int>();
		private SerializableList<float> _mSubMobHealthScales = new SerializableList<float>();
		private float _mSubMobSpawnDelay = 0f;
		private float _mSubMobSpawnInterval = 0f;
		private SerializableList<string> _mSubMobTypes = new SerializableList<string>();
		private uint _mWaveBonus = 0u;
		private uint _mWaveId = 0u;
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 700747821;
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
				return 700747821;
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
		/// PropertySortOrder sets display order only; it is separate from the serialization order,
		/// which stays alphabetical by field name.
		/// </summary>
		[Description("This mob's special ability."), DisplayName("Ability"), PropertySortOrder(10)]
		public byte mAbility
		{
			get
			{
				return this._mAbility;
			}
			set
			{
				this._mAbility = value;
			}
		}
		[Description("Number of mobs to spawn."), DisplayName("Count"), PropertySortOrder(1)]
		public uint mCount
		{
			get
			{
				return this._mCount;
			}
			set
			{
				this._mCount = value;
			}
		}
		[Description("Health scale of mobs."), DisplayName("HealthScale"), PropertySortOrder(3)]
		public float mHealthScale
		{
			get
			{
				return this._mHealthScale;
			}
			set
			{
				this._mHealthScale = value;
			}
		}
		/// <summary>
		/// DropDownListFunction names a form type and method by string; the setter accepts any
		/// text, so the mob name is not checked on set or load.
		/// </summary>
		[Description("Select Mob to spawn."), PropertySortOrder(0), DropDownListFunction("AMP.FormMain", "GetMobNames"), DisplayName("MobName")]
		public string mMobName
		{
			get
			{
				return this._mMobName;
			}
			set
			{
				this._mMobName = value;
			}
		}
		[Description("Reward scale of mobs."), DisplayName("RewardScale"), PropertySortOrder(4)]
		public float mRewardScale
		{
			get
			{
				return this._mRewardScale;
			}
			set
			{
				this._mRewardScale = value;
			}
		}
		[Description("Interval between spawns."), DisplayName("SpawnInterval"), PropertySortOrder(2)]
		public float mSpawnInterval
		{
			get
			{
				return this._mSpawnInterval;
			}
			set
			{
				this._mSpawnInterval = value;
			}
		}
		[Description("Array of mob type counts that we will spawn from this mob (order-specific)"), DisplayName("SubMobCounts"), PropertySortOrder(8)]
		public SerializableList<int> mSubMobCounts
		{
			get
			{
				return this._mSubMobCounts;
			}
			set
			{
				this._mSubMobCounts = value;
			}
		}
		[Description("Array of mob health scales that we will spawn from this mob (order-specific)"), DisplayName("SubMobHealthScales"), PropertySortOrder(9)]
		public SerializableList<float> mSubMobHealthScales
		{
			get
			{
				return this._mSubMobHealthScales;
			}
			set
			{
				this._mSubMobHealthScales = value;
			}
		}
		[Description(""), DisplayName("SubSpawnDelay"), PropertySortOrder(12)]
		public float mSubMobSpawnDelay
		{
			get
			{
				return this._mSubMobSpawnDelay;
			}
			set
			{
				this._mSubMobSpawnDelay = value;
			}
		}
		[Description(""), DisplayName("SubSpawnInterval"), PropertySortOrder(11)]
		public float mSubMobSpawnInterval
		{
			get
			{
				return this._mSubMobSpawnInterval;
			}
			set
			{
				this._mSubMobSpawnInterval = value;
			}
		}
		[Description("Array of mob types that we will spawn from this mob (order-specific)"), DisplayName("SubMobTypes"), PropertySortOrder(7)]
		public SerializableList<string> mSubMobTypes
		{
			get
			{
				return this._mSubMobTypes;
			}
			set
			{
				this._mSubMobTypes = value;
			}
		}
		[Description("When this mob spawns, award the specified wave bonus when the current wave is cleared."), PropertySortOrder(5), DisplayName("Wave Bonus")]
		public uint mWaveBonus
		{
			get
			{
				return this._mWaveBonus;
			}
			set
			{
				this._mWaveBonus = value;
			}
		}
		[Description("Wave Id."), DisplayName("Wave Id"), PropertySortOrder(6)]
		public uint mWaveId
		{
			get
			{
				return this._mWaveId;
			}
			set
			{
				this._mWaveId = value;
			}
		}
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int i = SpawnMobsEvent.StaticClassHashCode;
			// The header is written before any field so that its position, offset, can be patched
			// once the record length is known.
			uint num = SpawnMobsEvent.StaticClassVersion << 24;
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
			// num2 and num3 matter only on load; on save they are split from the value just
			// written.
			if (!save && (num2 != SpawnMobsEvent.StaticClassVersion || i != SpawnMobsEvent.StaticClassHashCode))
			{
				flag = false;
			}
			// Null lists are replaced by empty ones before serializing, so both save and load
			// receive a list instance to write or fill.
			if (this._mSubMobCounts == null)
			{
				this._mSubMobCounts = new SerializableList<int>();
			}
			if (this._mSubMobHealthScales == null)
			{
				this._mSubMobHealthScales = new SerializableList<float>();
			}
			if (this._mSubMobTypes == null)
			{
				this._mSubMobTypes = new SerializableList<string>();
			}
			// Fields go in alphabetical order by name, the same order on save and load. Inserting
			// or moving one shifts every later field and breaks reading data saved before the
			// change.
			if (flag)
			{
				flag = HPSerializable.Serialize<byte>(context, stream, save, ref this._mAbility);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref this._mCount);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mHealthScale);
			}
			if (flag)
			{
				// The string uses the non-generic overload; the lists further down use the generic
				// list overloads chosen by element type.
				flag = HPSerializable.Serialize(context, stream, save, ref this._mMobName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mRewardScale);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mSpawnInterval);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref this._mSubMobCounts);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobHealthScales);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobSpawnDelay);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobSpawnInterval);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<string>(context, stream, save, ref this._mSubMobTypes);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref this._mWaveBonus);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref this._mWaveId);
			}
			// The ImmediateMissionEvent record comes after this class's fields and lies inside
			// this record's length.
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long offset2 = stream.GetOffset();
			long num4 = offset2 - offset;
			if (save)
			{
				// For example, version 0 and a 60-byte record give a header of 0 << 24 | 60 = 60.
				// A later load compares that 60 with the bytes it actually consumed.
				num = (this.ClassVersion << 24 | (uint)num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(offset2);
			}
			// A short or long read leaves flag false and puts the stream at offset plus the stored
			// length, just past this record.
			if (!save && (long)((ulong)num3) != num4)
			{
				stream.SeekAbsolute(offset + (long)((ulong)num3));
				flag = false;
			}
			return flag;
		}
		/// <summary>
		/// Reads or writes a single field chosen by its public property name, and falls back to the
		/// base class for any other name. Unlike Serialize, it writes no header and does no null
		/// replacement for the lists.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAbility")
			{
				return HPSerializable.Serialize<byte>(context, stream, save, ref this._mAbility);
			}
			if (memberName == "mCount")
			{
				return HPSerializable.Serialize<uint>(context, stream, save, ref this._mCount);
			}
			if (memberName == "mHealthScale")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mHealthScale);
			}
			if (memberName == "mMobName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mMobName);
			}
			if (memberName == "mRewardScale")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mRewardScale);
			}
			if (memberName == "mSpawnInterval")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSpawnInterval);
			}
			if (memberName == "mSubMobCounts")
			{
				return HPSerializable.Serialize<int>(context, stream, save, ref this._mSubMobCounts);
			}
			if (memberName == "mSubMobHealthScales")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobHealthScales);
			}
			if (memberName == "mSubMobSpawnDelay")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobSpawnDelay);
			}
			if (memberName == "mSubMobSpawnInterval")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSubMobSpawnInterval);
			}
			if (memberName == "mSubMobTypes")
			{
				return HPSerializable.Serialize<string>(context, stream, save, ref this._mSubMobTypes);
			}
			if (memberName == "mWaveBonus")
			{
				return HPSerializable.Serialize<uint>(context, stream, save, ref this._mWaveBonus);
			}
			if (memberName == "mWaveId")
			{
				return HPSerializable.Serialize<uint>(context, stream, save, ref this._mWaveId);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			// Each case parses the element text with the type's Parse method. Parse throws on
			// malformed or out-of-range text (for mAbility, anything outside 0 to 255) instead of
			// returning false.
			switch (node.Name)
			{
			case "base":
			{
				bool flag = true;
				foreach (XmlNode node2 in node.ChildNodes)
				{
					flag &= base.SerializeMemberFromXml(context, node2);
				}
				return flag;
			}
			case "mAbility":
				this.mAbility = byte.Parse(node.InnerXml);
				return true;
			case "mCount":
				this.mCount = uint.Parse(node.InnerXml);
				return true;
			case "mHealthScale":
				// float.Parse uses the current culture, as does ToString in SerializeToXml, so the
				// text round-trips when both run under the same culture.
				this.mHealthScale = float.Parse(node.InnerXml);
				return true;
			case "mMobName":
				// InnerText is used for strings so escaped characters come back decoded; numbers
				// are read from InnerXml.
				this.mMobName = node.InnerText;
				return true;
			case "mRewardScale":
				this.mRewardScale = float.Parse(node.InnerXml);
				return true;
			case "mSpawnInterval":
				this.mSpawnInterval = float.Parse(node.InnerXml);
				return true;
			case "mSubMobCounts":
				// The list is replaced, not appended to, and each child's text is parsed whatever
				// the child element is named.
				this.mSubMobCounts = new SerializableList<int>();
				foreach (XmlNode node3 in node.ChildNodes)
				{
					this.mSubMobCounts.Add(int.Parse(node3.InnerXml));
				}
				return true;
			case "mSubMobHealthScales":
				this.mSubMobHealthScales = new SerializableList<float>();
				foreach (XmlNode node4 in node.ChildNodes)
				{
					this.mSubMobHealthScales.Add(float.Parse(node4.InnerXml));
				}
				return true;
			case "mSubMobSpawnDelay":
				this.mSubMobSpawnDelay = float.Parse(node.InnerXml);
				return true;
			case "mSubMobSpawnInterval":
				this.mSubMobSpawnInterval = float.Parse(node.InnerXml);
				return true;
			case "mSubMobTypes":
				this.mSubMobTypes = new SerializableList<string>();
				foreach (XmlNode node5 in node.ChildNodes)
				{
					this.mSubMobTypes.Add(node5.InnerText);
				}
				return true;
			case "mWaveBonus":
				this.mWaveBonus = uint.Parse(node.InnerXml);
				return true;
			case "mWaveId":
				this.mWaveId = uint.Parse(node.InnerXml);
				return true;
			// Unknown element names are passed on to ImmediateMissionEvent.
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (base.RefCount > 1u)
			{
				context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
			}
			// Base content is written first inside a "base" element, matching the "base" case of
			// SerializeMemberFromXml.
			flag = (flag && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteElementString("mAbility", this.mAbility.ToString());
			context.XmlWriter.WriteElementString("mCount", this.mCount.ToString());
			context.XmlWriter.WriteElementString("mHealthScale", this.mHealthScale.ToString());
			// A null mMobName is written as an empty element, so it reloads as an empty string,
			// not null.
			context.XmlWriter.WriteElementString("mMobName", (this.mMobName == null) ? "" : this.mMobName);
			context.XmlWriter.WriteElementString("mRewardScale", this.mRewardScale.ToString());
			context.XmlWriter.WriteElementString("mSpawnInterval", this.mSpawnInterval.ToString());
			// Null or empty lists are left out entirely. On load the missing element leaves the
			// list as it was, which for a new object is empty.
			if (this.mSubMobCounts != null && this.mSubMobCounts.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobCounts");
				foreach (int current in this.mSubMobCounts)
				{
					// Child elements are named after the element type ("int", "float", "string");
					// the loader ignores these names.
					context.XmlWriter.WriteElementString("int", current.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			if (this.mSubMobHealthScales != null && this.mSubMobHealthScales.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobHealthScales");
				foreach (float current2 in this.mSubMobHealthScales)
				{
					context.XmlWriter.WriteElementString("float", current2.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mSubMobSpawnDelay", this.mSubMobSpawnDelay.ToString());
			context.XmlWriter.WriteElementString("mSubMobSpawnInterval", this.mSubMobSpawnInterval.ToString());
			if (this.mSubMobTypes != null && this.mSubMobTypes.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSubMobTypes");
				foreach (string current3 in this.mSubMobTypes)
				{
					context.XmlWriter.WriteElementString("string", current3.ToString());
				}
				context.XmlWriter.WriteEndElement();
			}
			// mWaveBonus and mWaveId come last, after the lists, in the same alphabetical order as
			// the binary form.
			context.XmlWriter.WriteElementString("mWaveBonus", this.mWaveBonus.ToString());
			context.XmlWriter.WriteElementString("mWaveId", this.mWaveId.ToString());
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
