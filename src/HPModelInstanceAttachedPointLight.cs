/*
 * Holds the settings of a point light attached to a named bone: attenuation, color, intensity and
 * radius, with defaults of 8, white, 1 and 10. Serialize writes or reads them in a fixed order
 * inside one size-prefixed record that ends with the base class record. SerializeMember reaches
 * one field by name, or a field inside the color by a dotted path. The XML pair writes each value
 * as a child element and nests the base class under "base".
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPModelInstanceAttachedPointLight : HPSerializable
	{
		/// <summary>
		/// These initial values remain for any field that an XML load doesn't mention.
		/// </summary>
		float _mAttenuation = 8f;
		string _mBoneName = "";
		/// <summary>
		/// Created as white (255, 255, 255) on the first read through mColor, or when Serialize
		/// runs.
		/// </summary>
		HPColor _mColor;
		float _mIntensity = 1f;
		float _mRadius = 10f;
		/// <summary>
		/// The instance hash and version must equal the static ones, because Serialize writes the
		/// static values but patches the header with ClassVersion.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
		get
		{
			return -1799971400;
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
			return -1799971400;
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
		/// <summary>
		/// The slider range only bounds the editor control; the setter stores any value.
		/// </summary>
		[SliderRange(0f, 100f, -1), DisplayName("Attenuation"), PropertySortOrder(2), Description("Attenuation strength of the light.")]
		public float mAttenuation
		{
			get
			{
				return this._mAttenuation;
			}
			set
			{
				this._mAttenuation = value;
			}
		}
		[PropertySortOrder(0), DisplayName("Bone Name"), DropDownListFunction("AMP.GrannyModelAsset", "GetBoneNames"), Description("The name of the bone in the model to attach the effect to.")]
		public string mBoneName
		{
			get
			{
				return this._mBoneName;
			}
			set
			{
				this._mBoneName = value;
			}
		}
		[PropertySortOrder(1), DisplayName("Color"), Description("Light Color.")]
		public HPColor mColor
		{
			get
			{
				if (this._mColor == null)
				{
					this._mColor = new HPColor(255, 255, 255);
				}
				return this._mColor;
			}
			set
			{
				this._mColor = value;
			}
		}
		[SliderRange(0f, 1f, -1), PropertySortOrder(3), DisplayName("Intensity"), Description("Intensity of the light.")]
		public float mIntensity
		{
			get
			{
				return this._mIntensity;
			}
			set
			{
				this._mIntensity = value;
			}
		}
		[SliderRange(0f, 1000f, -1), Description("Radius of the light."), PropertySortOrder(4), DisplayName("Radius")]
		public float mRadius
		{
			get
			{
				return this._mRadius;
			}
			set
			{
				this._mRadius = value;
			}
		}
		/// <summary>
		/// Record layout: header word (version in the top 8 bits, byte size in the low 24), class
		/// hash, attenuation, bone name, color, intensity, radius, then the base record. Reordering
		/// these changes the binary format.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = HPModelInstanceAttachedPointLight.StaticClassHashCode;
			uint num = HPModelInstanceAttachedPointLight.StaticClassVersion << 24;
			if (flag)
			{
				flag = HPSerializable.Serialize<uint>(context, stream, save, ref num);
			}
			// With version 0, a header read as 60 gives version 60 >> 24 = 0 and size 60 &
			// 16777215 = 60.
			uint num2 = num >> 24;
			uint num3 = num & 16777215u;
			if (flag)
			{
				flag = HPSerializable.Serialize<int>(context, stream, save, ref staticClassHashCode);
			}
			// A mismatch skips every field read, but the end check still moves the stream past the
			// record.
			if (!save && ((num2 != HPModelInstanceAttachedPointLight.StaticClassVersion) || (staticClassHashCode != HPModelInstanceAttachedPointLight.StaticClassHashCode)))
			{
				flag = false;
			}
			// Done before the field reads, so Serialize is never handed a null color.
			if (this._mColor == null)
			{
				this._mColor = new HPColor(255, 255, 255);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mAttenuation);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<string>(context, stream, save, ref this._mBoneName);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mColor);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mIntensity);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mRadius);
			}
			if (flag)
			{
				flag = base.Serialize(context, stream, save);
			}
			long num5 = stream.GetOffset();
			long num4 = num5 - offset;
			// Patches the header with the bytes written since its start (0 to 16777215), then
			// returns to the record end.
			if (save)
			{
				num = (this.ClassVersion << 24) | ((uint) num4);
				stream.SeekAbsolute(offset);
				HPSerializable.Serialize<uint>(context, stream, save, ref num);
				stream.SeekAbsolute(num5);
			}
			// A size mismatch on load seeks to the recorded end so the next record starts
			// correctly, and returns false.
			if (!save && (num4 != (long) num3))
			{
				stream.SeekAbsolute(offset + ((long) num3));
				flag = false;
			}
			return flag;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAttenuation")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mAttenuation);
			}
			if (memberName == "mBoneName")
			{
				return HPSerializable.Serialize<string>(context, stream, save, ref this._mBoneName);
			}
			if (memberName == "mColor")
			{
				return HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mColor);
			}
			// "mColor." is 7 characters, so "mColor.X" forwards "X". The getter creates a white
			// color first if the field is null.
			if (memberName.StartsWith("mColor."))
			{
				return this.mColor.SerializeMember(context, memberName.Substring(7), stream, save);
			}
			if (memberName == "mIntensity")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mIntensity);
			}
			if (memberName == "mRadius")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mRadius);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			if (name == "base")
			{
				bool flag = true;
				foreach (XmlNode baseNode in node.ChildNodes)
				{
					// &= keeps reading all children after a failure, and the result is false if
					// any failed.
					flag &= base.SerializeMemberFromXml(context, baseNode);
				}
				return flag;
			}
			if (name == "mAttenuation")
			{
				// float.Parse here and float.ToString in SerializeToXml both use the current
				// culture's number format, so the reading and writing cultures must share a
				// decimal separator.
				this.mAttenuation = float.Parse(node.InnerXml);
				return true;
			}
			if (name == "mBoneName")
			{
				this.mBoneName = node.InnerText;
				return true;
			}
			if (name == "mColor")
			{
				// The color object is replaced with the one read from the node.
				this.mColor = (HPColor) HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
				return true;
			}
			if (name == "mIntensity")
			{
				this.mIntensity = float.Parse(node.InnerXml);
				return true;
			}
			if (name == "mRadius")
			{
				this.mRadius = float.Parse(node.InnerXml);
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
			context.XmlWriter.WriteElementString("mAttenuation", this.mAttenuation.ToString());
			// A null bone name is written as an empty element, so it loads back as "".
			context.XmlWriter.WriteElementString("mBoneName", (this.mBoneName == null) ? "" : this.mBoneName);
			// The getter never returns null, so a color element is always written.
			if (this.mColor != null)
			{
				HPSerializable.SerializeObjectToXml(context, this.mColor, "mColor");
			}
			context.XmlWriter.WriteElementString("mIntensity", this.mIntensity.ToString());
			context.XmlWriter.WriteElementString("mRadius", this.mRadius.ToString());
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
