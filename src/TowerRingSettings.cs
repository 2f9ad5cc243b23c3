/*
 * Holds the drawing settings for tower range rings (line thickness, feather width, inner alpha and
 * one color for each tower level 0 to 2) and reads and writes them as a binary block or as an XML
 * element. The color getters create a fixed default when the field is null, and the binary path
 * fills the same defaults before writing. The binary block starts with a header word that packs
 * the class version with the block's byte length, followed by the class hash, so a reader can
 * reject a mismatched block and jump past it. SerializeMember reaches a single field by name,
 * including nested paths into each color, while the XML pair writes one child element per field
 * after a 'base' element for inherited data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace DRARORO
{
	public partial class TowerRingSettings : HPSerializable
	{
		/// <summary>
		/// These defaults hold until a setter, a binary load or an XML load replaces them; a binary
		/// load overwrites them in the fixed order used by Serialize.
		/// </summary>
		private float _mInnerAlpha = 0.4f;
		private float _mLineFeather = 1;
		private float _mLineThickness = 5;
		/// <summary>
		/// These stay null until first read; each getter and the binary Serialize substitute a
		/// fixed default color, so the public properties never return null.
		/// </summary>
		private HPColor _mLevel0Color;
		private HPColor _mLevel1Color;
		private HPColor _mLevel2Color;

		public TowerRingSettings()
		{
		}

		/// <summary>
		/// Binary headers store StaticClassHashCode and loading compares against it; this instance
		/// value returns the same number.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -680745732;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 1;
			}
		}

		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return ".mtrs";
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Tower Ring Settings";
			}
		}

		[Browsable(false)]
		public static new int StaticClassHashCode
		{
			get
			{
				return -680745732;
			}
		}

		[Browsable(false)]
		public static new uint StaticClassVersion
		{
			get
			{
				return 1;
			}
		}

		[Browsable(false)]
		public static new string StaticFileExtension
		{
			get
			{
				return ".mtrs";
			}
		}

		[Browsable(false)]
		public static new string StaticDisplayName
		{
			get
			{
				return "Tower Ring Settings";
			}
		}

		///<summary>
		///Alpha value of inner region.
		///</summary>
		[Description("Alpha value of inner region.")]
		[DisplayName("Inner Alpha")]
		[PropertySortOrder(2)]
		[SliderRange(0f, 1f, -1)]
		public float mInnerAlpha
		{
			get
			{
				return this._mInnerAlpha;
			}

			set
			{
				this._mInnerAlpha = value;
			}
		}

		///<summary>
		///Color of ring for a level 0 tower
		///</summary>
		[Description("Color of ring for a level 0 tower")]
		[DisplayName("Level 0 Color")]
		[PropertySortOrder(3)]
		public HPColor mLevel0Color
		{
			get
			{
                // Creates the default on demand, so a freshly constructed or null-assigned
                // instance still returns a color; Serialize applies the same default.
                if (_mLevel0Color == null)
                {
                    _mLevel0Color = new HPColor(0xFF69AD4D);
                }
				return this._mLevel0Color;
			}

			set
			{
				this._mLevel0Color = value;
			}
		}

		///<summary>
		///Color of ring for a level 1 tower
		///</summary>
		[Description("Color of ring for a level 1 tower")]
		[DisplayName("Level 1 Color")]
		[PropertySortOrder(4)]
		public HPColor mLevel1Color
		{
			get
			{
                if (_mLevel1Color == null)
                {
                    _mLevel1Color = new HPColor(0xFFFF9900);
                }
				return this._mLevel1Color;
			}

			set
			{
				this._mLevel1Color = value;
			}
		}

		///<summary>
		///Color of ring for a level 2 tower
		///</summary>
		[Description("Color of ring for a level 2 tower")]
		[DisplayName("Level 2 Color")]
		[PropertySortOrder(5)]
		public HPColor mLevel2Color
		{
			get
			{
                if (_mLevel2Color == null)
                {
                    _mLevel2Color = new HPColor(0xFFB53A05);
                }
				return this._mLevel2Color;
			}

			set
			{
				this._mLevel2Color = value;
			}
		}

		///<summary>
		///Thickness of feather region.
		///</summary>
		[Description("Thickness of feather region.")]
		[DisplayName("Line Feather")]
		[PropertySortOrder(1)]
		[SliderRange(0.1f, 5f, 2)]
		public float mLineFeather
		{
			get
			{
				return this._mLineFeather;
			}

			set
			{
				this._mLineFeather = value;
			}
		}

		///<summary>
		///Thickness of range line.
		///</summary>
		[Description("Thickness of range line.")]
		[DisplayName("Line Thickness")]
		[PropertySortOrder(0)]
		[SliderRange(0f, 20f, 2)]
		public float mLineThickness
		{
			get
			{
				return this._mLineThickness;
			}

			set
			{
				this._mLineThickness = value;
			}
		}

		///<summary>
		///Serialize binary
		///</summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;

			// Offset of the header word; saving seeks back here to patch it once the block length
			// is known, and a failed load seeks relative to it.
			long baseOffset = stream.GetOffset();

			// record hash and version to allow skipping data
			int classHash = StaticClassHashCode;
			// Placeholder header with the version in the top 8 bits and the low 24 bits zero on
			// save, because the length is not known yet; on load it is overwritten by the word
			// read from the stream.
			uint classVersion = StaticClassVersion << 24;
			if (retVal) { retVal = Serialize<uint>(context, stream, save, ref classVersion); }
			// On load these split the stored word, e.g. 0x01000028 gives version 1 and a block
			// length of 0x28 = 40 bytes.
			uint skipVersion = classVersion >> 24;
			uint skipOffset = classVersion & 0x00FFFFFF;
			if (retVal) { retVal = Serialize<int>(context, stream, save, ref classHash); }
			if (!save)
			{
				// A version or hash mismatch stops all further field reads, and the length check
				// below then moves the stream to baseOffset plus the stored length whenever fewer
				// bytes were consumed.
				if (skipVersion != StaticClassVersion || classHash != StaticClassHashCode) { retVal = false; }
			}

            // Makes the color fields non-null before they are passed by reference to Serialize,
            // using the same defaults as the getters.
            if (_mLevel0Color == null)
            {
                _mLevel0Color = new HPColor(0xFF69AD4D);
            }
            if (_mLevel1Color == null)
            {
                _mLevel1Color = new HPColor(0xFFFF9900);
            }
            if (_mLevel2Color == null)
            {
                _mLevel2Color = new HPColor(0xFFB53A05);
            }

			// Field order is the binary layout: save and load both run this sequence, so
			// reordering or adding a field changes which stored bytes each field is read from.
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mInnerAlpha); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mLevel0Color); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mLevel1Color); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mLevel2Color); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mLineFeather); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mLineThickness); }
			// Inherited members come after this class's fields and count toward the same block
			// length.
			if (retVal) { retVal = base.Serialize(context, stream, save); }

			long lastOffset = stream.GetOffset();
			long delta = lastOffset - baseOffset;
			// Rewrites the header with the real length, e.g. a 40-byte block at version 1 gives (1
			// << 24) | 40 = 16777256, then returns to the end. The length must stay below 16777216
			// bytes to leave the version byte intact.
			if (save) { classVersion = (ClassVersion << 24) | (uint)delta; stream.SeekAbsolute(baseOffset); Serialize<uint>(context, stream, save, ref classVersion); stream.SeekAbsolute(lastOffset); }
			// When the bytes consumed differ from the stored length, the reader jumps to the
			// recorded block end so the next object starts in the right place, and the call
			// reports failure.
			if (!save && skipOffset != delta) { stream.SeekAbsolute(baseOffset + skipOffset); retVal = false; }

			return retVal;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mInnerAlpha") { return Serialize(context, stream, save, ref this._mInnerAlpha); }
			if (memberName == "mLevel0Color") { return Serialize(context, stream, save, ref this._mLevel0Color); }
			// The 13-character prefix 'mLevel0Color.' is removed and the rest of the path goes to
			// the color's own SerializeMember; going through the getter creates the default color
			// if the field is null.
			if (memberName.StartsWith("mLevel0Color.")) { return mLevel0Color.SerializeMember(context, memberName.Substring(13), stream, save); }
			if (memberName == "mLevel1Color") { return Serialize(context, stream, save, ref this._mLevel1Color); }
			if (memberName.StartsWith("mLevel1Color.")) { return mLevel1Color.SerializeMember(context, memberName.Substring(13), stream, save); }
			if (memberName == "mLevel2Color") { return Serialize(context, stream, save, ref this._mLevel2Color); }
			if (memberName.StartsWith("mLevel2Color.")) { return mLevel2Color.SerializeMember(context, memberName.Substring(13), stream, save); }
			if (memberName == "mLineFeather") { return Serialize(context, stream, save, ref this._mLineFeather); }
			if (memberName == "mLineThickness") { return Serialize(context, stream, save, ref this._mLineThickness); }
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool result;
			switch (node.Name)
			{
				// Inherited members are nested inside a 'base' element; every child is passed to
				// the base class even after one fails, and the result is false if any child
				// failed.
				case "base":
					result = true;
					foreach (XmlNode n in node.ChildNodes)
					{
						result &= base.SerializeMemberFromXml(context, n);
					}

					return result;
				case "mInnerAlpha":
					// float.Parse without a culture uses the current culture, matching the
					// ToString calls in SerializeToXml; malformed text throws instead of returning
					// false.
					this.mInnerAlpha = (float.Parse(node.InnerXml));
					return true;
				case "mLevel0Color":
					this.mLevel0Color = (HPColor)SerializeObjectFromXml(context, node, "HPColor");
					return true;
				case "mLevel1Color":
					this.mLevel1Color = (HPColor)SerializeObjectFromXml(context, node, "HPColor");
					return true;
				case "mLevel2Color":
					this.mLevel2Color = (HPColor)SerializeObjectFromXml(context, node, "HPColor");
					return true;
				case "mLineFeather":
					this.mLineFeather = (float.Parse(node.InnerXml));
					return true;
				case "mLineThickness":
					this.mLineThickness = (float.Parse(node.InnerXml));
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
			// XML writes base first, unlike the binary order, but loading matches elements by
			// name, so element order does not matter to SerializeMemberFromXml.
			context.XmlWriter.WriteElementString("mInnerAlpha", this.mInnerAlpha.ToString());
            // Reading the getter fills in a default when the field is null, so a color element is
            // written under the field's name.
            if (mLevel0Color != null) { DRARORO.HPSerializable.SerializeObjectToXml(context, _mLevel0Color, "mLevel0Color"); }
            if (mLevel1Color != null) { DRARORO.HPSerializable.SerializeObjectToXml(context, _mLevel1Color, "mLevel1Color"); }
            if (mLevel2Color != null) { DRARORO.HPSerializable.SerializeObjectToXml(context, _mLevel2Color, "mLevel2Color"); }
			context.XmlWriter.WriteElementString("mLineFeather", this.mLineFeather.ToString());
			context.XmlWriter.WriteElementString("mLineThickness", this.mLineThickness.ToString());

			// close
			context.XmlWriter.WriteEndElement();

			// False only when the base part failed to write; the field elements are written either
			// way.
			return result;
		}
	}
}
