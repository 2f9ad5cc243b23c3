/*
 * Holds a leaderboard description: a name id, a display name, a flag and a list of column
 * descriptions. It moves them between objects, a binary stream and XML. Serialize writes or reads
 * one size-prefixed record in a fixed field order, with the base class record last.
 * SerializeMember reads or writes one field by name. The XML pair nests the base class under
 * "base" and writes the columns as a child list. The class version is 2; it sits in the top byte
 * of each binary header and must match on load.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPLeaderboardDescription : HPSerializable
	{
		/// <summary>
		/// Starts as an empty list, so mColumns is non-null unless it is set to null. Serialize
		/// replaces a null list with an empty one.
		/// </summary>
		private SerializableList<HPLeaderboardColumnDescription> _mColumns = new SerializableList<HPLeaderboardColumnDescription>();
		string _mFriendlyName;
		string _mNameId;
		bool _mRepresentsActualLeaderboard;
		/// <summary>
		/// The instance hash and version must equal their static counterparts, because Serialize
		/// writes the static values but patches the header with ClassVersion.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
		get
		{
			return 817801719;
		}
		}
		[Browsable(false)]
		public override uint ClassVersion
		{
		get
		{
			return 2u;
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
			return 817801719;
		}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
		get
		{
			return 2u;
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
		[Description("The columns we store for this leaderboard"), PropertySortOrder(3), DisplayName("Columns")]
		public SerializableList<HPLeaderboardColumnDescription> mColumns
		{
			get
			{
				return this._mColumns;
			}
			set
			{
				this._mColumns = value;
			}
		}
		[DisplayName("Friendly Name"), PropertySortOrder(1), Description("The name users see for this leaderboard")]
		public string mFriendlyName
		{
			get
			{
				return this._mFriendlyName;
			}
			set
			{
				this._mFriendlyName = value;
			}
		}
		[Description("The name id that identifies this leaderboard description."), PropertySortOrder(0), DisplayName("Name ID")]
		public string mNameId
		{
			get
			{
				return this._mNameId;
			}
			set
			{
				this._mNameId = value;
			}
		}
		[Description("Set to create corresponding leaderboard"), DisplayName("Represents actual leaderboard"), PropertySortOrder(2)]
		public bool mRepresentsActualLeaderboard
		{
			get
			{
				return this._mRepresentsActualLeaderboard;
			}
			set
			{
				this._mRepresentsActualLeaderboard = value;
			}
		}
		/// <summary>
		/// Record layout: header word (version in the top 8 bits, record size in bytes in the low
		/// 24), class hash, columns, friendly name, name id, flag, then the base record. Save
		/// writes the header with size 0 and patches it at the end.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = HPLeaderboardDescription.StaticClassHashCode;
			uint num = HPLeaderboardDescription.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			// Example: a saved header of 33554472 splits into version 33554472 >> 24 = 2 and size
			// 33554472 & 16777215 = 40.
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			// A version or hash mismatch skips every field read, but the end check still moves the
			// stream past the record.
			if (!save && ((num2 != HPLeaderboardDescription.StaticClassVersion) || (staticClassHashCode != HPLeaderboardDescription.StaticClassHashCode)))
			{
				flag = false;
			}
			if (this._mColumns == null)
			{
				this._mColumns = new SerializableList<HPLeaderboardColumnDescription>();
			}
			// Changing this order changes the binary layout, and save and load must agree on it.
			if (flag)
			{
				flag = HPSerializable.Serialize<HPLeaderboardColumnDescription>(context, stream, save, ref this._mColumns);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<string>(context, stream, save, ref this._mFriendlyName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<string>(context, stream, save, ref this._mNameId);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<bool>(context, stream, save, ref this._mRepresentsActualLeaderboard);
			}
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long num5 = stream.GetOffset();
			long num4 = num5 - offset;
			// The size is measured from the header's own start and must fit in 24 bits, 0 to
			// 16777215 bytes.
			if (save)
			{
				num = (this.ClassVersion << 24) | ((uint) num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(num5);
			}
			// On a size mismatch the stream is set to the recorded end so the next record starts
			// correctly, and false is returned.
			if (!save && (num4 != (long) num3))
			{
				stream.SeekAbsolute(offset + ((long) num3));
				flag = false;
			}
			return flag;
		}
		/// <summary>
		/// Only exact field names are matched here, with no dotted-path forwarding. Unknown names
		/// go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mColumns")
			{
				return HPSerializable.Serialize<HPLeaderboardColumnDescription>(context, stream, save, ref this._mColumns);
			}
			if (memberName == "mFriendlyName")
			{
				return HPSerializable.Serialize<string>(context, stream, save, ref this._mFriendlyName);
			}
			if (memberName == "mNameId")
			{
				return HPSerializable.Serialize<string>(context, stream, save, ref this._mNameId);
			}
			if (memberName == "mRepresentsActualLeaderboard")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mRepresentsActualLeaderboard);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			if (name == "base")
			{
				bool flag = true;
				// &= keeps reading all children even after one fails, and the result is false if
				// any failed.
				foreach (XmlNode baseNode in node.ChildNodes)
				{
					flag &= base.SerializeMemberFromXml(context, baseNode);
				}
				return flag;
			}
			if (name == "mColumns")
			{
				// A fresh list replaces the old one. Each child node becomes one column, read with
				// no type name given.
				this.mColumns = new SerializableList<HPLeaderboardColumnDescription>();
				foreach (XmlNode columnNode in node.ChildNodes)
				{
					this.mColumns.Add((HPLeaderboardColumnDescription) HPSerializable.SerializeObjectFromXml(context, columnNode, null));
				}
				return true;
			}
			if (name == "mFriendlyName")
			{
				this.mFriendlyName = node.InnerText;
				return true;
			}
			if (name == "mNameId")
			{
				this.mNameId = node.InnerText;
				return true;
			}
			if (name == "mRepresentsActualLeaderboard")
			{
				// Accepts the "True" or "False" text that SerializeToXml writes. Other text makes
				// bool.Parse throw.
				this.mRepresentsActualLeaderboard = bool.Parse(node.InnerXml);
				return true;
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (base.RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", base.Xref.ToString());
			}
			flag = flag && base.SerializeToXml(context, "base");
			// A null or empty list writes no mColumns element, so loading such XML leaves mColumns
			// as whatever the object already held.
			if ((this.mColumns != null) && (this.mColumns.Count > 0))
			{
				context.XmlWriter.WriteStartElement("mColumns");
				foreach (HPLeaderboardColumnDescription current in this.mColumns)
				{
					// Each column element is named after its runtime type.
					HPSerializable.SerializeObjectToXml(context, current, current.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			// Null strings are written as empty elements, so they load back as "" rather than
			// null.
			context.XmlWriter.WriteElementString("mFriendlyName", (this.mFriendlyName == null) ? "" : this.mFriendlyName);
			context.XmlWriter.WriteElementString("mNameId", (this.mNameId == null) ? "" : this.mNameId);
			context.XmlWriter.WriteElementString("mRepresentsActualLeaderboard", this.mRepresentsActualLeaderboard.ToString());
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
