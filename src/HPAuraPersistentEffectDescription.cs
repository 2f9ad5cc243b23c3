/*
 * Holds the three settings of one aura effect (a property kind, a flat value and a ratio) and
 * moves them between an object and either a binary HPStream record or an XML element. Serialize
 * frames the fields with a packed version/size header and a type hash, then lets the base class
 * append its own data. SerializeMember handles one named field at a time. SerializeToXml writes
 * the base data under a "base" child before the fields, and SerializeMemberFromXml dispatches on
 * element name, so it reads them in either order.
 */
using System;
using System.CodeDom;
using DRARORO;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Xml;

namespace DRARORO
{
	public class HPAuraPersistentEffectDescription : HPSerializable

	{
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return -430825744; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return -430825744; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }
		private HPAuraProperty _mPropertyType;
		[System.ComponentModel.DisplayName("Effect Type")]
		[PropertySortOrder(0)]
		[System.ComponentModel.Description("Aura effect type.")]
		public HPAuraProperty mPropertyType
		{
			get { return _mPropertyType; }
			set { _mPropertyType = value; }
		}
		private float _mValueFlat;
		[PropertySortOrder(2)]
		[System.ComponentModel.DisplayName("Value Flat")]
		[System.ComponentModel.Description("Flat value to apply to the objects affected by this aura.")]
		public float mValueFlat
		{
			get { return _mValueFlat; }
			set { _mValueFlat = value; }
		}
		/// <summary>
		/// Starts at 1, while the flat value starts at 0.
		/// </summary>
		private float _mValueRatio = 1f;
		/// <summary>
		/// The ratio is listed before the flat value in the editor, though both stored forms put
		/// the flat value first.
		/// </summary>
		[PropertySortOrder(1)]
		[System.ComponentModel.DisplayName("Value Ratio")]
		[System.ComponentModel.Description("Ratio value to apply to the objects affected by this aura.")]
		public float mValueRatio
		{
			get { return _mValueRatio; }
			set { _mValueRatio = value; }
		}
		protected override bool Serialize(HPSerializationContext	context
																					, HPStream							stream
																					, bool									save)
		{
			bool success				= true;

			long classStartOffset = stream.GetOffset();
			int hashCode = StaticClassHashCode;
			// The header word packs the version into the top 8 bits and the record size into the
			// low 24. On save the size starts at 0 and is patched once the body is written.
			uint classVersion = StaticClassVersion << 24;
			if (success) { success = Serialize<uint>(context, stream, save, ref classVersion); }
			// On load, for example, a stored word 0x0000001C splits into version 0 and a total
			// size of 0x1C bytes, measured from classStartOffset so it includes the header itself.
			uint classLoadingVersion	= classVersion >> 24;
			uint classTotalSize				= classVersion & 0x00ffffff;
			if (success) { success = Serialize<int>(context, stream, save, ref hashCode); }
			if (!save)
			{
				// A mismatch clears success, so no field is read, but the size check below still
				// moves the stream past the record.
				if (classLoadingVersion != StaticClassVersion || hashCode != StaticClassHashCode) { success = false; }
			}
			if (success) { success = Serialize<HPAuraProperty>(context, stream, save, ref _mPropertyType); }
			if (success) { success = Serialize<float>(context, stream, save, ref _mValueFlat); }
			if (success) { success = Serialize<float>(context, stream, save, ref _mValueRatio); }
			if (success) { success = base.Serialize(context, stream, save); }
			long classEndOffset = stream.GetOffset();
			long classActualSize = classEndOffset - classStartOffset;
			if (save)
			{
				// The size counts from the header to the end of the base data and must stay under
				// 2^24 to keep clear of the version byte. The header is then rewritten in place
				// and the stream returns to the end.
				classVersion = ClassVersion << 24 | (uint) classActualSize;
				stream.SeekAbsolute(classStartOffset);
				Serialize<uint>(context, stream, save, ref classVersion);
				stream.SeekAbsolute(classEndOffset);
			}
			if (!save && classTotalSize != classActualSize)
			{
				// Realigns the stream to the stored end of the record, so the next object can
				// still be read after a partial failure.
				stream.SeekAbsolute(classStartOffset + classTotalSize);
				success = false;
			}
			return success;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mPropertyType")
			{
				return Serialize<HPAuraProperty>(context, stream, save, ref _mPropertyType);
			}
			else if (memberName == "mValueFlat")
			{
				return Serialize<float>(context, stream, save, ref _mValueFlat);
			}
			else if (memberName == "mValueRatio")
			{
				return Serialize<float>(context, stream, save, ref _mValueRatio);
			}
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool success = true;
					foreach (XmlNode child in node.ChildNodes)
					{
						// The &= keeps applying the children of a "base" element after one of them
						// fails.
						success &= base.SerializeMemberFromXml(context, child);
					}
					return success;
				}
				case "mPropertyType":
				{
					// Enum.Parse throws, rather than returning false, for text that is neither a
					// member name of HPAuraProperty nor a number.
					this.mPropertyType = (HPAuraProperty)Enum.Parse(typeof(HPAuraProperty), node.InnerXml);
					return true;
				}
				case "mValueFlat":
				{
					// Single.Parse reads with the current culture, as does the float.ToString that
					// writes the value.
					this.mValueFlat = Single.Parse(node.InnerXml);
					return true;
				}
				case "mValueRatio":
				{
					this.mValueRatio = Single.Parse(node.InnerXml);
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1) { context.XmlWriter.WriteAttributeString("Xref", Xref.ToString()); }
			// Base data goes first under a "base" child. The fields are written even if that
			// fails, but the result still reports the failure.
			success = (success && base.SerializeToXml(context, "base"));
			context.XmlWriter.WriteElementString("mPropertyType", (mPropertyType.ToString()));
			context.XmlWriter.WriteElementString("mValueFlat", (mValueFlat.ToString()));
			context.XmlWriter.WriteElementString("mValueRatio", (mValueRatio.ToString()));
			context.XmlWriter.WriteEndElement();
			return success;
		}
	}
}
