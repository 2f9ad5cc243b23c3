/*
 * Describes one achievement: its ID, name and description string-table keys, two icon paths, and a
 * list of task objects. It reads and writes all of these in binary and XML. Serialize emits a
 * header word and class hash, then the six fields in a fixed order, then passes control to
 * HPSerializable's own Serialize. The task list holds HPAchievementTask objects of any derived
 * type, such as the mission tasks, and each one serializes through its own overrides. The XML
 * methods mirror the binary fields and write null strings as empty elements.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPAchievementDescription : HPSerializable
	{
		#region -- Properties --------------------
		[Browsable(false)]
		public override int ClassHashCode { get { return -1571423866; } }

		[Browsable(false)]
		public override UInt32 ClassVersion { get { return 1; } }

		[Browsable(false)]
		public override string FileExtension { get { return "achievement"; } }

		[Browsable(false)]
		public override string DisplayName { get { return "Achievement Description"; } }

		[Browsable(false)]
		public static int StaticClassHashCode { get { return -1571423866; } }

		[Browsable(false)]
		public static UInt32 StaticClassVersion { get { return 1; } }

		[Browsable(false)]
		public static string StaticFileExtension { get { return "achievement"; } }

		[Browsable(false)]
		public static string StaticDisplayName { get { return "Achievement Description"; } }

		[Description("Icon used to indicate achievement has been acomplished.")]
		[PropertySortOrder(4)]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		[SubAssetProperty(false)]
		[DisplayName("Achieved Icon")]
		public string mAchievedIcon
		{
			get { return _mAchievedIcon; }
			set { _mAchievedIcon = value; }
		}

		[DisplayName("AchievementID")]
		[PropertySortOrder(0)]
		[Description("ID used to refer to this achievement as an identifer.")]
		public string mAchievementID
		{
			get { return _mAchievementID; }
			set { _mAchievementID = value; }
		}

		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		[Description("String table id for this achievement's description.")]
		[PropertySortOrder(2)]
		[DisplayName("Description String Id")]
		public string mDescriptionStringTableId
		{
			get { return _mDescriptionStringTableId; }
			set { _mDescriptionStringTableId = value; }
		}

		[DisplayName("Name String Id")]
		[PropertySortOrder(1)]
		[DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
		[Description("String table id for this achievement's name.")]
		public string mNameStringTableId
		{
			get { return _mNameStringTableId; }
			set { _mNameStringTableId = value; }
		}

		[PropertySortOrder(5)]
		[SelectableType]
		[DisplayName("Task Descriptions")]
		[Description("Array of achievement task descriptions.")]
		public SerializableList<HPAchievementTask> mTaskDescriptions
		{
			get { return _mTaskDescriptions; }
			set { _mTaskDescriptions = value; }
		}

		[DisplayName("Not Achieved Icon")]
		[FileFilter("Image File ( *.tgs )|*.tga")]
		[SubAssetProperty(false)]
		[PropertySortOrder(3)]
		[Description("Icon used to indicate achievement has not been acomplished.")]
		public string mUnAchievedIcon
		{
			get { return _mUnAchievedIcon; }
			set { _mUnAchievedIcon = value; }
		}
		#endregion

		#region -- Methods -----------------------


		/// <summary>
		/// Fields are written in alphabetical order of their names, not in the PropertySortOrder
		/// used for display, and loading depends on that same order.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long streamStart = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			// This is a placeholder header with a zero length field. Version 1 gives 0x01000000,
			// which is overwritten once the record's size is known.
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
				// A stored version other than 1, or a different hash, turns every later read into
				// a no-op through the success checks.
				if ((classVersion != StaticClassVersion) ||
					(classHashCode != StaticClassHashCode))
				{
					success = false;
				}
			}


			// Gives SerializePointer a non-null list to fill or write, even if a caller set the
			// property to null.
			if (_mTaskDescriptions == null) { _mTaskDescriptions = new SerializableList<HPAchievementTask>(); }
			if (success)
				success = HPSerializable.Serialize(context, stream, save, ref _mAchievedIcon);
			if (success)
				success = HPSerializable.Serialize(context, stream, save, ref _mAchievementID);
			if (success)
				success = HPSerializable.Serialize(context, stream, save, ref _mDescriptionStringTableId);
			if (success)
				success = HPSerializable.Serialize(context, stream, save, ref _mNameStringTableId);
			if (success)
				success = HPSerializable.SerializePointer<HPAchievementTask>(context, stream, save, ref _mTaskDescriptions, false);
			if (success)
				success = HPSerializable.Serialize(context, stream, save, ref _mUnAchievedIcon);
			// The HPSerializable data comes last, so it ends up inside this record's length.
			if (success)
				success = base.Serialize(context, stream, save);

			long streamEnd = stream.GetOffset();
			long streamActualLength = streamEnd - streamStart;

			if (save)
			{
				// With version 1 and a 200-byte record, the patched word is 0x010000C8.
				versionStruct = ((ClassVersion << 24) | (UInt32)streamActualLength);
				stream.SeekAbsolute(streamStart);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
				stream.SeekAbsolute(streamEnd);
			}
			if (!save)
			{
				if (streamLength != streamActualLength)
				{
					// Moves the stream to the end of the record as its header declared, so the
					// data that follows is still read from the right place even though this record
					// failed.
					stream.SeekAbsolute(streamStart + streamLength);
					success = false;
				}
			}
			return success;
		}

		/// <summary>
		/// Each name maps to exactly one field using the same Serialize call as the full record.
		/// Other names go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{

			if (memberName == "mAchievedIcon")
				return HPSerializable.Serialize(context, stream, save, ref _mAchievedIcon);
			if (memberName == "mAchievementID")
				return HPSerializable.Serialize(context, stream, save, ref _mAchievementID);
			if (memberName == "mDescriptionStringTableId")
				return HPSerializable.Serialize(context, stream, save, ref _mDescriptionStringTableId);
			if (memberName == "mNameStringTableId")
				return HPSerializable.Serialize(context, stream, save, ref _mNameStringTableId);
			if (memberName == "mTaskDescriptions")
				return HPSerializable.SerializePointer<HPAchievementTask>(context, stream, save, ref _mTaskDescriptions, false);
			if (memberName == "mUnAchievedIcon")
				return HPSerializable.Serialize(context, stream, save, ref _mUnAchievedIcon);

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
							// The &= operator keeps going through every child after a failure and
							// reports false if any child failed.
							retVal &= base.SerializeMemberFromXml(context, childNode);
						}
						return retVal;
					}
				case "mAchievedIcon":
					// InnerText of an empty element is an empty string, so an icon that was null
					// when saved to XML comes back as "".
					mAchievedIcon = node.InnerText;
					return true;
				case "mAchievementID":
					mAchievementID = node.InnerText;
					return true;
				case "mDescriptionStringTableId":
					mDescriptionStringTableId = node.InnerText;
					return true;
				case "mNameStringTableId":
					mNameStringTableId = node.InnerText;
					return true;
				case "mTaskDescriptions":
					// The list is replaced rather than appended to. An absent element keeps
					// whatever list was already there.
					mTaskDescriptions = new SerializableList<HPAchievementTask>();
					foreach (XmlNode childNode in node.ChildNodes)
					{
						// No type name is passed here, while SerializeToXml names each child
						// element after the task's runtime type.
						mTaskDescriptions.Add((HPAchievementTask)SerializeObjectFromXml(context, childNode, null));
					}
					return true;
				case "mUnAchievedIcon":
					mUnAchievedIcon = node.InnerText;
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

			success = success && base.SerializeToXml(context, "base");
			// Null strings are written as empty elements, so after an XML round trip null and ""
			// cannot be told apart.
			context.XmlWriter.WriteElementString("mAchievedIcon", (mAchievedIcon == null) ? "" : (mAchievedIcon));
			context.XmlWriter.WriteElementString("mAchievementID", (mAchievementID == null) ? "" : (mAchievementID));
			context.XmlWriter.WriteElementString("mDescriptionStringTableId", (mDescriptionStringTableId == null) ? "" : (mDescriptionStringTableId));
			context.XmlWriter.WriteElementString("mNameStringTableId", (mNameStringTableId == null) ? "" : (mNameStringTableId));
			// The whole element is omitted when the list is null or empty.
			if ((mTaskDescriptions != null) && (mTaskDescriptions.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mTaskDescriptions");
				foreach (HPAchievementTask element in mTaskDescriptions)
				{
					// Each element is named after the task's runtime type, such as
					// CompletedMissionsSurvivedWavesSumAchievementTask.
					SerializeObjectToXml(context, element, element.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mUnAchievedIcon", (mUnAchievedIcon == null) ? "" : (mUnAchievedIcon));

			context.XmlWriter.WriteEndElement();

			return success;
		}

		#endregion
		#region -- Members ------------------------
		/// <summary>
		/// The three icon and ID strings start as null, while the two string-table IDs start as
		/// empty strings.
		/// </summary>
		private string _mAchievedIcon;
		private string _mAchievementID;
		private string _mUnAchievedIcon;
		private string _mDescriptionStringTableId = "";
		private string _mNameStringTableId = "";
		private SerializableList<HPAchievementTask> _mTaskDescriptions = new SerializableList<HPAchievementTask>();
		#endregion
	}
}
