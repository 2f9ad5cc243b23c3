// Type Info
// 0 - HPLeaderboardDescriptions
// 1 - SerializableList<HPLeaderboardDescription>.<#Ptr>
// 2 - HPLeaderboardDescription.<#Ptr>
// 3 - HPLeaderboardDescription

using System;
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// Holds the list of leaderboard descriptions and serializes it to a binary HPStream and to
	/// XML. Unlike the types that return empty strings, it gives a file extension and a display
	/// name. Serialize writes a version-and-length header and a class hash, then the list through
	/// SerializePointer, then the base data, and on save seeks back to patch the real length into
	/// the header. On load, a version or hash mismatch, or a length that disagrees with the bytes
	/// read, fails the call. In XML each list entry becomes an element named after its runtime
	/// type.
	/// </summary>
	public class HPLeaderboardDescriptions : HPSerializable
	{
		#region Constructor
		#endregion

		#region Properties
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return -161413782;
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
				return "hplbs";
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Leaderboards";
			}
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return -161413782;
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
				return "hplbs";
			}
		}
		
		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Leaderboards";
			}
		}

[PropertySortOrder(0)]
[DisplayName("Leaderboards")]
[Description("These are the descriptions for all leaderboards we will load in the game.")]
		public SerializableList<HPLeaderboardDescription> mLeaderboards
		{
			get
			{
				return _mLeaderboards;
			}
			set
			{
				_mLeaderboards = value;
			}
		}
		#endregion

		#region Members
		/// <summary>
		/// Initialized to an empty list, so an object whose XML has no mLeaderboards element keeps
		/// an empty list.
		/// </summary>
		SerializableList<HPLeaderboardDescription> _mLeaderboards = new SerializableList<HPLeaderboardDescription>();
		#endregion

		#region Methods
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool ret = true;

			long startOffset = stream.GetOffset();

			int fourCC = StaticClassHashCode;
			uint staticVersionBytes = StaticClassVersion << 24;
			if(ret)
			{
				ret = Serialize<uint>(context, stream, save, ref staticVersionBytes);
			}

			uint versionCheck = staticVersionBytes >> 24;
			uint dataLength = staticVersionBytes & 0x00ffffff;

			if (ret)
			{
				ret = Serialize<int>(context, stream, save, ref fourCC);
			}

			if (!save)
			{
				if (versionCheck != StaticClassVersion || fourCC != StaticClassHashCode)
				{
					ret = false;
				}
			}

			// The setter accepts null, so this guard replaces null with an empty list before
			// SerializePointer receives the field by ref.
			if(_mLeaderboards == null)
			{
				_mLeaderboards = new SerializableList<HPLeaderboardDescription>();
			}
			if(ret)
			{
				ret = SerializePointer<HPLeaderboardDescription>(context, stream, save, ref _mLeaderboards, false);
			}

			if(ret)
			{
				ret = base.Serialize(context, stream, save);
			}

			long endOffset = stream.GetOffset();
			long serializatedDataLength = endOffset - startOffset;
			if (save)
			{
				// The patched header holds version 0 in the top byte and the length below it, so a
				// 300-byte save stores 300.
				staticVersionBytes = (ClassVersion << 24) | (uint)serializatedDataLength;
				stream.SeekAbsolute(startOffset);
				Serialize<uint>(context, stream, save, ref staticVersionBytes);
				stream.SeekAbsolute(endOffset);
			}

			if (!save)
			{
				if ((long)dataLength != serializatedDataLength)
				{
					stream.SeekAbsolute(startOffset + dataLength);
					ret = false;
				}
			}

			return ret;
		}

		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mLeaderboards")
			{
				return SerializePointer<HPLeaderboardDescription>(context, stream, save, ref _mLeaderboards, false);
			}

			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			switch (node.Name)
			{
				case "base":
				{
					bool ret = true;
					foreach (XmlNode childNode in node.ChildNodes)
					{
						ret &= base.SerializeMemberFromXml(context, childNode);
					}
					return ret;
				}
				case "mLeaderboards":
				{
					// A new list replaces any entries already present, so reading XML does not
					// append to earlier contents.
					mLeaderboards = new SerializableList<HPLeaderboardDescription>();
					foreach(XmlNode childNode in node.ChildNodes)
					{
						// The cast throws InvalidCastException if the element yields an object
						// that is not an HPLeaderboardDescription.
						mLeaderboards.Add((HPLeaderboardDescription)(HPSerializable.SerializeObjectFromXml(context, childNode, null)));
					}
					return true;
				}
			}
			return base.SerializeMemberFromXml(context, node);
		}


		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool ret = true;
			context.XmlWriter.WriteStartElement(nodeName);

			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}

			ret = ret && base.SerializeToXml(context, "base");
			// A null or empty list writes no element at all. Read into a new object, both come
			// back as the initial empty list.
			if(mLeaderboards != null && mLeaderboards.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mLeaderboards");
				foreach(HPLeaderboardDescription member in mLeaderboards)
				{
				// Because each element is named by GetType().Name, a subclass entry is written
				// under its own type name rather than HPLeaderboardDescription.
				HPSerializable.SerializeObjectToXml(context, member, member.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteEndElement();
			
			return ret;
		}
		#endregion
	}
}
