/*
 * Adds a goal total of survived waves to the mission-list task and carries it through the same
 * binary and XML formats as its base. Serialize writes its own header, hash and goal value, then
 * calls CompletedMissionsBaseAchievementTask.Serialize. That nests the base record, holding the
 * mission IDs and play mode, inside this one. The XML methods put the base's elements under a
 * "base" child and write the goal as its own element.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class CompletedMissionsSurvivedWavesSumAchievementTask : CompletedMissionsBaseAchievementTask
	{
		#region -- Properties --------------------
		[Browsable(false)]
		public override int ClassHashCode { get { return 415161071; } }

		[Browsable(false)]
		public override UInt32 ClassVersion { get { return 5; } }

		[Browsable(false)]
		public override string FileExtension { get { return ""; } }

		[Browsable(false)]
		public override string DisplayName { get { return ""; } }

		[Browsable(false)]
		public static new int StaticClassHashCode { get { return 415161071; } }

		[Browsable(false)]
		public static new UInt32 StaticClassVersion { get { return 5; } }

		[Browsable(false)]
		public static new string StaticFileExtension { get { return ""; } }

		[Browsable(false)]
		public static new string StaticDisplayName { get { return ""; } }

		[Description("Sum of waves that must have been survived for mission list.")]
		[DisplayName("Goal Survived Waves Sum")]
		[PropertySortOrder(0)]
		public UInt32 mGoalSurvivedWavesSum
		{
			get { return _mGoalSurvivedWavesSum; }
			set { _mGoalSurvivedWavesSum = value; }
		}
		#endregion

		#region -- Methods -----------------------


		/// <summary>
		/// Uses the same header layout as the base class: the version sits in the top 8 bits and
		/// the byte length in the low 24. Here the length also covers the nested base record. If
		/// the base record took 30 bytes and this class's header, hash and goal took 12, the stored
		/// length would be 42.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long streamStart = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			UInt32 versionStruct = StaticClassVersion << 24;
			if (success)
			{
				success = HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
			}
			UInt32 classVersion = (versionStruct >> 24);
			UInt32 streamLength = (versionStruct & 0x00ffffff);
			if (success)
			{
				success = HPSerializable.Serialize<int>(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				// A mismatch leaves success false, so neither the goal nor the base record is
				// read, and the length check below then skips the record.
				if ((classVersion != StaticClassVersion) ||
					(classHashCode != StaticClassHashCode))
				{
					success = false;
				}
			}


			if (success)
				success = HPSerializable.Serialize<uint>(context, stream, save, ref _mGoalSurvivedWavesSum);
			if (success)
				success = base.Serialize(context, stream, save);

			long streamEnd = stream.GetOffset();
			long streamActualLength = streamEnd - streamStart;

			if (save)
			{
				// The length is computed after the base record has been written, so the patched
				// header spans both classes' data.
				versionStruct = ((ClassVersion << 24) | (UInt32)streamActualLength);
				stream.SeekAbsolute(streamStart);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
				stream.SeekAbsolute(streamEnd);
			}
			if (!save)
			{
				if (streamLength != streamActualLength)
				{
					stream.SeekAbsolute(streamStart + streamLength);
					success = false;
				}
			}
			return success;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{

			// Only this class's field is matched here. mMissionIds and mMissionPlayMode fall
			// through to the base class's SerializeMember.
			if (memberName == "mGoalSurvivedWavesSum")
				return HPSerializable.Serialize<uint>(context, stream, save, ref _mGoalSurvivedWavesSum);

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{


			switch (node.Name)
			{
				case "base":
					{
						bool retVal = true;
						foreach (XmlNode childNode in node.ChildNodes)
						{
							// The &= operator does not short-circuit, so every base child is
							// processed even after one fails, and the result is false if any
							// failed.
							retVal &= base.SerializeMemberFromXml(context, childNode);
						}
						return retVal;
					}
				case "mGoalSurvivedWavesSum":
					// UInt32.Parse throws on text that is negative, not a number, or out of range.
					mGoalSurvivedWavesSum = UInt32.Parse(node.InnerXml);
					return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}

		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			// Base elements are written first under "base", which matches the case above that
			// reads them back.
			success = success && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mGoalSurvivedWavesSum", mGoalSurvivedWavesSum.ToString());

			context.XmlWriter.WriteEndElement();

			return success;
		}

		#endregion
		#region -- Members ------------------------
		/// <summary>
		/// Defaults to 1 until a binary or XML read replaces it.
		/// </summary>
		private UInt32 _mGoalSurvivedWavesSum = 1;
		#endregion
	}
}
