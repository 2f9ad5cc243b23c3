/*
 * Describes one terrain texture channel: three file names for the mask, diffuse and normal images,
 * plus a displacement scale and a tile size. It saves and loads them in binary or XML form through
 * the HPSerializable hooks. Serialize writes a header word that packs the version with the record
 * size, then a class hash code, then the fields in alphabetical order and then the base class, and
 * back-patches the size on save. SerializeMember serves a single field by name. In XML, strings
 * are stored as element text, and a null name is written as an empty element.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	/// <summary>
	/// The binary paths read and write the backing fields by ref; the XML load assigns through the
	/// properties.
	/// </summary>
	public class TerrainChannel : HPSerializable
	{
		// Members added/changed in version 0 of format
		private string _mDiffuseFilename = null;
		[FileFilterAttribute("Common Image Formats" + "|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" + "PS3 Graphics Texture Format (*.gtf)|*.gtf|" + "Portable Network Graphic (*.png)|*.png|" + "Direct Draw Surface (*.dds)|*.dds|" + "Targa (*.tga)|*.tga|" + "JPEG (*.jpg)|*.jpg|" + "TIFF (*.tiff)|*.tiff|" + "ALL (*.*)|*.*")]
		[SubAssetProperty(true)]
		[DisplayName("Diffuse Map"), Description("File name of the diffuse texture map used by the terrain shader."), PropertySortOrder(1)]
		public string mDiffuseFilename { get { return _mDiffuseFilename; } set { _mDiffuseFilename = value; } }

		/// <summary>
		/// Also holds 0 or a negative value, since nothing here checks the sign.
		/// </summary>
		private float _mDisplacementScale = 1.0f;
		[SliderRangeAttribute(-10, 10, 1)]
		[DisplayName("Displacement scale factor"), Description("Scales the displacement channel (alpha) of the diffuse texture for texture masking."), PropertySortOrder(4)]
		public float mDisplacementScale { get { return _mDisplacementScale; } set { _mDisplacementScale = value; } }

		/// <summary>
		/// Declared third but shown first by PropertySortOrder(0); the binary and XML code handle
		/// the fields in alphabetical order instead.
		/// </summary>
		private string _mMaskFileName = null;
		[FileFilterAttribute("Mask image format (*.mask)|*.mask")]
		[SubAssetProperty(true)]
		[DisplayName("Mask File"), Description("File name of the image file defining where this channel is visible."), PropertySortOrder(0)]
		public string mMaskFileName { get { return _mMaskFileName; } set { _mMaskFileName = value; } }

		private string _mNormalFilename = null;
		[FileFilterAttribute("Common Image Formats" + "|*.png;*.tga;*.jpg;*.tiff;*.cubdds;*.3dds;*.dds|" + "PS3 Graphics Texture Format (*.gtf)|*.gtf|" + "Portable Network Graphic (*.png)|*.png|" + "Direct Draw Surface (*.dds)|*.dds|" + "Targa (*.tga)|*.tga|" + "JPEG (*.jpg)|*.jpg|" + "TIFF (*.tiff)|*.tiff|" + "ALL (*.*)|*.*")]
		[SubAssetProperty(true)]
		[DisplayName("Normal Map"), Description("File name of the normal maps used by the terrain shader."), PropertySortOrder(2)]
		public string mNormalFilename { get { return _mNormalFilename; } set { _mNormalFilename = value; } }

		/// <summary>
		/// Default tile size is 64 world units when nothing is loaded over it.
		/// </summary>
		private float _mTileSize = 64.0f;
		[DisplayName("TileSize"), Description("This specifies the size of terrain textures in world units."), PropertySortOrder(3)]
		public float mTileSize { get { return _mTileSize; } set { _mTileSize = value; } }


		// HPBase virtual functions
		[Browsable(false)]
		public override int    ClassHashCode { get { return TerrainChannel.StaticClassHashCode; } }
		[Browsable(false)]
		public override uint   ClassVersion  { get { return TerrainChannel.StaticClassVersion;  } }
		[Browsable(false)]
		public override string FileExtension { get { return TerrainChannel.StaticFileExtension; } }
		[Browsable(false)]
		public override string DisplayName   { get { return TerrainChannel.StaticDisplayName;   } }

		// Static versions of above for easy access
		[Browsable(false)]
		public static int    StaticClassHashCode { get { return -1601769175; } }
		/// <summary>
		/// A change here makes Serialize reject records saved with the old version, because the
		/// loaded top 8 bits are compared against this.
		/// </summary>
		[Browsable(false)]
		public static uint   StaticClassVersion  { get { return 0; } }
		[Browsable(false)]
		public static string StaticFileExtension { get { return ""; } }
		[Browsable(false)]
		public static string StaticDisplayName   { get { return ""; } }


		// Virtual function overloads
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			// Cleared by the first failing step, and every later guarded step is then skipped.
			bool success = true;

			// Make note of current stream offset for possible use later
			long startStreamOffset = stream.GetOffset();

			// Class info
			int  inClassHashCode = TerrainChannel.StaticClassHashCode;
			// The size part stays 0 until the save path patches it in after writing.
			uint inClassVersion  = TerrainChannel.StaticClassVersion << 24;

			// Class version and size
			if(success) success &= Serialize(context, stream, save, ref inClassVersion);
			// For example, a header of 0x00000064 gives version 0 and size 100, the bytes the
			// record should occupy.
			uint inVersion     = inClassVersion >> 24;
			uint inSize        = inClassVersion & ((1<<24) - 1);

			// Class hash code
			if(success) success &= Serialize(context, stream, save, ref inClassHashCode);

			// Validation
			if(!save)
			{
				// Version mismatch - fail
				if(inVersion != TerrainChannel.StaticClassVersion)
					success = false;
				
				// Hash code mismatch - fail
				if(inClassHashCode != TerrainChannel.StaticClassHashCode)
					success = false;
			}

			// Members
			if(success) success &= Serialize(context, stream, save, ref _mDiffuseFilename);
			// The strings and floats interleave in alphabetical order; the reader must follow the
			// same order to stay aligned.
			if(success) success &= Serialize(context, stream, save, ref _mDisplacementScale);
			if(success) success &= Serialize(context, stream, save, ref _mMaskFileName);
			if(success) success &= Serialize(context, stream, save, ref _mNormalFilename);
			if(success) success &= Serialize(context, stream, save, ref _mTileSize);

			// Base class
			if(success) success &= base.Serialize(context, stream, save);
			
			// Make note of current stream offset
			long endStreamOffset = stream.GetOffset();
			// Covers the whole record, from just before the header to the end of the base data.
			long serializedSize = endStreamOffset - startStreamOffset;
			
			// Save class version, size, and seek back to end
			if(save)
			{
				// A 100-byte record yields 0 << 24 | 100 = 100, which is written at the start
				// before the stream returns to the end.
				inClassVersion = ClassVersion << 24 | (uint)serializedSize;
				stream.SeekAbsolute(startStreamOffset);
				Serialize(context, stream, save, ref inClassVersion);
				stream.SeekAbsolute(endStreamOffset);
			}
		
			// Advance to next serialized member if needed due to version change
			if(!save)
			{
				// When the header check fails, the fields are not read and the sizes differ, so
				// the stream jumps to the end of the stored record and the load fails.
				if((long)inSize != serializedSize)
				{
					stream.SeekAbsolute(startStreamOffset + inSize);
					success = false;
				}
			}

			// Done
			return success;
		}

		// HPBase virtual serialize member function
		public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
		{
			// The member name must match exactly, including case.
			if(memberName == "mDiffuseFilename")
				return Serialize(context, stream, save, ref _mDiffuseFilename);

			if(memberName == "mDisplacementScale")
				return Serialize(context, stream, save, ref _mDisplacementScale);

			if(memberName == "mMaskFileName")
				return Serialize(context, stream, save, ref _mMaskFileName);

			if(memberName == "mNormalFilename")
				return Serialize(context, stream, save, ref _mNormalFilename);

			if(memberName == "mTileSize")
				return Serialize(context, stream, save, ref _mTileSize);
			
			return base.SerializeMember(context, memberName, stream, save);
		}

		// Xml serialization
		protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
		{
			string name = node.Name;
			switch(name)
			{
			case "base":
			{
				bool success = true;
				// Keeps going after a child fails, so every child under "base" is applied.
				foreach(XmlNode childNode in node.ChildNodes)
					success &= base.SerializeMemberFromXml(context, childNode);
				return success;
			}
			case "mDiffuseFilename":
				// InnerText decodes anything the writer escaped, such as & in a path. An empty
				// element gives "" rather than null, so a null name comes back as "" after an XML
				// round trip.
				mDiffuseFilename = node.InnerText;
				return true;
			case "mDisplacementScale":
				// Uses float.Parse with the current culture, matching ToString below; non-numeric
				// text throws.
				mDisplacementScale = float.Parse(node.InnerXml);
				return true;
			case "mMaskFileName":
				mMaskFileName = node.InnerText;
				return true;
			case "mNormalFilename":
				mNormalFilename = node.InnerText;
				return true;
			case "mTileSize":
				mTileSize = float.Parse(node.InnerXml);
				return true;
			default:
				return base.SerializeMemberFromXml(context, node);
			}
		}
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool success = true;

			// Write node start and attributes
			context.XmlWriter.WriteStartElement(nodeName);
			// Xref appears only for objects with more than one reference.
			if(RefCount > 1)
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			
			// Base
			success = success && base.SerializeToXml(context, "base");

			// Members
			context.XmlWriter.WriteElementString("mDiffuseFilename", (mDiffuseFilename == null) ? "" : mDiffuseFilename);
			context.XmlWriter.WriteElementString("mDisplacementScale", mDisplacementScale.ToString());
			context.XmlWriter.WriteElementString("mMaskFileName", (mMaskFileName == null) ? "" : mMaskFileName);
			context.XmlWriter.WriteElementString("mNormalFilename", (mNormalFilename == null) ? "" : mNormalFilename);
			context.XmlWriter.WriteElementString("mTileSize", mTileSize.ToString());

			// End node
			context.XmlWriter.WriteEndElement();
			return success;
		}
	};
}
