/*
 * Holds the settings of a mission event, a beam description and a target position, and moves them
 * between objects, a binary stream and XML. Serialize writes or reads one size-prefixed record: a
 * header word, the class hash code, the two fields, then the base class record, with the header
 * patched afterwards to hold the record size. SerializeMember reaches one field, or a field inside
 * one of them, by a dotted path. The XML pair nests the base class under a "base" element and
 * gives each field its own child element.
 */
using System;
using System.Linq;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class CreateBeamMissionEvent : ImmediateMissionEvent
	{
		/// <summary>
		/// Backing field. It is null until the first read through mBeamDescription or until
		/// Serialize runs, and both of those create a default description.
		/// </summary>
		DrawBeamBehaviorDescription _mBeamDescription;
		HPVector3 _mTargetPos;
		/// <summary>
		/// ClassHashCode and ClassVersion return the same values as the static members below.
		/// Serialize writes the static hash and version but patches the header with ClassVersion,
		/// so the two sets must stay equal.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
		get
		{
			return -1730802767;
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
			return -1730802767;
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
		[DisplayName("Beam Description"), PropertySortOrder(1), Description("Properties of the beam to be drawn.")]
		public DrawBeamBehaviorDescription mBeamDescription
		{
			get
			{
				if (this._mBeamDescription == null)
				{
					this._mBeamDescription = new DrawBeamBehaviorDescription();
				}
				return this._mBeamDescription;
			}
			set
			{
				this._mBeamDescription = value;
			}
		}
		[Description("World position of the target location from which the beam will originate."), DisplayName("Target Position"), PropertySortOrder(0)]
		public HPVector3 mTargetPos
		{
			get
			{
				if (this._mTargetPos == null)
				{
					this._mTargetPos = new HPVector3(0f, 0f, 0f);
				}
				return this._mTargetPos;
			}
			set
			{
				this._mTargetPos = value;
			}
		}
		/// <summary>
		/// The record starts with a header word. Its top 8 bits hold the class version and its low
		/// 24 bits hold the record size in bytes, counted from the header's own start. On save the
		/// header goes out with size 0 and is rewritten once the size is known.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = CreateBeamMissionEvent.StaticClassHashCode;
			uint num = CreateBeamMissionEvent.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			// On load these split the header just read. For example, a header of 40 gives version
			// 40 >> 24 = 0 and size 40 & 16777215 = 40.
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			// A wrong version or hash stops every field read, but the size check at the end still
			// runs.
			if (!save && ((num2 != CreateBeamMissionEvent.StaticClassVersion) || (staticClassHashCode != CreateBeamMissionEvent.StaticClassHashCode)))
			{
				flag = false;
			}
			// The fields are created before use, so Serialize is never handed null on either save
			// or load.
			if (this._mBeamDescription == null)
			{
				this._mBeamDescription = new DrawBeamBehaviorDescription();
			}
			if (this._mTargetPos == null)
			{
				this._mTargetPos = new HPVector3(0f, 0f, 0f);
			}
			// The order here is the binary layout. Save and load must use the same order, and the
			// base class record comes last.
			if (flag)
			{
				flag = HPSerializable.Serialize<DrawBeamBehaviorDescription>(context, stream, save, ref this._mBeamDescription);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPVector3>(context, stream, save, ref this._mTargetPos);
			}
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long num5 = stream.GetOffset();
			long num4 = num5 - offset;
			// Back-patch: seek to the header, rewrite it as the version plus the bytes written,
			// then return to the end so later writes follow this record. The size field holds 0 to
			// 16777215 bytes.
			if (save)
			{
				num = (this.ClassVersion << 24) | ((uint) num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(num5);
			}
			// If the bytes consumed differ from the recorded size, the stream is moved to the
			// recorded end so the next record is read from its start, and the load reports
			// failure.
			if (!save && (num4 != (long) num3))
			{
				stream.SeekAbsolute(offset + ((long) num3));
				flag = false;
			}
			return flag;
		}
		/// <summary>
		/// Names are matched exactly first, then by prefix. A prefix match strips the field name
		/// and the dot and forwards the rest. "mBeamDescription." is 17 (0x11) characters, so
		/// "mBeamDescription.X" forwards "X". Unknown names go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mBeamDescription")
			{
				return HPSerializable.Serialize<DrawBeamBehaviorDescription>(context, stream, save, ref this._mBeamDescription);
			}
			if (memberName.StartsWith("mBeamDescription."))
			{
				// This goes through the property getter, so a null description is created before
				// the nested call.
				return this.mBeamDescription.SerializeMember(context, memberName.Substring(0x11), stream, save);
			}
			if (memberName == "mTargetPos")
			{
				return HPSerializable.Serialize<HPVector3>(context, stream, save, ref this._mTargetPos);
			}
			if (memberName.StartsWith("mTargetPos."))
			{
				return this.mTargetPos.SerializeMember(context, memberName.Substring(11), stream, save);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			if (name == "base")
			{
				bool flag = true;
				// Every child node is read even after one fails, because &= keeps evaluating. The
				// result is false if any child failed.
				foreach (XmlNode baseNode in node.ChildNodes)
				{
					flag &= base.SerializeMemberFromXml(context, baseNode);
				}
				return flag;
			}
			if (name == "mBeamDescription")
			{
				this.mBeamDescription = (DrawBeamBehaviorDescription) HPSerializable.SerializeObjectFromXml(context, node, "DrawBeamBehaviorDescription");
				return true;
			}
			if (name == "mTargetPos")
			{
				this.mTargetPos = (HPVector3) HPSerializable.SerializeObjectFromXml(context, node, "HPVector3");
				return true;
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// The Xref attribute is written only for objects referenced more than once.
			if (base.RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", base.Xref.ToString());
			}
			// The returned flag reflects only the base class write; the field writes below don't
			// change it.
			flag = flag && base.SerializeToXml(context, "base");
			if (this.mBeamDescription != null)
			{
				HPSerializable.SerializeObjectToXml(context, this.mBeamDescription, "mBeamDescription");
			}
			if (this.mTargetPos != null)
			{
				HPSerializable.SerializeObjectToXml(context, this.mTargetPos, "mTargetPos");
			}
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
