/*
 * Holds the editable settings of a mission event that plays a sound cue, and converts them to and
 * from a binary stream and XML. Each property wraps a private field, and the property grid shows
 * them in PropertySortOrder while hiding the class identity properties. Serialize writes a header
 * word, a class hash code, every field in a fixed order and then the base class data, and
 * afterwards patches the header with the byte size it measured. SerializeMember reaches one field
 * by name, while SerializeToXml and SerializeMemberFromXml use one element per field, with base
 * data nested under a "base" element.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public class PlaySoundMissionEvent : ImmediateMissionEvent
	{
		/// <summary>
		/// Fields without initialisers start as null strings, zero delay and false flags until set
		/// through the properties or loaded.
		/// </summary>
		private string _mCueName;
		private float _mDelay;
		private bool _mEnableMissionSuffix;
		private bool _mEssential;
		private bool _mHasSubtitle;
		private string _mTriggerEventAfterPlaySound;
		private string _mTriggerEventBeforePlaySound;

		/// <summary>
		/// The hidden instance identity members just return the static values, which Serialize
		/// writes and checks against on load.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get { return StaticClassHashCode; }
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get { return StaticClassVersion; }
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get { return StaticFileExtension; }
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get { return StaticDisplayName; }
		}
		/// <summary>
		/// Written after the header word and compared on load; a stored hash that differs makes
		/// Serialize fail.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return (int)(-1013822050);
			}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return (uint)(0);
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
				return ("");
			}
		}


		/// <summary>
		/// Starts at 1, so a new event has full chance until edited; the slider keeps edits between
		/// 0 and 1.
		/// </summary>
		private float _mChanceToPlay = 1f;
		[
		SliderRange(0f, 1f, -1),
		System.ComponentModel.DisplayName("Chance to Play"),
		System.ComponentModel.Description("The chance that this audio event will play.  Used to randomize event play back.  Essential events will always play.  This value is affected by the user's setting to increase/decrease the occurance of random events."),
		PropertySortOrder(5)]
		public float mChanceToPlay
		{
			get { return (_mChanceToPlay); }
			set { _mChanceToPlay = (value); }
		}

		[
		System.ComponentModel.DisplayName("CueName"),
		System.ComponentModel.Description("Name of the sound to be played."),
		PropertySortOrder(0)
		]
		public string mCueName
		{
			get { return (_mCueName); }
			set { _mCueName = (value); }
		}
		[
		System.ComponentModel.DisplayName("Delay After Dialogue"),
		System.ComponentModel.Description("Delay, in seconds, in which to wait before playing the next dialogue cue."),
		PropertySortOrder(4)
		]
		public float mDelay
		{
			get { return (_mDelay); }
			set { _mDelay = (value); }
		}

		[
		System.ComponentModel.DisplayName("Enable Mission Suffix"),
		System.ComponentModel.Description("Allow the mission description to append a suffix to the cue name that is being played."),
		PropertySortOrder(3)
		]
		public bool mEnableMissionSuffix
		{
			get { return (_mEnableMissionSuffix); }
			set { _mEnableMissionSuffix = (value); }
		}
		[
		System.ComponentModel.DisplayName("Essential Dialogue"),
		System.ComponentModel.Description("This dialogue audio is essential and will always be queued for play."),
		PropertySortOrder(2)
		]
		public bool mEssential
		{
			get { return (_mEssential); }
			set { _mEssential = (value); }
		}
		[
		System.ComponentModel.DisplayName("Has Subtitle"),
		System.ComponentModel.Description("Does this audio cue have subtitle text?"),
		PropertySortOrder(1)
		]
		public bool mHasSubtitle
		{
			get { return (_mHasSubtitle); }
			set { _mHasSubtitle = (value); }
		}
		[
		System.ComponentModel.DisplayName("Trigger Event After Playing Sound"),
		System.ComponentModel.Description("Trigger the named event after the sound ends."),
		PropertySortOrder(7)
		]
		public string mTriggerEventAfterPlaySound
		{
			get { return (_mTriggerEventAfterPlaySound); }
			set { _mTriggerEventAfterPlaySound = (value); }
		}
		[
		System.ComponentModel.DisplayName("Trigger Event Before Playing Sound"),
		System.ComponentModel.Description("Trigger the named event before the sound starts.  The sound will not wait for the event to finish before it itself plays."),
		PropertySortOrder(6)
		]
		public string mTriggerEventBeforePlaySound
		{
			get { return (_mTriggerEventBeforePlaySound); }
			set { _mTriggerEventBeforePlaySound = (value); }
		}

		/// <summary>
		/// Saves when save is true and loads otherwise through the same sequence of calls, so the
		/// field order here is the byte layout in both directions; each step runs only while every
		/// earlier step succeeded.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			// Taken before the header, so the measured size covers the header, the hash code,
			// these fields and all base data.
			long startOffset = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			// On save this first writes a placeholder with size 0; on load the same call
			// overwrites the variable with the stored header.
			uint classVersionAndSize = (StaticClassVersion << 24) | 0; // NOTE: size is not known yet
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
			// Splits the header: a stored header of 0x00000030 gives version 0 and a size of 48
			// bytes.
			uint classVersion = classVersionAndSize >> 24;
			uint sizeClass = classVersionAndSize & 0xFFFFFF;
			if (success) success = HPSerializable.Serialize(context, stream, save, ref classHashCode);
			// On load, a version or hash mismatch sets success to false, which skips every later
			// field read and leads to the size check below.
			if (!save)
			{
				if (classVersion != StaticClassVersion || classHashCode != StaticClassHashCode)
					success = false;
			}
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mChanceToPlay);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mCueName);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mDelay);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mEnableMissionSuffix);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mEssential);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mHasSubtitle);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mTriggerEventAfterPlaySound);
			if (success) success = HPSerializable.Serialize(context, stream, save, ref _mTriggerEventBeforePlaySound);
			// Base class data comes last in the binary record, the reverse of the XML order, where
			// base is written first.
			if (success) success = base.Serialize(context, stream, save);

			long endOffset = stream.GetOffset();
			long calculatedClassSize = endOffset - startOffset;
			if (save)
			{
				// save size now that it's known
				classVersionAndSize = (ClassVersion << 24) | (uint)(calculatedClassSize);
				// Rewrites the header in place with the real size, then returns to the end so
				// later writes follow this record.
				stream.SeekAbsolute(startOffset);
				HPSerializable.Serialize(context, stream, save, ref classVersionAndSize);
				stream.SeekAbsolute(endOffset); // go back to end
			}
			// When the bytes read differ from the stored size, the stream jumps to start plus
			// stored size so the next record is read from its own start, and the load reports
			// failure.
			if (!save && sizeClass != calculatedClassSize)
			{
				// correct any stream reading errors
				stream.SeekAbsolute(startOffset + sizeClass);
				success = false;
			}
			return (success);
		}
		/// <summary>
		/// Reads or writes a single field picked by its property name; names not matched here go to
		/// the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mChanceToPlay") return (HPSerializable.Serialize(context, stream, save, ref _mChanceToPlay));
			if (memberName == "mCueName") return (HPSerializable.Serialize(context, stream, save, ref _mCueName));
			if (memberName == "mDelay") return (HPSerializable.Serialize(context, stream, save, ref _mDelay));
			if (memberName == "mEnableMissionSuffix") return (HPSerializable.Serialize(context, stream, save, ref _mEnableMissionSuffix));
			if (memberName == "mEssential") return (HPSerializable.Serialize(context, stream, save, ref _mEssential));
			if (memberName == "mHasSubtitle") return (HPSerializable.Serialize(context, stream, save, ref _mHasSubtitle));
			if (memberName == "mTriggerEventAfterPlaySound") return (HPSerializable.Serialize(context, stream, save, ref _mTriggerEventAfterPlaySound));
			if (memberName == "mTriggerEventBeforePlaySound") return (HPSerializable.Serialize(context, stream, save, ref _mTriggerEventBeforePlaySound));
			return (base.SerializeMember(context, memberName, stream, save));
		}
		/// <summary>
		/// Applies one XML element to the matching property; element names not listed go to the
		/// base class.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				// A "base" element holds the base class's own elements; each child goes to the
				// base handler, and the result is true only if every child succeeded.
				case "base":
					bool success = true;
					foreach (XmlNode childNode in node.ChildNodes)
						success &= base.SerializeMemberFromXml(context, childNode);
					return (success);
				// Numbers and flags are parsed from the element text; float.Parse and bool.Parse
				// throw on text they cannot read rather than returning false.
				case "mChanceToPlay": mChanceToPlay = float.Parse(node.InnerXml); return (true);
				// Strings take the element text as is, so a null string saved as an empty element
				// comes back as an empty string, not null.
				case "mCueName": mCueName = node.InnerText; return (true);
				case "mDelay": mDelay = float.Parse(node.InnerXml); return (true);
				case "mEnableMissionSuffix": mEnableMissionSuffix = bool.Parse(node.InnerXml); return (true);
				case "mEssential": mEssential = bool.Parse(node.InnerXml); return (true);
				case "mHasSubtitle": mHasSubtitle = bool.Parse(node.InnerXml); return (true);
				case "mTriggerEventAfterPlaySound": mTriggerEventAfterPlaySound = node.InnerText; return (true);
				case "mTriggerEventBeforePlaySound": mTriggerEventBeforePlaySound = node.InnerText; return (true);
			}
			return (base.SerializeMemberFromXml(context, node));
		}
		/// <summary>
		/// Writes one element named nodeName holding a "base" element for base class data, then one
		/// child element per field; only the base call's result is returned.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is added only when RefCount exceeds 1.
			if (RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			success = success && base.SerializeToXml(context, "base");
			// bool.ToString writes "True" or "False", which bool.Parse accepts on load.
			context.XmlWriter.WriteElementString("mChanceToPlay", mChanceToPlay.ToString());
			context.XmlWriter.WriteElementString("mCueName", mCueName == null ? "" : mCueName);
			context.XmlWriter.WriteElementString("mDelay", mDelay.ToString());
			context.XmlWriter.WriteElementString("mEnableMissionSuffix", mEnableMissionSuffix.ToString());
			context.XmlWriter.WriteElementString("mEssential", mEssential.ToString());
			context.XmlWriter.WriteElementString("mHasSubtitle", mHasSubtitle.ToString());
			context.XmlWriter.WriteElementString("mTriggerEventAfterPlaySound", mTriggerEventAfterPlaySound == null ? "" : mTriggerEventAfterPlaySound);
			context.XmlWriter.WriteElementString("mTriggerEventBeforePlaySound", mTriggerEventBeforePlaySound == null ? "" : mTriggerEventBeforePlaySound);
			context.XmlWriter.WriteEndElement();
			return (success);
		}
	}
}
