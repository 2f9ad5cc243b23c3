/*
 * Holds the tuning data for a chained lightning controller: chain link count, length and per-link
 * damage scale, beam duration, bolt shape and color settings, and a list of randomized mob hit
 * events with their timing window. The properties are plain pass-throughs with editor attributes;
 * only the bolt color creates a default on first read. Binary Serialize, SerializeMember, XML
 * reading and XML writing cover the same sixteen values plus the list. Each hands the remainder to
 * the base description: binary after its own fields, XML inside a "base" element.
 */
using System;
using DRARORO;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class TeslaLightningControllerDescription : SingleTargetControllerDescription
	{
		/// <summary>
		/// The hash and version returned here must agree with their static twins, since save stamps
		/// ClassVersion into the header and load checks against the static values.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 957867999;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 6u;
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
				return 957867999;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 6u;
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

		[PropertySortOrder(2)]
		[DisplayName("Chain link damage scale")]
		[Description("Damage is scaled by this amount for each target on chain.")]
		public float mChainLinkDamageScale
		{
			get
			{
				return mChainLinkDamageScale_;
			}
			set
			{
				mChainLinkDamageScale_ = value;
			}
		}

		[DisplayName("Firing beam effect duration")]
		[PropertySortOrder(3)]
		[Description("Length of time that the beam will be active when started.")]
		public float mFiringBeamDuration
		{
			get
			{
				return mFiringBeamDuration_;
			}
			set
			{
				mFiringBeamDuration_ = value;
			}
		}

		/// <summary>
		/// The slider range only shapes the editor control; the setter stores any value, including
		/// values loaded from files.
		/// </summary>
		[SliderRange(0f, 1f, -1)]
		[PropertySortOrder(9)]
		[DisplayName("Firing Bolt Branch Probability")]
		[Description("Firing Bolt Branch Probability.")]
		public float mFiringBoltBranchProbability
		{
			get
			{
				return mFiringBoltBranchProbability_;
			}
			set
			{
				mFiringBoltBranchProbability_ = value;
			}
		}

		[DisplayName("Firing Bolt Branch Scale")]
		[SliderRange(0.1f, 1f, -1)]
		[Description("Firing Bolt Branch Scale.")]
		[PropertySortOrder(10)]
		public float mFiringBoltBranchScale
		{
			get
			{
				return mFiringBoltBranchScale_;
			}
			set
			{
				mFiringBoltBranchScale_ = value;
			}
		}

		[PropertySortOrder(4)]
		[DisplayName("Firing Bolt Color")]
		[Description("Firing Bolt Color.")]
		public HPColor mFiringBoltColor
		{
			// Lazily creates the default color, so callers, including SerializeMember's nested
			// path and XML output, never get null. A value set to null is replaced on the next
			// read.
			get
			{
				if (mFiringBoltColor_ == null)
				{
					mFiringBoltColor_ = new HPColor(0.25f, 0.25f, 1f, 1f);
				}
				return mFiringBoltColor_;
			}
			set
			{
				mFiringBoltColor_ = value;
			}
		}

		[DisplayName("Firing Bolt Intensity")]
		[SliderRange(0.1f, 10f, -1)]
		[PropertySortOrder(5)]
		[Description("Firing Bolt Intensity.")]
		public float mFiringBoltIntensity
		{
			get
			{
				return mFiringBoltIntensity_;
			}
			set
			{
				mFiringBoltIntensity_ = value;
			}
		}

		[SliderRange(0.2f, 3f, -1)]
		[PropertySortOrder(7)]
		[DisplayName("Firing Bolt Line Size")]
		[Description("Firing Bolt Line Size.")]
		public float mFiringBoltLineSize
		{
			get
			{
				return mFiringBoltLineSize_;
			}
			set
			{
				mFiringBoltLineSize_ = value;
			}
		}

		[SliderRange(10f, 40f, -1)]
		[PropertySortOrder(12)]
		[DisplayName("Firing Bolt Maximum Segment Length")]
		[Description("Firing Bolt Maximum Segment Length.")]
		public float mFiringBoltMaxSegLength
		{
			get
			{
				return mFiringBoltMaxSegLength_;
			}
			set
			{
				mFiringBoltMaxSegLength_ = value;
			}
		}

		[DisplayName("Firing Bolt Minimum Segment Length")]
		[PropertySortOrder(11)]
		[Description("Firing Bolt Minimum Segment Length.")]
		[SliderRange(0.1f, 10f, -1)]
		public float mFiringBoltMinSegLength
		{
			get
			{
				return mFiringBoltMinSegLength_;
			}
			set
			{
				mFiringBoltMinSegLength_ = value;
			}
		}

		[SliderRange(1f, 20f, -1)]
		[DisplayName("Firing Bolt Radius")]
		[Description("Firing Bolt Radius.")]
		[PropertySortOrder(6)]
		public float mFiringBoltRadius
		{
			get
			{
				return mFiringBoltRadius_;
			}
			set
			{
				mFiringBoltRadius_ = value;
			}
		}

		[Description("Firing Bolt Size Falloff.")]
		[DisplayName("Firing Bolt Size Falloff")]
		[SliderRange(0.01f, 1f, -1)]
		[PropertySortOrder(8)]
		public float mFiringBoltSizeFalloff
		{
			get
			{
				return mFiringBoltSizeFalloff_;
			}
			set
			{
				mFiringBoltSizeFalloff_ = value;
			}
		}

		[PropertySortOrder(0)]
		[DisplayName("Max chain link count")]
		[Description("Max number of chain links between targets that can be created.")]
		public uint mMaxChainLinkCount
		{
			get
			{
				return mMaxChainLinkCount_;
			}
			set
			{
				mMaxChainLinkCount_ = value;
			}
		}

		[Description("Max distance between chain link targets.")]
		[PropertySortOrder(1)]
		[DisplayName("Max chain link length")]
		public float mMaxChainLinkLength
		{
			get
			{
				return mMaxChainLinkLength_;
			}
			set
			{
				mMaxChainLinkLength_ = value;
			}
		}

		[PropertySortOrder(14)]
		[Description("Latest time that special mob hit event will be played.")]
		[DisplayName("Randomized Mob Hit Event Max Time")]
		public float mSpecialMobHitEventMaxTime
		{
			get
			{
				return mSpecialMobHitEventMaxTime_;
			}
			set
			{
				mSpecialMobHitEventMaxTime_ = value;
			}
		}

		[DisplayName("Randomized Mob Hit Event Min Time")]
		[PropertySortOrder(13)]
		[Description("Earliest time that special mob hit event will be played.")]
		public float mSpecialMobHitEventMinTime
		{
			get
			{
				return mSpecialMobHitEventMinTime_;
			}
			set
			{
				mSpecialMobHitEventMinTime_ = value;
			}
		}

		[DisplayName("Randomized Mob Hit Event Period Time")]
		[Description("The event time (min->max) can be divided up into multiple periods.")]
		[PropertySortOrder(15)]
		public float mSpecialMobHitEventPeriodTime
		{
			get
			{
				return mSpecialMobHitEventPeriodTime_;
			}
			set
			{
				mSpecialMobHitEventPeriodTime_ = value;
			}
		}

		/// <summary>
		/// Never null after construction or a binary pass, but the setter accepts null; XML output
		/// then skips the element.
		/// </summary>
		[Description("Event/Weight pairs of mob hit event names.")]
		[DisplayName("Randomized Mob Hit Events")]
		[PropertySortOrder(16)]
		public SerializableList<TeslaLightningControllerSpecialMobHitEventData> mSpecialMobHitEvents
		{
			get
			{
				return mSpecialMobHitEvents_;
			}
			set
			{
				mSpecialMobHitEvents_ = value;
			}
		}

		/// <summary>
		/// Saves or loads this description as one record. It holds a header word packing version
		/// (top 8 bits) and total byte size (low 24 bits), the class hash, the seventeen members in
		/// the order below, then the base description's record. The size is only known at the end,
		/// so save writes a zero size first and patches it afterwards.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;

			long offset = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			uint versionAndSize = StaticClassVersion << 24;

			if (success) { success = HPSerializable.Serialize<uint>(context, stream, save, ref versionAndSize); }

			// Example: version 6 with a 200-byte record packs to (6 << 24) | 200 = 0x060000C8.
			// Shifting right by 24 gives 6, and masking with 0x00ffffff gives 200, so sizes are
			// limited to 24 bits.
			uint version = versionAndSize >> 24;
			uint classSize = versionAndSize & 0x00ffffff;

			if (success) { success = HPSerializable.Serialize<int>(context, stream, save, ref classHashCode); }

			if (!save)
			{
				// A stale version or a different class hash fails the load, and the member reads
				// below are then skipped. The size check further down decides where the stream
				// ends up.
				if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
				{
					success = false;
				}
			}

			// Both references are passed by ref below, so they are given values first. On save
			// this writes the default color and an empty list instead of null.
			if (mFiringBoltColor_ == null)
			{
				mFiringBoltColor_ = new HPColor(0.25f, 0.25f, 1, 1);
			}

			if (mSpecialMobHitEvents_ == null)
			{
				mSpecialMobHitEvents_ = new SerializableList<TeslaLightningControllerSpecialMobHitEventData>();
			}

			// This sequence is the binary layout: save and load must list the same members with
			// the same types in the same order. A record carrying another version number is
			// refused rather than read member by member.
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mChainLinkDamageScale_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBeamDuration_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltBranchProbability_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltBranchScale_); }
			if (success) { success = HPSerializable.Serialize<HPColor>(context, stream, save, ref mFiringBoltColor_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltIntensity_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltLineSize_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltMaxSegLength_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltMinSegLength_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltRadius_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltSizeFalloff_); }
			if (success) { success = HPSerializable.Serialize<uint>(context, stream, save, ref mMaxChainLinkCount_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mMaxChainLinkLength_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventMaxTime_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventMinTime_); }
			if (success) { success = HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventPeriodTime_); }
			if (success) { success = HPSerializable.SerializePointer<TeslaLightningControllerSpecialMobHitEventData>(context, stream, save, ref mSpecialMobHitEvents_, false); }

			// The base record follows this class's members, so it is counted inside this record's
			// size.
			if (success) { success = base.Serialize(context, stream, save); }

			long newOffset = stream.GetOffset();
			long classByteSize = newOffset - offset;

			// Seeks back to overwrite the placeholder header with the real version and size, then
			// returns to the end so later writes follow this record.
			if (save)
			{
				versionAndSize = ClassVersion << 24 | ((uint)classByteSize);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionAndSize);
				stream.SeekAbsolute(newOffset);
			}

			// On a length mismatch the stream is moved to the end given in the header, so the
			// caller can carry on with the next record even though this one failed.
			if ((!save) && (classSize != classByteSize))
			{
				stream.SeekAbsolute(offset + (long)classSize);
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Reads or writes a single member by name, for callers that touch one field rather than
		/// the whole record; unknown names go to the base.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mChainLinkDamageScale") { return HPSerializable.Serialize<float>(context, stream, save, ref mChainLinkDamageScale_); }
			if (memberName == "mFiringBeamDuration") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBeamDuration_); }
			if (memberName == "mFiringBoltBranchProbability") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltBranchProbability_); }
			if (memberName == "mFiringBoltBranchScale") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltBranchScale_); }
			if (memberName == "mFiringBoltColor") { return HPSerializable.Serialize<HPColor>(context, stream, save, ref mFiringBoltColor_); }
			// Names like "mFiringBoltColor.X" drop the 17-character prefix and forward "X" to the
			// color itself. Going through the property creates the default color if none exists
			// yet.
			if (memberName.StartsWith("mFiringBoltColor.")) { return mFiringBoltColor.SerializeMember(context, memberName.Substring(17), stream, save); }
			if (memberName == "mFiringBoltIntensity") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltIntensity_); }
			if (memberName == "mFiringBoltLineSize") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltLineSize_); }
			if (memberName == "mFiringBoltMaxSegLength") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltMaxSegLength_); }
			if (memberName == "mFiringBoltMinSegLength") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltMinSegLength_); }
			if (memberName == "mFiringBoltRadius") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltRadius_); }
			if (memberName == "mFiringBoltSizeFalloff") { return HPSerializable.Serialize<float>(context, stream, save, ref mFiringBoltSizeFalloff_); }
			if (memberName == "mMaxChainLinkCount") { return HPSerializable.Serialize<uint>(context, stream, save, ref mMaxChainLinkCount_); }
			if (memberName == "mMaxChainLinkLength") { return HPSerializable.Serialize<float>(context, stream, save, ref mMaxChainLinkLength_); }
			if (memberName == "mSpecialMobHitEventMaxTime") { return HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventMaxTime_); }
			if (memberName == "mSpecialMobHitEventMinTime") { return HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventMinTime_); }
			if (memberName == "mSpecialMobHitEventPeriodTime") { return HPSerializable.Serialize<float>(context, stream, save, ref mSpecialMobHitEventPeriodTime_); }
			if (memberName == "mSpecialMobHitEvents") { return HPSerializable.SerializePointer<TeslaLightningControllerSpecialMobHitEventData>(context, stream, save, ref mSpecialMobHitEvents_, false); }

			return base.SerializeMember(context, memberName, stream, save);
		}

		/// <summary>
		/// Applies one child element of this object's XML node. The "base" element's children are
		/// handed to the base class one by one, using &amp;= so every child is tried and any
		/// failure makes the result false. Known member names set their properties and return true;
		/// other names are passed to the base.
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

				case "mChainLinkDamageScale":
					mChainLinkDamageScale = float.Parse(node.InnerXml);
					break;
				case "mFiringBeamDuration":
					mFiringBeamDuration = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltBranchProbability":
					mFiringBoltBranchProbability = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltBranchScale":
					mFiringBoltBranchScale = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltColor":
					// The color is read as a nested object of type HPColor rather than parsed from
					// text.
					mFiringBoltColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
					break;
				case "mFiringBoltIntensity":
					mFiringBoltIntensity = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltLineSize":
					mFiringBoltLineSize = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltMaxSegLength":
					mFiringBoltMaxSegLength = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltMinSegLength":
					mFiringBoltMinSegLength = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltRadius":
					mFiringBoltRadius = float.Parse(node.InnerXml);
					break;
				case "mFiringBoltSizeFalloff":
					mFiringBoltSizeFalloff = float.Parse(node.InnerXml);
					break;
				case "mMaxChainLinkCount":
					// Parsed as uint, so a negative or fractional value in the document throws
					// instead of loading.
					mMaxChainLinkCount = uint.Parse(node.InnerXml);
					break;
				case "mMaxChainLinkLength":
					mMaxChainLinkLength = float.Parse(node.InnerXml);
					break;
				case "mSpecialMobHitEventMaxTime":
					mSpecialMobHitEventMaxTime = float.Parse(node.InnerXml);
					break;
				case "mSpecialMobHitEventMinTime":
					mSpecialMobHitEventMinTime = float.Parse(node.InnerXml);
					break;
				case "mSpecialMobHitEventPeriodTime":
					mSpecialMobHitEventPeriodTime = float.Parse(node.InnerXml);
					break;
				case "mSpecialMobHitEvents":
					// Replaces the list wholesale, so items from an earlier read of this element
					// do not accumulate. Each child is read as an object with no type name given.
					mSpecialMobHitEvents = new SerializableList<TeslaLightningControllerSpecialMobHitEventData>();
					foreach (XmlNode subNode in node.ChildNodes)
					{
						mSpecialMobHitEvents.Add((TeslaLightningControllerSpecialMobHitEventData)HPSerializable.SerializeObjectFromXml(context, subNode, null));
					}
					break;

				default:
					return base.SerializeMemberFromXml(context, node);
			}
			return true;
		}

		/// <summary>
		/// Writes this object as an element named nodeName: an optional Xref attribute, the base
		/// members inside a "base" child, then one child element per member. SerializeMemberFromXml
		/// matches these elements by name when reading.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);

			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// The base class's members become children of a "base" element, matching the "base"
			// case when reading.
			success = success && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mChainLinkDamageScale", mChainLinkDamageScale.ToString());
			context.XmlWriter.WriteElementString("mFiringBeamDuration", mFiringBeamDuration.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltBranchProbability", mFiringBoltBranchProbability.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltBranchScale", mFiringBoltBranchScale.ToString());
			// Through the getter this is never null, so the color element is always written.
			if (mFiringBoltColor != null)
			{
				HPSerializable.SerializeObjectToXml(context, mFiringBoltColor, "mFiringBoltColor");
			}
			context.XmlWriter.WriteElementString("mFiringBoltIntensity", mFiringBoltIntensity.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltLineSize", mFiringBoltLineSize.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltMaxSegLength", mFiringBoltMaxSegLength.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltMinSegLength", mFiringBoltMinSegLength.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltRadius", mFiringBoltRadius.ToString());
			context.XmlWriter.WriteElementString("mFiringBoltSizeFalloff", mFiringBoltSizeFalloff.ToString());
			context.XmlWriter.WriteElementString("mMaxChainLinkCount", mMaxChainLinkCount.ToString());
			context.XmlWriter.WriteElementString("mMaxChainLinkLength", mMaxChainLinkLength.ToString());
			context.XmlWriter.WriteElementString("mSpecialMobHitEventMaxTime", mSpecialMobHitEventMaxTime.ToString());
			context.XmlWriter.WriteElementString("mSpecialMobHitEventMinTime", mSpecialMobHitEventMinTime.ToString());
			context.XmlWriter.WriteElementString("mSpecialMobHitEventPeriodTime", mSpecialMobHitEventPeriodTime.ToString());
			// An empty or null list writes no element at all, and reading such a document leaves
			// the list unchanged.
			if (mSpecialMobHitEvents != null && mSpecialMobHitEvents.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mSpecialMobHitEvents");
				foreach (TeslaLightningControllerSpecialMobHitEventData hpSerializable in mSpecialMobHitEvents)
				{
					// Each item's element is named after its runtime type, so subclasses of the
					// item type keep their own element names.
					HPSerializable.SerializeObjectToXml(context, hpSerializable, hpSerializable.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}

			context.XmlWriter.WriteEndElement();
			return success;
		}

		/// <summary>
		/// Defaults for a new description; they stand unless a binary or XML load replaces them.
		/// </summary>
		private float mChainLinkDamageScale_ = 0.8f;
		private float mFiringBeamDuration_ = 1f;
		private float mFiringBoltBranchProbability_ = 0.4f;
		private float mFiringBoltBranchScale_ = 0.75f;
		private HPColor mFiringBoltColor_;
		private float mFiringBoltIntensity_ = 2.5f;
		private float mFiringBoltLineSize_ = 1f;
		private float mFiringBoltMaxSegLength_ = 20f;
		private float mFiringBoltMinSegLength_ = 1f;
		private float mFiringBoltRadius_ = 6f;
		private float mFiringBoltSizeFalloff_ = 0.4f;
		private uint mMaxChainLinkCount_ = 3u;
		private float mMaxChainLinkLength_ = 30f;
		private float mSpecialMobHitEventMaxTime_ = 1f;
		/// <summary>
		/// Has no initializer, so the minimum hit event time starts at 0 while the maximum starts
		/// at 1.
		/// </summary>
		private float mSpecialMobHitEventMinTime_;
		private float mSpecialMobHitEventPeriodTime_ = 1f;
		/// <summary>
		/// Created up front, and recreated by Serialize and the XML reader, so the list is empty
		/// rather than null by default.
		/// </summary>
		private SerializableList<TeslaLightningControllerSpecialMobHitEventData> mSpecialMobHitEvents_ = new SerializableList<TeslaLightningControllerSpecialMobHitEventData>();

		public TeslaLightningControllerDescription()
		{
		}
	}
}
