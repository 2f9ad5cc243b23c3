/*
 * Holds a video entry at class version 2, made of a name string id, a list of
 * VideoDescriptionStringId objects for the description, and a video asset path. The binary
 * Serialize frames the record in a version, length and hash code header. Inside it writes the list
 * through SerializePointer, then the two strings, then the HPSerializable record; SerializeMember
 * does the same for one named field. In XML each list item is stored as its own element, named
 * after its runtime type and read back through SerializeObjectFromXml.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
namespace DRARORO
{
	public class VideoDescription : HPSerializable
	{
		private SerializableList<VideoDescriptionStringId> _mStringIdDescs = new SerializableList<VideoDescriptionStringId>();
		private string _mStringIdName = "";
		/// <summary>
		/// _mVideoAsset has no initializer, so it starts as null, unlike _mStringIdName, which
		/// starts empty.
		/// </summary>
		private string _mVideoAsset;
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -210464291;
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
				return -210464291;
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
		[Description("List of string table id's for this video's description.  A paragraph break will be inserted between each string when concatenated together."), DisplayName("String Ids"), PropertySortOrder(1)]
		public SerializableList<VideoDescriptionStringId> mStringIdDescs
		{
			get
			{
				return this._mStringIdDescs;
			}
			set
			{
				this._mStringIdDescs = value;
			}
		}
		[Description("String table id for this video's name."), PropertySortOrder(0), DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues"), DisplayName("Name String Id")]
		public string mStringIdName
		{
			get
			{
				return this._mStringIdName;
			}
			set
			{
				this._mStringIdName = value;
			}
		}
		/// <summary>
		/// FileFilter limits the file picker to .usm files; the setter itself accepts any string.
		/// </summary>
		[Description("Video asset that loaded for this item."), FileFilter("Video File ( *.usm )|*.usm"), DisplayName("Video Asset"), PropertySortOrder(2), SubAssetProperty(false)]
		public string mVideoAsset
		{
			get
			{
				return this._mVideoAsset;
			}
			set
			{
				this._mVideoAsset = value;
			}
		}
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int i = VideoDescription.StaticClassHashCode;
			// Version 2 makes the header start as 2 << 24 = 33554432. A 100-byte record is saved
			// as 33554432 | 100 = 33554532, which on load splits back into version 2 and length
			// 100.
			uint num = VideoDescription.StaticClassVersion << 24;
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
			// A record with any other version, including 0 or 1, fails here; no path reads a
			// different layout.
			if (!save && (num2 != VideoDescription.StaticClassVersion || i != VideoDescription.StaticClassHashCode))
			{
				flag = false;
			}
			// A null list is replaced before use so the list serializer always gets an instance.
			if (this._mStringIdDescs == null)
			{
				this._mStringIdDescs = new SerializableList<VideoDescriptionStringId>();
			}
			if (flag)
			{
				// The list comes first and goes through SerializePointer, unlike the string
				// fields, so its bytes precede both strings.
				flag = HPSerializable.SerializePointer<VideoDescriptionStringId>(context, stream, save, ref this._mStringIdDescs, false);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mStringIdName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize(context, stream, save, ref this._mVideoAsset);
			}
			if (flag)
			{
				// The HPSerializable record follows the three fields and is counted in this
				// record's length.
				flag = base.Serialize(context, stream, save);
			}
			long offset2 = stream.GetOffset();
			long num4 = offset2 - offset;
			if (save)
			{
				num = (this.ClassVersion << 24 | (uint)num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(offset2);
			}
			// On a length mismatch the stream skips to the stored end of the record and the call
			// fails.
			if (!save && (long)((ulong)num3) != num4)
			{
				stream.SeekAbsolute(offset + (long)((ulong)num3));
				flag = false;
			}
			return flag;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mStringIdDescs")
			{
				return HPSerializable.SerializePointer<VideoDescriptionStringId>(context, stream, save, ref this._mStringIdDescs, false);
			}
			if (memberName == "mStringIdName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mStringIdName);
			}
			if (memberName == "mVideoAsset")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mVideoAsset);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name;
			// A null node name skips every case and goes straight to the base class.
			if ((name = node.Name) != null)
			{
				if (name == "base")
				{
					bool flag = true;
					foreach (XmlNode node3 in node.ChildNodes)
					{
						flag &= base.SerializeMemberFromXml(context, node3);
					}
					return flag;
				}
				if (name == "mStringIdDescs")
				{
					this.mStringIdDescs = new SerializableList<VideoDescriptionStringId>();
					foreach (XmlNode node2 in node.ChildNodes)
					{
						// Each child becomes an object through SerializeObjectFromXml and is then
						// cast; an object of any other type makes the cast throw
						// InvalidCastException.
						this.mStringIdDescs.Add((VideoDescriptionStringId)HPSerializable.SerializeObjectFromXml(context, node2, null));
					}
					return true;
				}
				if (name == "mStringIdName")
				{
					// InnerText decodes escaped characters, so an id or path containing & or <
					// round-trips as plain text.
					this.mStringIdName = node.InnerText;
					return true;
				}
				if (name == "mVideoAsset")
				{
					this.mVideoAsset = node.InnerText;
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (base.RefCount > 1u)
			{
				context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
			}
			flag = (flag && base.SerializeToXml(context, "base"));
			// A null or empty list writes no element, so on load the list keeps its current value.
			if (this.mStringIdDescs != null && this.mStringIdDescs.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mStringIdDescs");
				foreach (VideoDescriptionStringId current in this.mStringIdDescs)
				{
					// The runtime type name becomes the element name, so a subclass of
					// VideoDescriptionStringId is written under its own name.
					HPSerializable.SerializeObjectToXml(context, current, current.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			// Null strings are written as empty elements and so reload as empty strings, not null.
			context.XmlWriter.WriteElementString("mStringIdName", (this.mStringIdName == null) ? "" : this.mStringIdName);
			context.XmlWriter.WriteElementString("mVideoAsset", (this.mVideoAsset == null) ? "" : this.mVideoAsset);
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
