/*
 * Holds seven settings: an enable flag, five floats, and a nested HPAmbientOcclusionBlurParameters
 * object. It moves them through the same binary and XML formats as the other serializable classes.
 * The blur object is created on demand by its getter and by Serialize, so callers and both
 * serializers find it non-null. SerializeMember can also reach into the blur object through a
 * dotted member name. No setter or reader here checks values against the SliderRange bounds.
 */
using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPAmbientOcclusionHBAOSettings : HPSerializable
	{
		#region -- Properties --------------------
		[Browsable(false)]
		public override int ClassHashCode { get { return 2100257290; } }

		[Browsable(false)]
		public override UInt32 ClassVersion { get { return 0; } }

		[Browsable(false)]
		public override string FileExtension { get { return ""; } }

		[Browsable(false)]
		public override string DisplayName { get { return ""; } }

		[Browsable(false)]
		public static int StaticClassHashCode { get { return 2100257290; } }

		[Browsable(false)]
		public static UInt32 StaticClassVersion { get { return 0; } }

		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }

		[Browsable(false)]
		public static string StaticDisplayName { get { return ""; } }

		[SliderRange(0.0f, 0.5f)]
		[PropertySortOrder(2)]
		[DisplayName("Bias")]
		[Description("To hide low-tessellation artifacts")]
		public float mBias
		{
			get { return _mBias; }
			set { _mBias = value; }
		}

		[PropertySortOrder(6)]
		[DisplayName("Blur Parameters")]
		[Description("Optional AO blur, to blur the AO before compositing it")]
		public HPAmbientOcclusionBlurParameters mBlurParams
		{
			// The blur object is created lazily on first read, so this getter never returns null.
			get
			{
				if (_mBlurParams == null)
				{
					_mBlurParams = new HPAmbientOcclusionBlurParameters();
				}
				return _mBlurParams;
			}
			set { _mBlurParams = value; }
		}

		[DisplayName("Coarse AO")]
		[SliderRange(0.0f, 2.0f)]
		[PropertySortOrder(4)]
		[Description("Scale factor for the coarse AO, the greater the darker")]
		public float mCoarseAO
		{
			get { return _mCoarseAO; }
			set { _mCoarseAO = value; }
		}

		[SliderRange(0.0f, 2.0f)]
		[PropertySortOrder(3)]
		[DisplayName("Detail AO")]
		[Description("Scale factor for the detail AO, the greater the darker")]
		public float mDetailAO
		{
			get { return _mDetailAO; }
			set { _mDetailAO = value; }
		}

		[PropertySortOrder(0)]
		[Description("Enable NVIDIA HBAO+ if available")]
		[DisplayName("Enabled")]
		public bool mEnabled
		{
			get { return _mEnabled; }
			set { _mEnabled = value; }
		}

		[SliderRange(0.1f, 4.0f)]
		[PropertySortOrder(5)]
		[DisplayName("Power Exponent")]
		[Description("The final AO output is pow(AO, powerExponent)")]
		public float mPowerExponent
		{
			get { return _mPowerExponent; }
			set { _mPowerExponent = value; }
		}

		[SliderRange(1.0f, 25.0f)]
		[PropertySortOrder(1)]
		[DisplayName("Radius")]
		[Description("The AO radius in meters")]
		public float mRadius
		{
			get { return _mRadius; }
			set { _mRadius = value; }
		}
		#endregion

		#region -- Methods -----------------------


		/// <summary>
		/// Version 0 leaves the top byte zero, so the header word equals the record length; for
		/// example, 0x00000030 for 48 bytes.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool success = true;
			long streamStart = stream.GetOffset();
			int classHashCode = StaticClassHashCode;
			UInt32 versionStruct = StaticClassVersion << 24;
			if (success)
			{
				success = HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
			}
			UInt32 classVersion = (versionStruct >> 24);
			UInt32 streamLength = (versionStruct & 0x00ffffff);
			if (success)
			{
				success = HPSerializable.Serialize<int>(context, stream, save, ref classHashCode);
			}
			if (!save)
			{
				if ((classVersion != StaticClassVersion) ||
					(classHashCode != StaticClassHashCode))
				{
					success = false;
				}
			}


			// Ensures Serialize<HPAmbientOcclusionBlurParameters> has an instance to fill on load
			// or to write on save.
			if (_mBlurParams == null) { _mBlurParams = new HPAmbientOcclusionBlurParameters(); }
			if (success)
				success = HPSerializable.Serialize<float>(context, stream, save, ref _mBias);
			if (success)
				success = HPSerializable.Serialize<HPAmbientOcclusionBlurParameters>(context, stream, save, ref _mBlurParams);
			if (success)
				success = HPSerializable.Serialize<float>(context, stream, save, ref _mCoarseAO);
			if (success)
				success = HPSerializable.Serialize<float>(context, stream, save, ref _mDetailAO);
			if (success)
				success = HPSerializable.Serialize<bool>(context, stream, save, ref _mEnabled);
			if (success)
				success = HPSerializable.Serialize<float>(context, stream, save, ref _mPowerExponent);
			if (success)
				success = HPSerializable.Serialize<float>(context, stream, save, ref _mRadius);
			// HPSerializable's data follows this class's own fields inside the same record.
			if (success)
				success = base.Serialize(context, stream, save);

			long streamEnd = stream.GetOffset();
			long streamActualLength = streamEnd - streamStart;

			if (save)
			{
				// The length is known only now, after the nested blur record and the base data, so
				// the header is patched in place.
				versionStruct = ((ClassVersion << 24) | (UInt32)streamActualLength);
				stream.SeekAbsolute(streamStart);
				HPSerializable.Serialize<uint>(context, stream, save, ref versionStruct);
				stream.SeekAbsolute(streamEnd);
			}
			if (!save)
			{
				if (streamLength != streamActualLength)
				{
					// After a mismatch, the stream moves to the declared end of the record so that
					// later reads stay aligned.
					stream.SeekAbsolute(streamStart + streamLength);
					success = false;
				}
			}
			return success;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{

			if (memberName == "mBias")
				return HPSerializable.Serialize<float>(context, stream, save, ref _mBias);
			// The exact name handles the whole blur object. A name starting with "mBlurParams."
			// has those 12 characters removed, and the rest goes to the blur object's own
			// SerializeMember; for example, "mBlurParams.X" becomes "X". The getter creates the
			// object first if needed.
			if (memberName == "mBlurParams")
				return HPSerializable.Serialize<HPAmbientOcclusionBlurParameters>(context, stream, save, ref _mBlurParams);
			else if (memberName.StartsWith("mBlurParams."))
				return mBlurParams.SerializeMember(context, memberName.Substring(12), stream, save);
			if (memberName == "mCoarseAO")
				return HPSerializable.Serialize<float>(context, stream, save, ref _mCoarseAO);
			if (memberName == "mDetailAO")
				return HPSerializable.Serialize<float>(context, stream, save, ref _mDetailAO);
			if (memberName == "mEnabled")
				return HPSerializable.Serialize<bool>(context, stream, save, ref _mEnabled);
			if (memberName == "mPowerExponent")
				return HPSerializable.Serialize<float>(context, stream, save, ref _mPowerExponent);
			if (memberName == "mRadius")
				return HPSerializable.Serialize<float>(context, stream, save, ref _mRadius);

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{


			switch (node.Name)
			{
				case "base":
					{
						bool retVal = true;
						foreach (XmlNode childNode in node.ChildNodes)
						{
							retVal &= base.SerializeMemberFromXml(context, childNode);
						}
						return retVal;
					}
				case "mBias":
					// Both float.ToString in SerializeToXml and float.Parse here use the current
					// culture, so the decimal separator in the XML follows that culture.
					mBias = float.Parse(node.InnerXml);
					return true;
				case "mBlurParams":
					// The node itself is parsed with an explicit type name and replaces the
					// current blur object outright.
					mBlurParams = (HPAmbientOcclusionBlurParameters)SerializeObjectFromXml(context, node, "HPAmbientOcclusionBlurParameters");
					return true;
				case "mCoarseAO":
					mCoarseAO = float.Parse(node.InnerXml);
					return true;
				case "mDetailAO":
					mDetailAO = float.Parse(node.InnerXml);
					return true;
				case "mEnabled":
					// bool.Parse accepts "True" or "False" regardless of case, which matches what
					// bool.ToString writes.
					mEnabled = bool.Parse(node.InnerXml);
					return true;
				case "mPowerExponent":
					mPowerExponent = float.Parse(node.InnerXml);
					return true;
				case "mRadius":
					mRadius = float.Parse(node.InnerXml);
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
			context.XmlWriter.WriteElementString("mBias", mBias.ToString());
			// The getter never returns null, so this check always passes and the blur element is
			// always written.
			if (mBlurParams != null)
				SerializeObjectToXml(context, mBlurParams, "mBlurParams");
			context.XmlWriter.WriteElementString("mCoarseAO", mCoarseAO.ToString());
			context.XmlWriter.WriteElementString("mDetailAO", mDetailAO.ToString());
			context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());
			context.XmlWriter.WriteElementString("mPowerExponent", mPowerExponent.ToString());
			context.XmlWriter.WriteElementString("mRadius", mRadius.ToString());

			context.XmlWriter.WriteEndElement();

			return success;
		}

		#endregion
		#region -- Members ------------------------
		/// <summary>
		/// Has no initializer; the getter or Serialize creates it on first use.
		/// </summary>
		private HPAmbientOcclusionBlurParameters _mBlurParams;
		/// <summary>
		/// Defaults: bias 0.1, coarse and detail scales 1.0, enabled, power exponent 2.0, and
		/// radius 6.0, each kept until a read overwrites it.
		/// </summary>
		private float _mBias = 0.1f;
		private float _mCoarseAO = 1.0f;
		private float _mDetailAO = 1.0f;
		private bool _mEnabled = true;
		private float _mPowerExponent = 2.0f;
		private float _mRadius = 6.0f;
		#endregion
	}
}
