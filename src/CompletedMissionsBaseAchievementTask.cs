/*
 * Stores a list of mission IDs and a play-mode value for an achievement task, and moves both
 * between binary streams and XML. Serialize writes or reads a header word and a class hash, then
 * the two fields, then passes the rest of the record to HPAchievementTask. Save and load run the
 * same sequence, so the order of those steps fixes the binary layout. SerializeMember handles one
 * named field on its own. The two XML methods map each field to a child element and nest the
 * inherited fields under a "base" element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class CompletedMissionsBaseAchievementTask : HPAchievementTask
	{
		#region -- Properties --------------------
		[Browsable(false)]
		public override int ClassHashCode { get { return 1730753193; } }

		[Browsable(false)]
		public override UInt32 ClassVersion { get { return 5; } }

		[Browsable(false)]
		public override string FileExtension { get { return ""; } }

		[Browsable(false)]
		public override string DisplayName { get { return ""; } }

		[Browsable(false)]
		public static int StaticClassHashCode { get { return 1730753193; } }

		[Browsable(false)]
		public static UInt32 StaticClassVersion { get { return 5; } }

		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }

		[Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }

		[PropertySortOrder(0)]
		[DisplayName("Mission IDs")]
		[Description("List of missions to be evaluated.")]
		public SerializableList<SelectableMissionID> mMissionIds
		{
			get { return _mMissionIds; }
			set { _mMissionIds = value; }
		}

		[Description("Mission modes to consider if no mission ids are specified.")]
		[DisplayName("Mission Play Mode")]
		[PropertySortOrder(1)]
		public AchievementMissionPlayMode mMissionPlayMode
		{
			get { return _mMissionPlayMode; }
			set { _mMissionPlayMode = value; }
		}
		#endregion

		#region -- Methods -----------------------


		/// <summary>
		/// The header word packs the class version into its top 8 bits and the record's byte length
		/// into the low 24. On save the length is unknown until everything is written, so a
		/// zero-length placeholder goes out first and is patched at the end. For example, version 5
		/// with a 40-byte record gives 0x05000028.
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
			// On load these split the header word just read. On save they only hold the
			// placeholder's values and are not used.
			UInt32 classVersion = (versionStruct >> 24);
			UInt32 streamLength = (versionStruct & 0x00ffffff);
			if (success)
			{
				success = HPSerializable.Serialize<int>(context, stream, save, ref classHashCode);
			}
			// A stored version or hash that differs from this class's own sets success to false,
			// and every later read below is then skipped.
			if (!save)
			{
				if ((classVersion != StaticClassVersion) ||
					(classHashCode != StaticClassHashCode))
				{
					success = false;
				}
			}


			// Gives SerializePointer a non-null list to fill on load or to write on save.
			if (_mMissionIds == null) { _mMissionIds = new SerializableList<SelectableMissionID>(); }
			if (success)
				success = HPSerializable.SerializePointer<SelectableMissionID>(context, stream, save, ref _mMissionIds, false);
			if (success)
				success = HPSerializable.Serialize<AchievementMissionPlayMode>(context, stream, save, ref _mMissionPlayMode);
			// Inherited fields come after this class's own, so the base record is nested inside
			// this one and its bytes count toward this header's length.
			if (success)
				success = base.Serialize(context, stream, save);

			long streamEnd = stream.GetOffset();
			long streamActualLength = streamEnd - streamStart;

			if (save)
			{
				// Writes the header again at the start with the real length, then returns to the
				// end so later writes append after this record.
				versionStruct = ((ClassVersion << 24) | (UInt32)streamActualLength);
				stream.SeekAbsolute(streamStart);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
				stream.SeekAbsolute(streamEnd);
			}
			if (!save)
			{
				// After a version or hash mismatch only the header has been consumed, so the two
				// lengths differ. Seeking to start plus the stored length skips the whole record,
				// letting the caller continue with whatever follows it.
				if (streamLength != streamActualLength)
				{
					stream.SeekAbsolute(streamStart + streamLength);
					success = false;
				}
			}
			return success;
		}

		/// <summary>
		/// Reads or writes a single field chosen by name. Names this class does not own are passed
		/// to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{

			if (memberName == "mMissionIds")
				return HPSerializable.SerializePointer<SelectableMissionID>(context, stream, save, ref _mMissionIds, false);
			if (memberName == "mMissionPlayMode")
				return HPSerializable.Serialize<AchievementMissionPlayMode>(context, stream, save, ref _mMissionPlayMode);

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{


			switch (node.Name)
			{
				case "base":
					{
						bool retVal = true;
						// The &= operator does not short-circuit, so every child element reaches
						// the base class even after one fails, and the method returns false if any
						// of them failed.
						foreach (XmlNode childNode in node.ChildNodes)
						{
							retVal &= base.SerializeMemberFromXml(context, childNode);
						}
						return retVal;
					}
				case "mMissionIds":
					// A new list replaces the current one, so XML items never append to existing
					// IDs. Each child element becomes one item built by SerializeObjectFromXml.
					mMissionIds = new SerializableList<SelectableMissionID>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						mMissionIds.Add((SelectableMissionID)SerializeObjectFromXml(context, childNode, null));
					}
					return true;
				case "mMissionPlayMode":
					// Enum.Parse throws when the element text is not a name defined in
					// AchievementMissionPlayMode.
					mMissionPlayMode = (AchievementMissionPlayMode)Enum.Parse(typeof(AchievementMissionPlayMode), node.InnerXml);
					return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}

		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only when RefCount is greater than 1.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			success = success && base.SerializeToXml(context, "base");
			// A null or empty list writes no element at all, and reading such XML leaves the list
			// as it already was.
			if ((mMissionIds != null) && (mMissionIds.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mMissionIds");
				foreach (SelectableMissionID element in mMissionIds)
				{
					// Each item's element is named after its runtime type, not after the field.
					SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mMissionPlayMode", mMissionPlayMode.ToString());

			context.XmlWriter.WriteEndElement();

			return success;
		}

		#endregion
		#region -- Members ------------------------
		private SerializableList<SelectableMissionID> _mMissionIds = new SerializableList<SelectableMissionID>();
		/// <summary>
		/// Defaults to SinglePlayer until a binary or XML read replaces it.
		/// </summary>
		private AchievementMissionPlayMode _mMissionPlayMode = AchievementMissionPlayMode.SinglePlayer;
		#endregion
	}
}
