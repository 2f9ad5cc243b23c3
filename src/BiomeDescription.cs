/*
 * Describes a terrain biome and reads or writes it in binary or XML form. The binary path,
 * Serialize, frames the members between a packed version-and-size header and a class hash, then
 * goes back and fills in the real size once the members are written. SerializeMember reads or
 * writes a single member by name. The XML path writes one element per member, with base class
 * members nested under a base element, and SerializeMemberFromXml reads them back one element at a
 * time. Anything this class does not recognise is passed to the base class.
 */
using System;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

namespace DRARORO
{
	/// <summary>
	/// The instance and static identity values have to agree, because Serialize writes
	/// StaticClassVersion in the placeholder header and ClassVersion in the final one, and on load
	/// it checks against the static version and hash.
	/// </summary>
	public class BiomeDescription : HPSerializable
	{
		// ------------------------------------------------------------------------------------------------
		// Serialization requirements
		// ------------------------------------------------------------------------------------------------
		[System.ComponentModel.Browsable(false)]
		public override int ClassHashCode { get { return 1296377835; } }
		[System.ComponentModel.Browsable(false)]
		public override uint ClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public override string FileExtension { get { return "bio"; } }
		[System.ComponentModel.Browsable(false)]
		public override string DisplayName { get { return "Biome Description"; } }
		[System.ComponentModel.Browsable(false)]
		public static int StaticClassHashCode { get { return 1296377835; } }
		[System.ComponentModel.Browsable(false)]
		public static uint StaticClassVersion { get { return 0; } }
		[System.ComponentModel.Browsable(false)]
		public static string StaticFileExtension { get { return "bio"; } }
		[System.ComponentModel.Browsable(false)]

		public static string StaticDisplayName { get { return "Biome Description"; } }

		// ------------------------------------------------------------------------------------------------
		// Serialized member variables
		// ------------------------------------------------------------------------------------------------
		[DisplayName("Object Distribution Layers")]
		[Description("")]
		[PropertySortOrder(5)]
		public SerializableList<TDOLayerDescription> mDistributionLayers { get { return _mDistributionLayers; } set { _mDistributionLayers = value; } }
		private SerializableList<TDOLayerDescription> _mDistributionLayers = new SerializableList<TDOLayerDescription>();

		[PropertySortOrder(4)]
		[Description("This is the exponent component used for blending textures. Lower values result in softer blends")]
		[DisplayName("Feather Contrast")]
		public float mFeatherContrast { get { return _mFeatherContrast; } set { _mFeatherContrast = value; } }
		private float _mFeatherContrast = 10.0f;

		[FileFilter("Heightfield data (*.r16)|*.r16")]
		[Description("Image with heightfield data.")]
		[PropertySortOrder(0)]
		[DisplayName("Heightfield image filename")]
		[SubAssetProperty(true)]
		public string mHeightfieldName { get { return _mHeightfieldName; } set { _mHeightfieldName = value; } }
		/// <summary>
		/// Has no initializer, so it stays null until it is assigned or loaded.
		/// </summary>
		private string _mHeightfieldName;

		[DisplayName("Height Scale")]
		[PropertySortOrder(2)]
		[Description("Size of the terrain mesh in world units")]
		public float mHeightScale { get { return _mHeightScale; } set { _mHeightScale = value; } }
		private float _mHeightScale = 256.0f;

		[PropertySortOrder(3)]
		[DisplayName("Terrain Channels")]
		[Description("Terrain Channels")]
		public SerializableList<TerrainChannel> mTerrainChannels { get { return _mTerrainChannels; } set { _mTerrainChannels = value; } }
		private SerializableList<TerrainChannel> _mTerrainChannels = new SerializableList<TerrainChannel>(5);

		[DisplayName("World Size")]
		[PropertySortOrder(1)]
		[Description("Size of the terrain mesh in world units")]
		public float mWorldSize { get { return _mWorldSize; } set { _mWorldSize = value; } }
		private float _mWorldSize = 4096.0f;

		/// <summary>
		/// Serializer used for serializing to and from any supported format.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool result = true;

			// Taken before the header, so the recorded size counts the header and hash as well as
			// the members.
			long start = stream.GetOffset();

			int hashID = StaticClassHashCode;
			// The header packs the version into the top 8 bits and the byte size into the low 24.
			// On save the size is zero here and is filled in afterwards.
			UInt32 versAndSize = StaticClassVersion << 24;

			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref versAndSize);

			// These split the header on load: for example, 0x00000040 gives version 0 and an
			// expected size of 64 bytes. On save they hold placeholder values and are not used.
			UInt32 vers = versAndSize >> 24;
			UInt32 expSize = versAndSize & 0x00FFFFFF;

			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref hashID);

			// Check to make sure we have a valid object hash and version 
			// Don't do these checks if we're doing a save
			if (!save)
			{
				// A wrong version or hash marks the read as failed, and every later member step is
				// then skipped because each one checks result first.
				if ((vers != StaticClassVersion) || (hashID != StaticClassHashCode))
				{
					result = false;
				}
			}



			// Handle defaulting of empty objects
			if (mDistributionLayers == null)
                mDistributionLayers = new SerializableList<TDOLayerDescription>();

			// Both lists are replaced with empty ones when null, so the list serializers below
			// never receive a null reference.
			if (mTerrainChannels == null)
                mTerrainChannels = new SerializableList<TerrainChannel>(5);

			// Serialize all members, bail out early on failure
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mDistributionLayers);
			// Members pass through in a fixed order that defines the binary layout, with base
			// class members last. Reordering, adding or removing one shifts where each value sits,
			// so data written before the change would be read into the wrong members.
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mFeatherContrast);
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mHeightfieldName);
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mHeightScale);
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mTerrainChannels);
			if (result)
				result = HPSerializable.Serialize(context, stream, save, ref _mWorldSize);

			if (result)
				result = base.Serialize(context, stream, save);

			long end = stream.GetOffset();
			long fileSize = end - start;

			if (save)
			{
				// Overwrites the placeholder at start with the real size. For example, a 100-byte
				// record gives (0 << 24) | 100 = 100. The stream then returns to end so the next
				// record is written after this one.
				versAndSize = (ClassVersion << 24) | ((UInt32)fileSize);
				stream.SeekAbsolute(start);
				HPSerializable.Serialize(context, stream, save, ref versAndSize);
				stream.SeekAbsolute(end);
			}

			if (!save)
				if ((UInt32)fileSize != expSize)
				{
					// When the bytes consumed differ from the header size, as after a hash
					// mismatch skipped the members, the stream moves to start + expSize so the
					// caller lands after this record, and the read fails.
					stream.SeekAbsolute(start + expSize);
					result = false;
				}

			return result;
		}

		/// <summary>
		/// Reads or writes one member chosen by its property name, using the same helper calls as
		/// Serialize. Names this class does not declare go to the base class, and its result is
		/// returned.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			if (memberName == "mDistributionLayers")
				return HPSerializable.Serialize(context, stream, save, ref _mDistributionLayers);
			if (memberName == "mFeatherContrast")
				return HPSerializable.Serialize(context, stream, save, ref _mFeatherContrast);
			if (memberName == "mHeightfieldName")
				return HPSerializable.Serialize(context, stream, save, ref _mHeightfieldName);
			if (memberName == "mHeightScale")
				return HPSerializable.Serialize(context, stream, save, ref _mHeightScale);
			if (memberName == "mTerrainChannels")
				return HPSerializable.Serialize(context, stream, save, ref _mTerrainChannels);
			if (memberName == "mWorldSize")
				return HPSerializable.Serialize(context, stream, save, ref _mWorldSize);
			return base.SerializeMember(context, memberName, stream, save);
		}

		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			bool result;
			// Handles one child element of this object's node, matched by element name. The base
			// element holds base class members as its children, and their results are ANDed, so
			// one failure makes the element report false while the rest are still read.
			switch (node.Name)
            {
				case "base":
					result = true;
					foreach (XmlNode childNode in node.ChildNodes)
					{
						result &= base.SerializeMemberFromXml(context, childNode);
					}
					break;
                case "mDistributionLayers":
                    {
                        // The existing list is discarded and rebuilt from the child elements, so
                        // the XML replaces the list rather than extending it.
                        mDistributionLayers = new SerializableList<TDOLayerDescription>();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            // A child that deserializes to some other type makes the cast throw
                            // InvalidCastException.
                            mDistributionLayers.Add((TDOLayerDescription)HPSerializable.SerializeObjectFromXml(context, childNode));
                        }
                    }
                    return true;
				case "mFeatherContrast":
					// float.Parse throws on text that is not a number, so a malformed value
					// surfaces as an exception rather than a false result.
					mFeatherContrast = float.Parse(node.InnerXml);
					return true;
				case "mHeightfieldName":
					mHeightfieldName = node.InnerText;
					return true;
				case "mHeightScale":
					mHeightScale = float.Parse(node.InnerXml);
					return true;
                case "mTerrainChannels":
                    {
                        mTerrainChannels = new SerializableList<TerrainChannel>();
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            mTerrainChannels.Add((TerrainChannel)HPSerializable.SerializeObjectFromXml(context, childNode));
                        }
                    }
                    return true;
				case "mWorldSize":
					mWorldSize = float.Parse(node.InnerXml);
					return true;
				default:
					return base.SerializeMemberFromXml(context, node);
			}
			return result;
		}

		/// <summary>
		/// Writes one element named nodeName. An Xref attribute is added only when RefCount exceeds
		/// 1. Base class members come first, inside an element named base, which is the name the
		/// reader expects.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;

			// <foo ...
			context.XmlWriter.WriteStartElement(nodeName);

			// Xref?
			if (RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());



			// Write each member
			success = success && base.SerializeToXml(context, "base");

            // DistributionLayers
            {
                // A null or empty list writes no element at all, so reading the XML back leaves
                // that list as it was.
                if (mDistributionLayers != null && mDistributionLayers.Count > 0)
                {
                    context.XmlWriter.WriteStartElement("mDistributionLayers");
                    // Each item's element is named after its runtime type, not the declared item
                    // type.
                    foreach (TDOLayerDescription obj in mDistributionLayers)
                        SerializeObjectToXml(context, obj, obj.GetType().Name);
                    context.XmlWriter.WriteEndElement();
                }
            }
            // FeatherContrast
            {
                context.XmlWriter.WriteElementString("mFeatherContrast", mFeatherContrast.ToString());
            }
            // HeightfieldName
            {
                // Null is written as an empty element, which reads back as an empty string rather
                // than null.
                context.XmlWriter.WriteElementString("mHeightfieldName", mHeightfieldName == null ? "" : mHeightfieldName);
            }
            // HeightScale
            {
                context.XmlWriter.WriteElementString("mHeightScale", mHeightScale.ToString());
            }
            // TerrainChannels
            {
                if (mTerrainChannels != null && mTerrainChannels.Count > 0)
                {
                    context.XmlWriter.WriteStartElement("mTerrainChannels");
                    foreach (TerrainChannel obj in mTerrainChannels)
                        SerializeObjectToXml(context, obj, obj.GetType().Name);
                    context.XmlWriter.WriteEndElement();
                }
            }
            // WorldSize
            {
                context.XmlWriter.WriteElementString("mWorldSize", mWorldSize.ToString());
            }
			// Closes the element opened for nodeName. success reflects only the base class write.
			context.XmlWriter.WriteEndElement();

			return success;
		}
	}
}
