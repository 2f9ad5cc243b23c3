/*
 * Holds the settings for scrolling cloud shadows and moves them to and from a binary stream or
 * XML. The settings are a texture path, an on/off flag, an intensity and three HPVector2 values.
 * Serialize handles both directions under one save flag. It writes or reads a header of version
 * word and class hash, then this class's fields, then the base class data. SerializeMember reaches
 * one field by name, or one member inside a vector. The XML pair writes and reads one element per
 * field, with the base data nested under a base element, and the vector getters and Serialize fill
 * unset vectors with the same defaults.
 */
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml;

	public class CloudSettings : HPSerializable
	{
		/// <summary>
		/// Relative path used until the editor or a load replaces it; it is the first field in the
		/// binary body.
		/// </summary>
		private string _mCloudTextureFileName = "Textures/TX_CLOUDS.png";
		private bool _mEnabled = true;
		private float _mIntensity = 1;
		/// <summary>
		/// The three vector fields start null; the getters and Serialize create them when first
		/// needed, with defaults (0.1, 0), (1.3, 1.3) and (1, 1).
		/// </summary>
		private HPVector2 _mScrollSpeed;
		private HPVector2 _mSizeMultiplier;
		private HPVector2 _mTextureMultiplier;
		/// <summary>
		/// Must equal StaticClassHashCode: the hash written comes from the static value, and on
		/// load the stored hash is compared with the static value.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 553675705;
			}
		}
		/// <summary>
		/// The version is shifted into the top 8 bits of the header word, so it must lie in 0 to
		/// 255.
		/// </summary>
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
				return 553675705;
			}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 0;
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
		[DisplayName("Cloud HPTexture")]
		[FileFilter(
			"Common Image Formats|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds" +
			"|PS3 Graphics Texture Format (*.gtf)|*.gtf" +
			"|Portable Network Graphic (*.png)|*.png" +
			"|Direct Draw Surface (*.dds)|*.dds" +
			"|Targa (*.tga)|*.tga" +
			"|JPEG (*.jpg)|*.jpg" +
			"|TIFF (*.tiff)|*.tiff" +
			"|ALL (*.*)|*.*")]
		[SubAssetProperty(true)]
		[PropertySortOrder(2)]
		[Description("HPTexture used for the cloud shadows.")]
		public string mCloudTextureFileName
		{
			get
			{
				return this._mCloudTextureFileName;
			}
			set
			{
				this._mCloudTextureFileName = value;
			}
		}
		[PropertySortOrder(0)]
		[DisplayName("Enabled")]
		[Description("Enable/disable cloud shadows.")]
		public bool mEnabled
		{
			get
			{
				return this._mEnabled;
			}
			set
			{
				this._mEnabled = value;
			}
		}
		/// <summary>
		/// The setter stores any float unchecked; the 0 to 10 range exists only in the attribute.
		/// </summary>
		[SliderRange(0, 10, -1)]
		[PropertySortOrder(1)]
		[DisplayName("Intensity")]
		[Description("Cloud shadows intensity.")]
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
		[DisplayName("Scroll Speed")]
		[PropertySortOrder(3)]
		[Description("The speed we scroll the texture coordinates ( how long, in seconds, it takes to scroll across the entire terrain. )")]
		public HPVector2 mScrollSpeed
		{
			// Creates the default on first read so callers never get null; assigning null here is
			// undone by the next read.
			get
			{
				if (this._mScrollSpeed == null)
				{
					this._mScrollSpeed = new HPVector2(0.1f, 0f);
				}
				return this._mScrollSpeed;
			}
			set
			{
				this._mScrollSpeed = value;
			}
		}
		[DisplayName("Size Multiplier")]
		[Description("We multiply the size of the texture by this amount so you can have it cover the skirt.")]
		[PropertySortOrder(5)]
		public HPVector2 mSizeMultiplier
		{
			get
			{
				if (this._mSizeMultiplier == null)
				{
					this._mSizeMultiplier = new HPVector2(1.3f, 1.3f);
				}
				return this._mSizeMultiplier;
			}
			set
			{
				this._mSizeMultiplier = value;
			}
		}
		[PropertySortOrder(4)]
		[DisplayName("HPTexture Multiplier")]
		[Description("We multiply the u and v coordinates of the texture by this amount so you can have it tile.")]
		public HPVector2 mTextureMultiplier
		{
			get
			{
				if (this._mTextureMultiplier == null)
				{
					this._mTextureMultiplier = new HPVector2(1, 1);
				}
				return this._mTextureMultiplier;
			}
			set
			{
				this._mTextureMultiplier = value;
			}
		}
		/// <summary>
		/// One method serves both directions, so save and load walk the same sequence of fields and
		/// cannot drift apart.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Result = true;
			// FirstOffset is taken before the header, so Length below counts the header plus the
			// body.
			long FirstOffset = stream.GetOffset();
			int ClassHashCode = CloudSettings.StaticClassHashCode;
			// On save this is a placeholder header: version 0 in the top byte and a length of 0,
			// rewritten once the body size is known. On load the call overwrites it with the
			// stored word.
			uint VersionWithHash = CloudSettings.StaticClassVersion << 24;
			if (Result)
			{
				Result = HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
			}
			// Splits the header word; for example, a stored 0x00000030 gives Version 0 and
			// ReadLength 48.
			uint Version = VersionWithHash >> 24;
			uint ReadLength = VersionWithHash & 0xFFFFFF;
			if (Result)
			{
				Result = HPSerializable.Serialize<int>(context, stream, save, ref ClassHashCode);
			}
			// A wrong version or hash fails the record, which skips every field read below; the
			// length check at the end then moves the stream past the record.
			if (!save)
			{
				if (Version != StaticClassVersion || ClassHashCode != StaticClassHashCode)
				{
					Result = false;
				}
			}
			// Makes sure no ref passed below is null, using the same defaults as the getters.
			if (this._mScrollSpeed == null)
			{
				this._mScrollSpeed = new HPVector2(0.1f, 0f);
			}
			if (this._mSizeMultiplier == null)
			{
				this._mSizeMultiplier = new HPVector2(1.3f, 1.3f);
			}
			if (this._mTextureMultiplier == null)
			{
				this._mTextureMultiplier = new HPVector2(1, 1);
			}
			// This sequence is the binary layout; adding, removing or reordering a field changes
			// the format that stored records were written with.
			if (Result)
			{
				Result = HPSerializable.Serialize(context, stream, save, ref this._mCloudTextureFileName);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<bool>(context, stream, save, ref this._mEnabled);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<float>(context, stream, save, ref this._mIntensity);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mScrollSpeed);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mSizeMultiplier);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mTextureMultiplier);
			}
			if (Result)
			{
				// The base class data sits after this class's fields, inside the same
				// length-counted record.
				Result = base.Serialize(context, stream, save);
			}
			long LastOffset = stream.GetOffset();
			long Length = LastOffset - FirstOffset;
			// Goes back to overwrite the placeholder with the version and the record length in the
			// low 24 bits, then returns to the end so later writes append. For example, a 48-byte
			// record gives 0x00000030. The length field holds up to 16,777,215.
			if (save)
			{
				VersionWithHash = ClassVersion << 24 | (uint)Length;
				stream.SeekAbsolute(FirstOffset);
				HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
				stream.SeekAbsolute(LastOffset);
			}

			// If the bytes consumed differ from the stored length, the stream jumps to the stored
			// end so the next record starts in the right place, and failure is reported.
			if (!save && ReadLength != Length)
			{
				stream.SeekAbsolute(FirstOffset + ReadLength);
				Result = false;
			}

			return Result;
		}
		/// <summary>
		/// Serializes one field chosen by name. Dotted names are passed on to the vector with the
		/// prefix cut off: 13, 16 and 19 are the lengths of "mScrollSpeed.", "mSizeMultiplier." and
		/// "mTextureMultiplier.". Any other name goes to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mCloudTextureFileName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mCloudTextureFileName);
			}
			if (memberName == "mEnabled")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mEnabled);
			}
			if (memberName == "mIntensity")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mIntensity);
			}
			if (memberName == "mScrollSpeed")
			{
				return HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mScrollSpeed);
			}
			// Goes through the property, so a null vector gets its default before the call.
			if (memberName.StartsWith("mScrollSpeed."))
			{
				return this.mScrollSpeed.SerializeMember(context, memberName.Substring(13), stream, save);
			}
			if (memberName == "mSizeMultiplier")
			{
				return HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mSizeMultiplier);
			}
			if (memberName.StartsWith("mSizeMultiplier."))
			{
				return this.mSizeMultiplier.SerializeMember(context, memberName.Substring(16), stream, save);
			}
			if (memberName == "mTextureMultiplier")
			{
				return HPSerializable.Serialize<HPVector2>(context, stream, save, ref this._mTextureMultiplier);
			}
			if (memberName.StartsWith("mTextureMultiplier."))
			{
				return this.mTextureMultiplier.SerializeMember(context, memberName.Substring(19), stream, save);
			}

			return base.SerializeMember(context, memberName, stream, save);
		}
		/// <summary>
		/// A base element's children are handed one by one to the base class, and the result is
		/// false if any of them fails.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool Result = true;
					foreach (XmlNode BaseNode in node.ChildNodes)
					{
						Result &= base.SerializeMemberFromXml(context, BaseNode);
					}
					return Result;
				}
				case "mCloudTextureFileName":
				{
					mCloudTextureFileName = node.InnerText;
					return true;
				}
				case "mEnabled":
				{
					// bool.Parse and float.Parse throw on text they cannot read, so bad input
					// leaves the method by exception rather than by returning false. float.Parse
					// uses the current culture, as does ToString in SerializeToXml.
					mEnabled = bool.Parse(node.InnerXml);
					return true;
				}
				case "mIntensity":
				{
					mIntensity = float.Parse(node.InnerXml);
					return true;
				}
				case "mScrollSpeed":
				{
					mScrollSpeed = (HPVector2)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2");
					return true;
				}
				case "mSizeMultiplier":
				{
					mSizeMultiplier = (HPVector2)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2");
					return true;
				}
				case "mTextureMultiplier":
				{
					mTextureMultiplier = (HPVector2)HPSerializable.SerializeObjectFromXml(context, node, "HPVector2");
					return true;
				}
				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}
		/// <summary>
		/// Writes one element holding an Xref attribute (only when RefCount exceeds 1), the base
		/// data in a base child, and one child per field.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool Result = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			Result = Result && base.SerializeToXml(context, "base");
			// A null path is written as an empty element, which reads back as an empty string
			// rather than null.
			context.XmlWriter.WriteElementString("mCloudTextureFileName", mCloudTextureFileName == null ? "" : mCloudTextureFileName);
			context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());
			context.XmlWriter.WriteElementString("mIntensity", mIntensity.ToString());
			// These checks read through the getters, which replace a null vector with its default,
			// so an unset vector is written with its default values.
			if (mScrollSpeed != null)
			{
				HPSerializable.SerializeObjectToXml(context, mScrollSpeed, "mScrollSpeed");
			}
			if (mSizeMultiplier != null)
			{
				HPSerializable.SerializeObjectToXml(context, mSizeMultiplier, "mSizeMultiplier");
			}
			if (mTextureMultiplier != null)
			{
				HPSerializable.SerializeObjectToXml(context, mTextureMultiplier, "mTextureMultiplier");
			}

			context.XmlWriter.WriteEndElement();
			return Result;
		}
	}
}
