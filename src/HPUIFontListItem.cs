/*
 * Holds the font setup for one language: the name of a UI asset with embedded fonts and a list of
 * symbol-to-font mappings. Serialize writes a version-and-length header and a hash code, then the
 * asset name, the mapping list and the language in that order, and then the base data.
 * SerializeMember reaches each field by its property name for single-member reads and writes. The
 * XML methods write and read the same three fields as named elements beside a nested "base"
 * element.
 */
using DRARORO;
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;

	public class HPUIFontListItem : HPSerializable
	{
		/// <summary>
		/// The list starts empty rather than null, so a new item serializes without extra setup.
		/// </summary>
		private SerializableList<HPUIFontMapping> _mFontMappings=new SerializableList<HPUIFontMapping>();
		private string _mAssetName;
		private HPLanguage _mLanguage;
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 1498902490;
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
				return 1498902490;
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
		[SubAssetProperty(true), FileFilter("Scaleform Flash File ( *.swf )|*.swf"), DisplayName("Font Asset Name"), Description("Name of UI asset that contains the embeded fonts."), PropertySortOrder(1)]
		public string mAssetName
		{
			get
			{
				return this._mAssetName;
			}
			set
			{
				this._mAssetName = value;
			}
		}
		[Description("Mappings of font symbols to actual font names."), DisplayName("Font Mappings"), PropertySortOrder(2)]
		public SerializableList<HPUIFontMapping> mFontMappings
		{
			get
			{
				return this._mFontMappings;
			}
			set
			{
				this._mFontMappings = value;
			}
		}
		[DisplayName("Language"), Description("Language these fonts are used for."), PropertySortOrder(0)]
		public HPLanguage mLanguage
		{
			get
			{
				return this._mLanguage;
			}
			set
			{
				this._mLanguage = value;
			}
		}
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = HPUIFontListItem.StaticClassHashCode;
			uint num = HPUIFontListItem.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			if (!save && (num2 != HPUIFontListItem.StaticClassVersion || staticClassHashCode != HPUIFontListItem.StaticClassHashCode))
			{
				flag = false;
			}
			// The property setter can store null, so a null list is replaced by an empty one
			// before the list serializer receives it by reference.
			if (this._mFontMappings == null)
			{
				this._mFontMappings = new SerializableList<HPUIFontMapping>();
			}
			if (flag)
			{
				// Field order in the stream is asset name, mappings, language, then base data.
				// Reordering these calls changes the layout and breaks the length and field reads
				// of existing data.
				flag = HPSerializable.Serialize(context, stream, save, ref this._mAssetName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPUIFontMapping>(context, stream, save, ref this._mFontMappings);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPLanguage>(context, stream, save, ref this._mLanguage);
			}
			if (flag)
			{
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
			if (!save && (long)(ulong)num3 != num4)
			{
				stream.SeekAbsolute(offset + (long)((ulong)num3));
				flag = false;
			}
			return flag;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			bool result;
			// Dispatches on the exact property name. Any other name goes to the base class, which
			// may handle it or fail.
			if (memberName == "mAssetName")
			{
				result = HPSerializable.Serialize(context, stream, save, ref this._mAssetName);
			}
			else
			{
				if (memberName == "mFontMappings")
				{
					result = HPSerializable.Serialize<HPUIFontMapping>(context, stream, save, ref this._mFontMappings);
				}
				else
				{
					if (memberName == "mLanguage")
					{
						result = HPSerializable.Serialize<HPLanguage>(context, stream, save, ref this._mLanguage);
					}
					else
					{
						result = base.SerializeMember(context, memberName, stream, save);
					}
				}
			}
			return result;
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool flag;
			string name;
			if ((name = node.Name) != null)
			{
				if (name == "base")
				{
					flag = true;
					foreach (XmlNode node2 in node.ChildNodes)
					{
						flag &= base.SerializeMemberFromXml(context, node2);
					}
					return flag;
				}
				if (name == "mAssetName")
				{
					// A null asset name is written to XML as an empty element, so after a round
					// trip it comes back as "" rather than null.
					this.mAssetName = node.InnerText;
					return true;
				}
				if (name == "mFontMappings")
				{
					// The list is replaced, not appended to. Each child is deserialized and cast
					// to HPUIFontMapping, so a child of another type makes the cast throw.
					this.mFontMappings = new SerializableList<HPUIFontMapping>();
					foreach (XmlNode node3 in node.ChildNodes)
					{
						this.mFontMappings.Add((HPUIFontMapping)HPSerializable.SerializeObjectFromXml(context, node3, null));
					}
					return true;
				}
				if (name == "mLanguage")
				{
					// Enum.Parse is case-sensitive here and throws on a name it does not know. It
					// also accepts a numeric string.
					this.mLanguage = (HPLanguage)Enum.Parse(typeof(HPLanguage), node.InnerXml);
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool flag = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (this.RefCount > 1u)
			{
				context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
			}
			flag = (flag && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteElementString("mAssetName", (this.mAssetName == null) ? "" : this.mAssetName);
			// An empty or null list writes no element. On read, a missing mFontMappings element
			// leaves the list as it was, so a fresh item keeps its empty list.
			if (this.mFontMappings != null && this.mFontMappings.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mFontMappings");
				foreach (HPUIFontMapping current in this.mFontMappings)
				{
					HPSerializable.SerializeObjectToXml(context, current, current.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			// Enum ToString writes the member name, or the number for an undefined value, and both
			// forms read back through Enum.Parse.
			context.XmlWriter.WriteElementString("mLanguage", this.mLanguage.ToString());
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
