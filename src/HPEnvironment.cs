/*
 * Holds two groups of rendering settings, fog and ambient occlusion, each as an HPSerializable
 * that moves its values between a binary stream, single named members and XML. Both classes use
 * the same binary record layout: a 32-bit header packing version and byte size, a class hash, the
 * class's own fields in a fixed alphabetical order, then the base class's data, with the header
 * rewritten after save once the size is known. Nested objects, the fog color and the HBAO
 * settings, are created on demand by their getters and again before binary serialization, so they
 * are not null when written. XML numbers and flags are written with ToString and read back with
 * Parse, both using the current culture.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

namespace DRARORO
{
	public class HPFogSettings : HPSerializable
	{
		/// <summary>
		/// Left null until first read through mColor or until Serialize runs; both create the same
		/// default color.
		/// </summary>
		private HPColor _mColor;

		private bool _mFogEnabled;

		private float _mNearIntensity;

		[Description("Color of the fog.")]
		[DisplayName("Color")]
		[PropertySortOrder(1)]
		public HPColor mColor
		{
			get
			{
				if (_mColor == null)
				{
					_mColor = new HPColor(255, 255, 255, 128);
				}
				return _mColor;
			}
			set
			{
				_mColor = value;
			}
		}

		/// <summary>
		/// The slider range limits only the editor control; the setter stores any value, including
		/// values outside [0,1] loaded from a file.
		/// </summary>
		[PropertySortOrder(4)]
		[SliderRange(0f, 1f, -1)]
		[DisplayName("Far Distance")]
		[Description("Distance of the fog far plane in depth space [0,1]")]
		public float mFarDistance
		{
			get
			{
				return _mFarDistance;
			}
			set
			{
				_mFarDistance = value;
			}
		}

		[SliderRange(0f, 1f, -1)]
		[PropertySortOrder(5)]
		[Description("Intensity of the fog at the fog far plane.")]
		[DisplayName("Far Intensity")]
		public float mFarIntensity
		{
			get
			{
				return _mFarIntensity;
			}
			set
			{
				_mFarIntensity = value;
			}
		}

		[DisplayName("Fog Enabled")]
		[PropertySortOrder(0)]
		[Description("Toggle the fog on and off.")]
		public bool mFogEnabled
		{
			get
			{
				return _mFogEnabled;
			}
			set
			{
				_mFogEnabled = value;
			}
		}

		[PropertySortOrder(2)]
		[SliderRange(0f, 1f, -1)]
		[DisplayName("Near Distance")]
		[Description("Distance of the fog near plane in depth space [0,1]")]
		public float mNearDistance
		{
			get
			{
				return _mNearDistance;
			}
			set
			{
				_mNearDistance = value;
			}
		}

		[DisplayName("Near Intensity")]
		[SliderRange(0f, 1f, -1)]
		[PropertySortOrder(3)]
		[Description("Intensity of the fog at the fog near plane.")]
		public float mNearIntensity
		{
			get
			{
				return _mNearIntensity;
			}
			set
			{
				_mNearIntensity = value;
			}
		}

		/// <summary>
		/// Field initializers run before the constructor wherever they are declared, so these
		/// defaults apply to every new instance; mFogEnabled and mNearIntensity keep the type
		/// defaults false and 0.
		/// </summary>
		private float _mFarDistance = 1.00f;

		private float _mFarIntensity = 1.00f;

		private float _mNearDistance = 0.998f;

		/// <summary>
		/// One path serves both directions: every field is passed by ref together with the save
		/// flag, so the order of the calls below is the record layout for both writing and reading.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long offset = stream.GetOffset();

			int hash = StaticClassHashCode;
			uint versionAndSize = StaticClassVersion << 24;
			// Splits the 32-bit header: the top 8 bits, shifted down into size, hold the version,
			// and the low 24 bits, sizeCheck, hold the record's byte length. Example: 0x00000030
			// gives version 0 and a recorded length of 48.
			if (success) success = Serialize(context, stream, save, ref versionAndSize);
			uint size = (versionAndSize >> 24) & 0xFFFFFF;
			uint sizeCheck = versionAndSize & 0xFFFFFF;
			if (success) success = Serialize(context, stream, save, ref hash);
			if (!save)
			{
				// A record from another class or version fails here, and every following field
				// read is skipped because each one is guarded by success.
				if (size != StaticClassVersion || hash != StaticClassHashCode) success = false;
			}
			// Makes sure the ref call below never receives a null color, using the same default as
			// the getter.
			if (_mColor == null)
			{
				_mColor = new HPColor(255, 255, 255, 128);
			}
			// This order is the stored order and must be the same for save and load; reordering,
			// adding or removing a line changes the layout that the size in the header describes.
			if (success) success = Serialize(context, stream, save, ref _mColor);
			if (success) success = Serialize(context, stream, save, ref _mFarDistance);
			if (success) success = Serialize(context, stream, save, ref _mFarIntensity);
			if (success) success = Serialize(context, stream, save, ref _mFogEnabled);
			if (success) success = Serialize(context, stream, save, ref _mNearDistance);
			if (success) success = Serialize(context, stream, save, ref _mNearIntensity);
			// The base class's data follows this class's fields, the reverse of the XML layout,
			// where base comes first.
			if (success) success = base.Serialize(context, stream, save);
			long endOffset = stream.GetOffset();
			long writtenSize = endOffset - offset;
			if (save)
			{
				// Back-patches the header. For example, a record spanning 48 bytes from offset,
				// header included, gets 0x00000030 written at offset, and then the stream returns
				// to the end so the next record follows.
				versionAndSize = (ClassVersion << 24) | (uint)writtenSize;
				stream.SeekAbsolute(offset);
				Serialize(context, stream, save, ref versionAndSize);
				stream.SeekAbsolute(endOffset);
			}
			else
			{
				if (sizeCheck != writtenSize)
				{
					// Jumps to the recorded end of the record so a caller can carry on past it
					// even though this record failed.
					stream.SeekAbsolute(offset + sizeCheck);
					success = false;
				}
			}


			return success;
		}



		/// <summary>
		/// Routes a member path to one field. A path such as "mColor.&lt;rest&gt;" drops the
		/// 7-character "mColor." prefix and passes &lt;rest&gt; to the color object, which the
		/// getter creates if it was null. Unknown names go to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mColor") return Serialize(context, stream, save, ref _mColor);
			else if (memberName.StartsWith("mColor.")) return mColor.SerializeMember(context, memberName.Substring(7), stream, save);
			else if (memberName == "mFarDistance") return Serialize(context, stream, save, ref _mFarDistance);
			else if (memberName == "mFarIntensity") return Serialize(context, stream, save, ref _mFarIntensity);
			else if (memberName == "mFogEnabled") return Serialize(context, stream, save, ref _mFogEnabled);
			else if (memberName == "mNearDistance") return Serialize(context, stream, save, ref _mNearDistance);
			else if (memberName == "mNearIntensity") return Serialize(context, stream, save, ref _mNearIntensity);
			else return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
			// Hands each child of the "base" element to the base class one at a time; &= keeps
			// going after a failed child and returns false if any child failed.
			case "base":
			{
				bool success = true;
				foreach (XmlNode childNode in node.ChildNodes)
				{
					success &= base.SerializeMemberFromXml(context, childNode);
				}
				return success;
			}
			case "mColor":
				mColor = (HPColor)SerializeObjectFromXml(context, node, "HPColor");
				return true;
			case "mFarDistance":
				// float.Parse throws a FormatException for text it cannot read instead of
				// returning false.
				mFarDistance = float.Parse(node.InnerXml);
				return true;
			case "mFarIntensity":
				mFarIntensity = float.Parse(node.InnerXml);
				return true;
			case "mFogEnabled":
				// bool.Parse accepts the "True" and "False" that ToString writes below, in any
				// letter case.
				mFogEnabled = bool.Parse(node.InnerXml);
				return true;
			case "mNearDistance":
				mNearDistance = float.Parse(node.InnerXml);
				return true;
			case "mNearIntensity":
				mNearIntensity = float.Parse(node.InnerXml);
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			success = success && base.SerializeToXml(context, "base");
			// The getter creates a default color when none is set, so this check passes and the
			// mColor element is always written.
			if (mColor != null)
			{
				SerializeObjectToXml(context, mColor, "mColor");
			}
			// Values use the current culture's number format, which float.Parse above also uses,
			// so a file reads back correctly on a machine with the same culture.
			context.XmlWriter.WriteElementString("mFarDistance", mFarDistance.ToString());
			context.XmlWriter.WriteElementString("mFarIntensity", mFarIntensity.ToString());
			context.XmlWriter.WriteElementString("mFogEnabled", mFogEnabled.ToString());
			context.XmlWriter.WriteElementString("mNearDistance", mNearDistance.ToString());
			context.XmlWriter.WriteElementString("mNearIntensity", mNearIntensity.ToString());
			context.XmlWriter.WriteEndElement();
			return success;
		}
		public HPFogSettings()
		{
		}

		/// <summary>
		/// Keep this equal to StaticClassHashCode: Serialize writes and checks the static value, so
		/// a mismatch between the two would only show up as an inconsistent pair.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 2011913513;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 0U;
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
				return 2011913513;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 0U;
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
	}



	/// <summary>
	/// Ambient occlusion settings with three numeric values and a nested HBAO settings object, laid
	/// out and read the same way as HPFogSettings.
	/// </summary>
	public class HPAmbientOcclusionSettings : HPSerializable
	{
		private float _mRadius = 6f;

		private float _mStrength = 8f;

		private float _mThreshold = 0.01f;

		/// <summary>
		/// Null until first read through mHBAO or until Serialize runs; both create a default
		/// instance.
		/// </summary>
		private HPAmbientOcclusionHBAOSettings _mHBAO;

		[PropertySortOrder(1)]
		[SliderRange(1f, 25f, -1)]
		[DisplayName("Radius")]
		[Description("The size in world space of the hemisphere where occlusion is tested")]
		public float mRadius
		{
			get
			{
				return _mRadius;
			}
			set
			{
				_mRadius = value;
			}
		}

		[SliderRange(0f, 40f, -1)]
		[PropertySortOrder(2)]
		[DisplayName("Strength")]
		[Description("The strength of the occlusion effect")]
		public float mStrength
		{
			get
			{
				return _mStrength;
			}
			set
			{
				_mStrength = value;
			}
		}

		[Description("The cosine(angle) where occlusion begins (higher values mean occlusion only occurs in sharper creases)")]
		[SliderRange(0f, 0.5f, -1)]
		[PropertySortOrder(0)]
		[DisplayName("Threshold")]
		public float mThreshold
		{
			get
			{
				return _mThreshold;
			}
			set
			{
				_mThreshold = value;
			}
		}

		[PropertySortOrder(3)]
		[Description("NVIDIA HBAO+ Settings")]
		[DisplayName("HBAO+")]
		public HPAmbientOcclusionHBAOSettings mHBAO
		{
			get
			{
				if (_mHBAO == null)
				{
					_mHBAO = new HPAmbientOcclusionHBAOSettings();
				}
				return _mHBAO;
			}
			set
			{
				_mHBAO = value;
			}
		}





		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long offset = stream.GetOffset();

			int hash = StaticClassHashCode;
			uint versionAndSize = StaticClassVersion << 24;
			if (success) success = Serialize(context, stream, save, ref versionAndSize);
			uint size = (versionAndSize >> 24) & 0xFFFFFF;
			uint sizeCheck = versionAndSize & 0xFFFFFF;
			if (success) success = Serialize(context, stream, save, ref hash);
			if (!save)
			{
				if (size != StaticClassVersion || hash != StaticClassHashCode) success = false;
			}
			// Creates the nested settings before the ref call so the call below never sees a null
			// field in either direction.
			if (_mHBAO == null)
			{
				_mHBAO = new HPAmbientOcclusionHBAOSettings();
			}
			// The binary order is mHBAO, mRadius, mStrength, mThreshold, and loading must read the
			// same sequence.
			if (success) success = Serialize(context, stream, save, ref _mHBAO);
			if (success) success = Serialize(context, stream, save, ref _mRadius);
			if (success) success = Serialize(context, stream, save, ref _mStrength);
			if (success) success = Serialize(context, stream, save, ref _mThreshold);
			if (success) success = base.Serialize(context, stream, save);
			long endOffset = stream.GetOffset();
			long writtenSize = endOffset - offset;
			if (save)
			{
				versionAndSize = (ClassVersion << 24) | (uint)writtenSize;
				stream.SeekAbsolute(offset);
				Serialize(context, stream, save, ref versionAndSize);
				stream.SeekAbsolute(endOffset);
			}
			else
			{
				if (sizeCheck != writtenSize)
				{
					stream.SeekAbsolute(offset + sizeCheck);
					success = false;
				}
			}


			return success;
		}



		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// A path starting with "mHBAO." loses its 6-character prefix before being forwarded to
			// the nested settings.
			if (memberName == "mHBAO") return Serialize(context, stream, save, ref _mHBAO);
			else if (memberName.StartsWith("mHBAO.")) return mHBAO.SerializeMember(context, memberName.Substring(6), stream, save);
			else if (memberName == "mRadius") return Serialize(context, stream, save, ref _mRadius);
			else if (memberName == "mStrength") return Serialize(context, stream, save, ref _mStrength);
			else if (memberName == "mThreshold") return Serialize(context, stream, save, ref _mThreshold);
			else return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
			case "base":
			{
				bool success = true;
				foreach (XmlNode childNode in node.ChildNodes)
				{
					success &= base.SerializeMemberFromXml(context, childNode);
				}
				return success;
			}
			case "mHBAO":
				mHBAO = (HPAmbientOcclusionHBAOSettings)SerializeObjectFromXml(context, node, "HPAmbientOcclusionHBAOSettings");
				return true;
			case "mRadius":
				mRadius = float.Parse(node.InnerXml);
				return true;
			case "mStrength":
				mStrength = float.Parse(node.InnerXml);
				return true;
			case "mThreshold":
				mThreshold = float.Parse(node.InnerXml);
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}

		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			success = success && base.SerializeToXml(context, "base");
			if (mHBAO != null)
			{
				SerializeObjectToXml(context, mHBAO, "mHBAO");
			}
			context.XmlWriter.WriteElementString("mRadius", mRadius.ToString());
			context.XmlWriter.WriteElementString("mStrength", mStrength.ToString());
			context.XmlWriter.WriteElementString("mThreshold", mThreshold.ToString());
			context.XmlWriter.WriteEndElement();
			return success;
		}
		public HPAmbientOcclusionSettings()
		{
		}

		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -1014539062;
			}
		}

		[Browsable(false)]
		public override uint ClassVersion
		{
			get
			{
				return 0U;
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
				return -1014539062;
			}
		}

		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 0U;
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
	}
}
