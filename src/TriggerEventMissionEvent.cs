/*
 * Mission event that carries the name of another event to trigger, stored as one string on top of
 * the ImmediateMissionEvent data. Binary serialization wraps the string and the inherited members
 * in a header holding the class version, the block length and the class hash, so a reader can
 * reject a mismatched block and skip past it. XML writes the inherited members in a 'base' element
 * followed by the name element.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	public partial class TriggerEventMissionEvent : ImmediateMissionEvent
	{
		/// <summary>
		/// Null until set; the binary path passes it as it is, while XML writing stores null as an
		/// empty string, so it loads back as an empty string.
		/// </summary>
		private string _mTriggerEventName;

		public TriggerEventMissionEvent()
		{
		}

		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 936581030;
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
				return ".meti";
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Trigger Event";
			}
		}

		[Browsable(false)]
		public static new int StaticClassHashCode
		{
			get
			{
				return 936581030;
			}
		}

		[Browsable(false)]
		public static new uint StaticClassVersion
		{
			get
			{
				return 0;
			}
		}

		[Browsable(false)]
		public static new string StaticFileExtension
		{
			get
			{
				return ".meti";
			}
		}

		[Browsable(false)]
		public static new string StaticDisplayName
		{
			get
			{
				return "Trigger Event";
			}
		}

		///<summary>
		///Name of the event to trigger.
		///</summary>
		[Description("Name of the event to trigger.")]
		[DisplayName("TriggerEventName")]
		[PropertySortOrder(0)]
		public string mTriggerEventName
		{
			get
			{
				return this._mTriggerEventName;
			}

			set
			{
				this._mTriggerEventName = value;
			}
		}

		///<summary>
		///Serialize binary
		///</summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;

			long baseOffset = stream.GetOffset();

			// record hash and version to allow skipping data
			int classHash = StaticClassHashCode;
			// The version is 0 here, so the saved header word is just the block length, e.g. 25
			// bytes gives (0 << 24) | 25 = 25.
			uint classVersion = StaticClassVersion << 24;
			if (retVal) { retVal = Serialize<uint>(context, stream, save, ref classVersion); }
			uint skipVersion = classVersion >> 24;
			uint skipOffset = classVersion & 0x00FFFFFF;
			if (retVal) { retVal = Serialize<int>(context, stream, save, ref classHash); }
			if (!save)
			{
				// A mismatch skips reading the name and the base data; the length check below then
				// moves the reader to the stored block end when fewer bytes were consumed.
				if (skipVersion != StaticClassVersion || classHash != StaticClassHashCode) { retVal = false; }
			}
			// The name is written before the inherited members; save and load share this order, so
			// it defines the binary layout.
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mTriggerEventName); }
			if (retVal) { retVal = base.Serialize(context, stream, save); }

			long lastOffset = stream.GetOffset();
			long delta = lastOffset - baseOffset;
			if (save) { classVersion = (ClassVersion << 24) | (uint)delta; stream.SeekAbsolute(baseOffset); Serialize<uint>(context, stream, save, ref classVersion); stream.SeekAbsolute(lastOffset); }
			// Any difference between the consumed and recorded length both moves the stream to the
			// block end and reports failure.
			if (!save && skipOffset != delta) { stream.SeekAbsolute(baseOffset + skipOffset); retVal = false; }

			return retVal;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mTriggerEventName") { return Serialize(context, stream, save, ref this._mTriggerEventName); }
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool result;
			switch (node.Name)
			{
				// Every child of 'base' is handed to the base class; one failure makes the whole
				// result false without stopping the loop.
				case "base":
					result = true;
					foreach (XmlNode n in node.ChildNodes)
					{
						result &= base.SerializeMemberFromXml(context, n);
					}

					return result;
				case "mTriggerEventName":
					this.mTriggerEventName = node.InnerText;
					return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool result = true;

			// write open node
			context.XmlWriter.WriteStartElement(nodeName);

			// if xref greater than 1 (more than one ref), set xref as attribute
			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }

			// write data
			result = result && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mTriggerEventName", this.mTriggerEventName == null ? "" : this.mTriggerEventName);

			// close
			context.XmlWriter.WriteEndElement();

			return result;
		}
	}
}
