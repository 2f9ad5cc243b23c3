/*
 * Holds the animation buckets of an animation settings file (extension ani) plus a flat list of
 * single-animation settings, and converts them to binary and XML. The binary record, version 1,
 * stores the bucket list and then the base class data. The XML form writes both lists, naming each
 * item's element after its runtime type, and skips empty lists. After a load from a version below
 * 1, CustomSerializeComplete wraps each flat entry in a bucket of its own.
 */
namespace DRARORO
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Xml;

	public class HPAnimationSettingsList : HPSerializable
	{
		/// <summary>
		/// Both lists start empty rather than null. When an XML file has no element for a list,
		/// that list stays empty.
		/// </summary>
		private SerializableList<HPAnimationBucketSettings> _mAnimationBucketArray = new SerializableList<HPAnimationBucketSettings>();
		private SerializableList<HPAnimationSettings> _mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
		public HPAnimationSettingsList()
		{
		}

		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -1079675278;
			}
		}
		/// <summary>
		/// The top byte of the header word carries this value, and a stored record with any other
		/// version fails the load check.
		/// </summary>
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
				return "ani";
			}
		}
		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Animation Settings";
			}
		}
		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return -1079675278;
			}
		}
		[Browsable(false)]
		public static uint StaticClassVersion
		{
			get
			{
				return 1;
			}
		}
		[Browsable(false)]
		public static string StaticFileExtension
		{
			get
			{
				return "ani";
			}
		}
		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Animation Settings";
			}
		}
		[DisplayName("Animation Buckets")]
		[Description("Animations grouped into bucket categories.")]
		[PropertySortOrder(0)]
		public SerializableList<HPAnimationBucketSettings> mAnimationBucketArray
		{
			get
			{
				return this._mAnimationBucketArray;
			}
			set
			{
				this._mAnimationBucketArray = value;
			}
		}
		[Browsable(false)]
		[PropertySortOrder(1)]
		public SerializableList<HPAnimationSettings> mAnimationSettingsArray
		{
			get
			{
				return this._mAnimationSettingsArray;
			}
			set
			{
				this._mAnimationSettingsArray = value;
			}
		}
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool Result = true;
			long FirstOffset = stream.GetOffset();
			int ClassHashCode = HPAnimationSettingsList.StaticClassHashCode;
			uint VersionWithHash = HPAnimationSettingsList.StaticClassVersion << 24;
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
			// Replaces a list set to null through the property, so the ref passed below is never
			// null.
			if (_mAnimationBucketArray == null)
			{
				_mAnimationBucketArray = new SerializableList<HPAnimationBucketSettings>();
			}
			if (_mAnimationSettingsArray == null)
			{
				_mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
			}
			// Only the bucket list is part of the binary body; mAnimationSettingsArray is reached
			// in binary only through SerializeMember by name.
			if (Result)
			{
				Result = HPSerializable.Serialize<HPAnimationBucketSettings>(context, stream, save, ref _mAnimationBucketArray);
			}
			if (Result)
			{
				Result = base.Serialize(context, stream, save);
			}
			long LastOffset = stream.GetOffset();
			long Length = LastOffset - FirstOffset;
			if (save)
			{
				// Version 1 goes to the top byte, so a record of 100 bytes gets 0x01000064.
				VersionWithHash = ClassVersion << 24 | (uint)Length;
				stream.SeekAbsolute(FirstOffset);
				HPSerializable.Serialize<uint>(context, stream, save, ref VersionWithHash);
				stream.SeekAbsolute(LastOffset);
			}

			// A length mismatch moves the stream to the stored end of the record and reports
			// failure.
			if (!save && ReadLength != Length)
			{
				stream.SeekAbsolute(FirstOffset + ReadLength);
				Result = false;
			}

			return Result;
		}
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mAnimationBucketArray")
			{
				return HPSerializable.Serialize<HPAnimationBucketSettings>(context, stream, save, ref _mAnimationBucketArray);
			}
			if (memberName == "mAnimationSettingsArray")
			{
				return HPSerializable.Serialize<HPAnimationSettings>(context, stream, save, ref _mAnimationSettingsArray);
			}

			return base.SerializeMember(context, memberName, stream, save);
		}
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
				// Builds a fresh list, so reading replaces the entries already held rather than
				// appending to them. Each child element becomes one item, read with null passed as
				// the type name.
				case "mAnimationBucketArray":
				{
					mAnimationBucketArray = new SerializableList<HPAnimationBucketSettings>();
					foreach (XmlNode SubArrayNode in node.ChildNodes)
					{
						mAnimationBucketArray.Add((HPAnimationBucketSettings)HPSerializable.SerializeObjectFromXml(context, SubArrayNode, null));
					}
					return true;
				}
				case "mAnimationSettingsArray":
				{
					mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
					foreach (XmlNode SubArrayNode in node.ChildNodes)
					{
						mAnimationSettingsArray.Add((HPAnimationSettings)HPSerializable.SerializeObjectFromXml(context, SubArrayNode, null));
					}
					return true;
				}
				default:
				{
					return base.SerializeMemberFromXml(context, node);
				}
			}
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool Result = true;
			context.XmlWriter.WriteStartElement(nodeName);
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			Result = Result && base.SerializeToXml(context, "base");
			// A null or empty list writes no element at all. Reading such a file leaves that list
			// as it already was.
			if (mAnimationBucketArray != null && mAnimationBucketArray.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mAnimationBucketArray");
				foreach (HPAnimationBucketSettings Item in mAnimationBucketArray)
				{
					// Each item is written under its runtime type name, so child element names can
					// differ from the list's declared element type.
					HPSerializable.SerializeObjectToXml(context, Item, Item.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			if (mAnimationSettingsArray != null && mAnimationSettingsArray.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mAnimationSettingsArray");
				foreach (HPAnimationSettings Item in mAnimationSettingsArray)
				{
					HPSerializable.SerializeObjectToXml(context, Item, Item.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}

			context.XmlWriter.WriteEndElement();
			return Result;
		}
		/// <summary>
		/// Allows classes to do custom serialize actions, after the normal serialization has happened.
		/// </summary>
		protected override bool CustomSerializeComplete(HPSerializationContext context, bool save)
		{
			// Each flat entry gets a bucket named after it, holding that same object rather than a
			// copy, and the buckets are appended after any already loaded. For example, entries
			// named Walk and Run add buckets Walk and Run with one entry each. The flat list
			// itself is left unchanged.
			if (!save && LoadedClassVersion < 1)
			{
				// in version 0 of HPAnimationSettingsList, there were only _mAnimationSettingsArray lists, where every
				// track was considered it's own bucket.  In version 1, buckets were made a member class, so they could
				// have a name, and contain multiple tracks
				foreach (HPAnimationSettings AnimSet in mAnimationSettingsArray)
				{
					HPAnimationBucketSettings AnimBucketSet = new HPAnimationBucketSettings();
					AnimBucketSet.mName = AnimSet.mName;
					AnimBucketSet.mAnimationSettingsArray = new SerializableList<HPAnimationSettings>();
					AnimBucketSet.mAnimationSettingsArray.Add(AnimSet);
					mAnimationBucketArray.Add(AnimBucketSet);
				}
			}
			// The base hook runs after the conversion, so it already sees the added buckets.
			return base.CustomSerializeComplete(context, save);
		}
	}
}
