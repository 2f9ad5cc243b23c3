/*
 * Holds height-fog parameters for a scene buffer: an on/off switch, a color, a density, a height
 * falloff and a base Z. The fields carry nonzero defaults, and the color is created on demand.
 * Serialize writes a version-and-length header and a hash code, then the five fields in
 * alphabetical order, then the base data. SerializeMember reaches a field by name and forwards
 * "mColor."-prefixed names into the color object. The XML methods write each field as a text
 * element, with the color as a nested object.
 */
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.Xml;

	public class ZALRIDORBufferFogSettings : HPSerializable
	{
		/// <summary>
		/// The color stays null until something reads it or Serialize runs. Both then create the
		/// default (0.6, 0.4, 0.2, 1).
		/// </summary>
		private HPColor _mColor;
		/// <summary>
		/// These defaults apply only to new objects. A load overwrites them with stored values.
		/// </summary>
		private float _mDensity=0.0028f;
		private bool _mFogEnabled;
		private float _mHeightFalloff=0.0085f;
		private float _mBaseZ=-100f;
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 332954970;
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
				return 332954970;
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
		/// The slider range is only an attribute; the setter stores any value, including values
		/// outside -1000 to 1000.
		/// </summary>
		[PropertySortOrder(2), DisplayName("Base Z"), Description(""), SliderRange(-1000f, 1000f, -1)]
		public float mBaseZ
		{
			get
			{
				return this._mBaseZ;
			}
			set
			{
				this._mBaseZ = value;
			}
		}
		[Description("Color of the fog."), PropertySortOrder(1), DisplayName("Color")]
		public HPColor mColor
		{
			get
			{
				// Because the getter creates the default color on first access, it never returns
				// null, even after the setter stored null.
				if (this._mColor == null)
				{
					this._mColor = new HPColor(0.6f, 0.4f, 0.2f, 1f);
				}
				return this._mColor;
			}
			set
			{
				this._mColor = value;
			}
		}

		[DisplayName("Density"), Description(""), SliderRange(0f, 0.02f, -1), PropertySortOrder(4)]
		public float mDensity
		{
			get
			{
				return this._mDensity;
			}
			set
			{
				this._mDensity = value;
			}
		}
		[Description("Toggle the fog on and off."), DisplayName("Fog Enabled"), PropertySortOrder(0)]
		public bool mFogEnabled
		{
			get
			{
				return this._mFogEnabled;
			}
			set
			{
				this._mFogEnabled = value;
			}
		}
		[PropertySortOrder(3), DisplayName("Height Falloff"), Description(""), SliderRange(0f, 0.1f, -1)]
		public float mHeightFalloff
		{
			get
			{
				return this._mHeightFalloff;
			}
			set
			{
				this._mHeightFalloff = value;
			}
		}
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool flag = true;
			long offset = stream.GetOffset();
			int staticClassHashCode = ZALRIDORBufferFogSettings.StaticClassHashCode;
			uint num = ZALRIDORBufferFogSettings.StaticClassVersion << 24;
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
			if (!save && (num2 != ZALRIDORBufferFogSettings.StaticClassVersion || staticClassHashCode != ZALRIDORBufferFogSettings.StaticClassHashCode))
			{
				flag = false;
			}
			// The color serializer takes the field by reference and needs an instance, so the
			// default is created here when none exists yet.
			if (this._mColor == null)
			{
				this._mColor = new HPColor(0.6f, 0.4f, 0.2f, 1f);
			}
			if (flag)
			{
				// Binary order is base Z, color, density, fog enabled, height falloff, then base
				// data. Existing data depends on this order.
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mBaseZ);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mColor);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mDensity);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<bool>(context, stream, save, ref this._mFogEnabled);
			}
			if (flag)
			{
				flag = HPSerializable.Serialize<float>(context, stream, save, ref this._mHeightFalloff);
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
			if (memberName == "mBaseZ")
			{
				result = HPSerializable.Serialize<float>(context, stream, save, ref this._mBaseZ);
			}
			else
			{
				if (memberName == "mColor")
				{
					result = HPSerializable.Serialize<HPColor>(context, stream, save, ref this._mColor);
				}
				else
				{
					// A name such as "mColor.X" drops its 7-character "mColor." prefix, leaving
					// "X", and goes to the color object through the getter. A null color is
					// therefore created before the call.
					if (memberName.StartsWith("mColor."))
					{
						result = this.mColor.SerializeMember(context, memberName.Substring(7), stream, save);
					}
					else
					{
						if (memberName == "mDensity")
						{
							result = HPSerializable.Serialize<float>(context, stream, save, ref this._mDensity);
						}
						else
						{
							if (memberName == "mFogEnabled")
							{
								result = HPSerializable.Serialize<bool>(context, stream, save, ref this._mFogEnabled);
							}
							else
							{
								if (memberName == "mHeightFalloff")
								{
									result = HPSerializable.Serialize<float>(context, stream, save, ref this._mHeightFalloff);
								}
								else
								{
									result = base.SerializeMember(context, memberName, stream, save);
								}
							}
						}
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
				if (name == "mBaseZ")
				{
					// float.Parse and the ToString calls in SerializeToXml both use the current
					// culture. Text written under one decimal-separator convention reads back
					// correctly only under the same one.
					this.mBaseZ = float.Parse(node.InnerXml);
					return true;
				}
				if (name == "mColor")
				{
					this.mColor = (HPColor)HPSerializable.SerializeObjectFromXml(context, node, "HPColor");
					return true;
				}
				if (name == "mDensity")
				{
					this.mDensity = float.Parse(node.InnerXml);
					return true;
				}
				if (name == "mFogEnabled")
				{
					// bool.ToString writes "True" or "False", and bool.Parse accepts either
					// spelling regardless of case.
					this.mFogEnabled = bool.Parse(node.InnerXml);
					return true;
				}
				if (name == "mHeightFalloff")
				{
					this.mHeightFalloff = float.Parse(node.InnerXml);
					return true;
				}
			}
			// Unknown element names, and a node without a name, fall through to the base class.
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
			context.XmlWriter.WriteElementString("mBaseZ", this.mBaseZ.ToString());
			// The getter never returns null, so this check always passes and the color element is
			// always written.
			if (this.mColor != null)
			{
				HPSerializable.SerializeObjectToXml(context, this.mColor, "mColor");
			}
			context.XmlWriter.WriteElementString("mDensity", this.mDensity.ToString());
			context.XmlWriter.WriteElementString("mFogEnabled", this.mFogEnabled.ToString());
			context.XmlWriter.WriteElementString("mHeightFalloff", this.mHeightFalloff.ToString());
			context.XmlWriter.WriteEndElement();
			return flag;
		}
	}
}
