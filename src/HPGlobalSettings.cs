/*
 * Stores the paths of the engine, game and network settings files as one serializable object with
 * the "global" extension. Serialize writes a header with version and size, a class hash, the three
 * paths and then the base class's data, and patches the size once it is known. On load it rejects
 * a header whose version or hash differs and skips to the recorded end if the byte count does not
 * match. The XML methods write the base data under a "base" element followed by one element per
 * path, and read them back by element name.
 */
using System.Xml;
using System.ComponentModel;

namespace DRARORO
{
	public class HPGlobalSettings : HPSerializable
	{
		[PropertySortOrder(0)]
		[FileFilter("Engine Settings (*.engine)|*.engine")]
		[SubAssetProperty(true)]
		[DisplayName("Engine Settings File")]
		[Description("")]
		public string mEngineSettingsFileName { get { return _mEngineSettingsFileName; } set { _mEngineSettingsFileName = value; } }

		[FileFilter("Game Settings (*.game)|*.game")]
		[PropertySortOrder(1)]
		[SubAssetProperty(true)]
		[DisplayName("Game Settings File")]
		[Description("")]
		public string mGameSettingsFileName { get { return _mGameSettingsFileName; } set { _mGameSettingsFileName = value; } }

		[SubAssetProperty(true)]
		[DisplayName("Network Settings File")]
		[FileFilter("Network Settings (*.network)|*.network")]
		[Description("")]
		[PropertySortOrder(2)]
		public string mNetworkSettingsFileName { get { return _mNetworkSettingsFileName; } set { _mNetworkSettingsFileName = value; } }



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
			// The paths are stored in this order, engine, game, network, and loading reads them
			// back in the same order.
			if (success) success = Serialize(context, stream, save, ref _mEngineSettingsFileName);
			if (success) success = Serialize(context, stream, save, ref _mGameSettingsFileName);
			if (success) success = Serialize(context, stream, save, ref _mNetworkSettingsFileName);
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
				// If the bytes read differ from the recorded length, the stream jumps to offset
				// plus that length and the call reports failure, so callers can still reach the
				// data that follows.
				if (sizeCheck != writtenSize)
				{
					stream.SeekAbsolute(offset + sizeCheck);
					success = false;
				}
			}


			return success;
		}



		/// <summary>
		/// Matches only full member names; these string fields have no nested paths, so any other
		/// name goes to the base class.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mEngineSettingsFileName") return Serialize(context, stream, save, ref _mEngineSettingsFileName);
			else if (memberName == "mGameSettingsFileName") return Serialize(context, stream, save, ref _mGameSettingsFileName);
			else if (memberName == "mNetworkSettingsFileName") return Serialize(context, stream, save, ref _mNetworkSettingsFileName);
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
			case "mEngineSettingsFileName":
				// InnerText of an empty element is an empty string, so a path that was null when
				// saved comes back as "" rather than null.
				mEngineSettingsFileName = node.InnerText;
				return true;
			case "mGameSettingsFileName":
				mGameSettingsFileName = node.InnerText;
				return true;
			case "mNetworkSettingsFileName":
				mNetworkSettingsFileName = node.InnerText;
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
			// Null paths are written as empty elements because WriteElementString is given "" in
			// their place.
			context.XmlWriter.WriteElementString("mEngineSettingsFileName", (mEngineSettingsFileName == null) ? "" : mEngineSettingsFileName);
			context.XmlWriter.WriteElementString("mGameSettingsFileName", (mGameSettingsFileName == null) ? "" : mGameSettingsFileName);
			context.XmlWriter.WriteElementString("mNetworkSettingsFileName", (mNetworkSettingsFileName == null) ? "" : mNetworkSettingsFileName);
			context.XmlWriter.WriteEndElement();
			return success;
		}


		/// <summary>
		/// Defaults are relative paths under Gameplay; field initializers run before the
		/// constructor even though they are declared after the methods.
		/// </summary>
		private string _mEngineSettingsFileName = "Gameplay/settings.engine";

		private string _mGameSettingsFileName = "Gameplay/settings.game";

		private string _mNetworkSettingsFileName = "Gameplay/settings.network";
		public HPGlobalSettings()
		{
		}

		/// <summary>
		/// ClassHashCode and StaticClassHashCode must hold the same number, since the static value
		/// is the one written and checked in Serialize.
		/// </summary>
		[Browsable(false)]
		public override int ClassHashCode
		{
			get
			{
				return 9069475;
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

		/// <summary>
		/// The instance and static versions of the extension and display name return the same
		/// strings and should be changed together.
		/// </summary>
		[Browsable(false)]
		public override string FileExtension
		{
			get
			{
				return "global";
			}
		}

		[Browsable(false)]
		public override string DisplayName
		{
			get
			{
				return "Global Settings";
			}
		}

		[Browsable(false)]
		public static int StaticClassHashCode
		{
			get
			{
				return 9069475;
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
				return "global";
			}
		}

		[Browsable(false)]
		public static string StaticDisplayName
		{
			get
			{
				return "Global Settings";
			}
		}
	}
}
