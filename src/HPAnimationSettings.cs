/*
 * Describes one animation clip for the editor and for the binary and XML formats. It covers the
 * clip's file, friendly name, authored and default play speed, blend and start frames, loop flag
 * and chance of being picked. Serialize writes or reads a versioned, length-prefixed record with
 * the eight fields in a fixed order, then the base class data; SerializeMember does the same for
 * one field chosen by name. The XML methods write one element per field after a base element. They
 * parse the fields back by element name and pass anything unknown to the base class.
 */
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.IO;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml;

	public class HPAnimationSettings : HPSerializable
	{
		/// <summary>
		/// New objects start at 30 fps, 4 blend frames, probability 1 and speed 1. The strings
		/// start null, mLoop starts false and mStartFrame starts at 0; these values remain for any
		/// field absent from XML.
		/// </summary>
		private float _mAnimSpeed = 30f;
		private ushort _mBlendFrames = 4;
		private string _mFileName;
		private bool _mLoop;
		private string _mName;
		private float _mProbability = 1;
		private float _mSpeed = 1;
		private ushort _mStartFrame;
		public HPAnimationSettings()
		{
		}

		/// <summary>
		/// Must equal StaticClassHashCode, since a load compares the stored hash with the static
		/// value and fails on any difference.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -782938327;
			}
		}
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
				return -782938327;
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
		[PropertySortOrder(7)]
		[DisplayName("Animation Speed (FPS)")]
		[Description("The speed at which the animation was created.")]
		public float mAnimSpeed
		{
			get
			{
				return this._mAnimSpeed;
			}
			set
			{
				this._mAnimSpeed = value;
			}
		}
		/// <summary>
		/// The slider spans 0 to 600, but the ushort setter accepts anything up to 65535.
		/// </summary>
		[PropertySortOrder(4)]
		[SliderRange(0, 600, -1)]
		[DisplayName("Default Blend Frames")]
		[Description("Default number of frames used to blend to this animation from a previous animation.")]
		public ushort mBlendFrames
		{
			get
			{
				return this._mBlendFrames;
			}
			set
			{
				this._mBlendFrames = value;
			}
		}
		[PropertySortOrder(1)]
		[FileFilter("Granny Model ( *.gr2 )|*.gr2")]
		[SubAssetProperty(true)]
		[DisplayName("File Name")]
		[Description("Animation file name.")]
		public string mFileName
		{
			get
			{
				return this._mFileName;
			}
			set
			{
				this._mFileName = value;
			}
		}
		[DisplayName("Default Loop Behavior")]
		[Description("Controls whether animation automatically loops by default when it is played.")]
		[PropertySortOrder(6)]
		public bool mLoop
		{
			get
			{
				return this._mLoop;
			}
			set
			{
				this._mLoop = value;
			}
		}
		[DisplayName("Name")]
		[PropertySortOrder(0)]
		[Description("Friendly name of the animation.")]
		public string mName
		{
			get
			{
				return this._mName;
			}
			set
			{
				this._mName = value;
			}
		}

		/// <summary>
		/// Stored unchecked, so values outside 0 to 1 set from code or XML are kept as given.
		/// </summary>
		[DisplayName("Probability")]
		[SliderRange(0, 1, -1)]
		[PropertySortOrder(2)]
		[Description("Chance that this animation will be chosen from a bucket when play behavior is randomized.")]
		public float mProbability
		{
			get
			{
				return this._mProbability;
			}
			set
			{
				this._mProbability = value;
			}
		}
		[SliderRange(0, 10, -1)]
		[PropertySortOrder(3)]
		[DisplayName("Default Speed")]
		[Description("Default speed at which the animation is played.")]
		public float mSpeed
		{
			get
			{
				return this._mSpeed;
			}
			set
			{
				this._mSpeed = value;
			}
		}
		[DisplayName("Default Start Frame")]
		[SliderRange(0, 600, -1)]
		[Description("Default offset from the start frame of the animation to start at when it is played.")]
		[PropertySortOrder(5)]
		public ushort mStartFrame
		{
			get
			{
				return this._mStartFrame;
			}
			set
			{
				this._mStartFrame = value;
			}
		}
		/// <summary>
		/// Writes a placeholder version word and the class hash, then the body. On save it rewrites
		/// the version word with the record length; on load it checks the word against the bytes
		/// actually read.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Result = true;
			long FirstOffset = stream.GetOffset();
			int ClassHashCode = HPAnimationSettings.StaticClassHashCode;
			uint VersionWithHash = HPAnimationSettings.StaticClassVersion << 24;
			if (Result)
			{
				Result = HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
			}
			uint Version = VersionWithHash >> 24;
			uint ReadLength = VersionWithHash & 0xFFFFFF;
			if (Result)
			{
				Result = HPSerializable.Serialize<int>(context, stream, save, ref ClassHashCode);
			}
			if (!save)
			{
				if (Version != StaticClassVersion || ClassHashCode != StaticClassHashCode)
				{
					Result = false;
				}
			}
			// The fields follow alphabetical order by name. This order is the stored layout shared
			// by save and load, so changing it breaks reading records already written.
			if (Result)
			{
				Result = HPSerializable.Serialize<float>(context, stream, save, ref this._mAnimSpeed);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<ushort>(context, stream, save, ref this._mBlendFrames);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize(context, stream, save, ref this._mFileName);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<bool>(context, stream, save, ref this._mLoop);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize(context, stream, save, ref this._mName);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<float>(context, stream, save, ref this._mProbability);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<float>(context, stream, save, ref this._mSpeed);
			}
			if (Result)
			{
				Result = HPSerializable.Serialize<ushort>(context, stream, save, ref this._mStartFrame);
			}
			if (Result)
			{
				Result = base.Serialize(context, stream, save);
			}
			long LastOffset = stream.GetOffset();
			long Length = LastOffset - FirstOffset;
			// Puts the real length into the low 24 bits; for example, a 60-byte record gives
			// 0x0000003C, then the stream returns to its end.
			if (save)
			{
				VersionWithHash = ClassVersion << 24 | (uint)Length;
				stream.SeekAbsolute(FirstOffset);
				HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
				stream.SeekAbsolute(LastOffset);
			}

			// A mismatch, including a failed header check, moves the stream to the stored end of
			// the record and reports failure.
			if (!save && ReadLength != Length)
			{
				stream.SeekAbsolute(FirstOffset + ReadLength);
				Result = false;
			}

			return Result;
		}
		/// <summary>
		/// Matches exact field names only, since none of these fields has sub-members; any other
		/// name goes to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAnimSpeed")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mAnimSpeed);
			}
			if (memberName == "mBlendFrames")
			{
				return HPSerializable.Serialize<ushort>(context, stream, save, ref this._mBlendFrames);
			}
			if (memberName == "mFileName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mFileName);
			}
			if (memberName == "mLoop")
			{
				return HPSerializable.Serialize<bool>(context, stream, save, ref this._mLoop);
			}
			if (memberName == "mName")
			{
				return HPSerializable.Serialize(context, stream, save, ref this._mName);
			}
			if (memberName == "mProbability")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mProbability);
			}
			if (memberName == "mSpeed")
			{
				return HPSerializable.Serialize<float>(context, stream, save, ref this._mSpeed);
			}
			if (memberName == "mStartFrame")
			{
				return HPSerializable.Serialize<ushort>(context, stream, save, ref this._mStartFrame);
			}

			return base.SerializeMember(context, memberName, stream, save);
		}
		/// <summary>
		/// ushort.Parse throws for text that is not an integer in 0 to 65535, and the float and
		/// bool parses throw on unreadable text. These exceptions leave the method instead of
		/// returning false.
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
				case "mAnimSpeed":
				{
					mAnimSpeed = float.Parse(node.InnerXml);
					return true;
				}
				case "mBlendFrames":
				{
					mBlendFrames = ushort.Parse(node.InnerXml);
					return true;
				}
				case "mFileName":
				{
					// InnerText keeps the string fields as text, so an empty element gives an
					// empty string, not null.
					mFileName = node.InnerText;
					return true;
				}
				case "mLoop":
				{
					mLoop = bool.Parse(node.InnerXml);
					return true;
				}
				case "mName":
				{
					mName = node.InnerText;
					return true;
				}
				case "mProbability":
				{
					mProbability = float.Parse(node.InnerXml);
					return true;
				}
				case "mSpeed":
				{
					mSpeed = float.Parse(node.InnerXml);
					return true;
				}
				case "mStartFrame":
				{
					mStartFrame = ushort.Parse(node.InnerXml);
					return true;
				}
				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}
		/// <summary>
		/// Numbers are written with ToString under the current culture. A file written where the
		/// decimal separator is a comma must be read under the same culture for float.Parse to
		/// accept it.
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
			context.XmlWriter.WriteElementString("mAnimSpeed", mAnimSpeed.ToString());
			context.XmlWriter.WriteElementString("mBlendFrames", mBlendFrames.ToString());
			// Null strings are written as empty elements, so a round trip turns null into an empty
			// string.
			context.XmlWriter.WriteElementString("mFileName", mFileName == null ? "" : mFileName);
			context.XmlWriter.WriteElementString("mLoop", mLoop.ToString());
			context.XmlWriter.WriteElementString("mName", mName == null ? "" : mName);
			context.XmlWriter.WriteElementString("mProbability", mProbability.ToString());
			context.XmlWriter.WriteElementString("mSpeed", mSpeed.ToString());
			context.XmlWriter.WriteElementString("mStartFrame", mStartFrame.ToString());
			context.XmlWriter.WriteEndElement();
			return Result;
		}
	}
}
