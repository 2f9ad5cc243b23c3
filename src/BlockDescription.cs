/*
 * Holds the editable settings of one block type and moves them between objects, a binary HPStream
 * and XML. The public properties wrap private fields and carry component-model attributes that
 * order, label and hide them in a property grid. Serialize reads or writes the whole object as a
 * framed block: a header word packing version and size, a hash check, every field in alphabetical
 * order and then the base class. SerializeMember does the same for one named field. SerializeToXml
 * and SerializeMemberFromXml use one element per field, with a nested base element for the parent
 * class.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.Xml;
#endregion
#region Namespace Declaration
namespace DRARORO
{
	#region Class
	/// <summary>
	/// Saving and loading must list fields in the same order. A new field needs a case in all four
	/// serialization methods and a new value in both version properties, so data in the old layout
	/// fails the version check.
	/// </summary>
	public class BlockDescription : HPSerializable
	{
		#region Public Serialized Members
		/// <summary>
		/// Browsable(false) hides this from the property grid, but it is still written and read by
		/// the binary and XML serializers.
		/// </summary>
		[PropertySortOrder(0),
		Browsable(false)]
		public uint mId { get { return _mId; } set { this._mId = value; } }
		
		[PropertySortOrder(1),
		Description("String table entry for the friendly name of this block."),
		DisplayName("Localized Name")]
		public string mNameLocalized { get { return _mNameLocalized; } set { this._mNameLocalized = value; } }

		[PropertySortOrder(2),
		Description("Block is not available for placement through the editor."),
		DisplayName("Hide In Editor")]
		public bool mHideInEditor { get { return _mHideInEditor; } set { this._mHideInEditor = value; } }
		
		[PropertySortOrder(3),
		Description("Model is only visible and enabled when viewing in editor mode."),
		DisplayName("Editor Only Mid")]
		public bool mIsEditorOnlyMid { get { return _mIsEditorOnlyMid; } set { this._mIsEditorOnlyMid = value; } }
		
		/// <summary>
		/// SubAssetProperty and FileFilter mark this as a path to a .mid asset. The filter string
		/// uses the description|pattern form of file dialogs.
		/// </summary>
		[SubAssetProperty(true),
		FileFilter("Model Instance Description ( *.mid )|*.mid"),
		Description("Model Instance Description asset to use for the block."),
		DisplayName("Block Mid Asset Name"),
		PropertySortOrder(4)]
		public string mBlockMidAssetName { get { return _mBlockMidAssetName; } set { this._mBlockMidAssetName = value; } }

		[SubAssetProperty(true),
		FileFilter("Image File ( *.png )|*.png"),
		Description("Block thumbnail used by the editor for the block window."),
		DisplayName("Block Editor Thumbnail"),
		PropertySortOrder(5)]
		public string mBlockEditorThumbnail { get { return _mBlockEditorThumbnail; } set{ this._mBlockEditorThumbnail = value; } }

		/// <summary>
		/// EditAsFlags asks the editor for a flag picker. The value starts as Decorative through
		/// its backing field.
		/// </summary>
		[Description("Bit field of attributes this block can have."),
		DisplayName("Attribute Flags"),
		PropertySortOrder(6),
		EditAsFlags]
		public BlockAttributeFlags mAttributeFlags { get { return _mAttributeFlags; } set{ this._mAttributeFlags = value; } }
		
		[Description("Bone name that auras should attach to."),
		DisplayName("Aura Bone Attachment"),
		PropertySortOrder(7)]
		public string mAuraBoneAttachment { get { return _mAuraBoneAttachment; } set { this._mAuraBoneAttachment = value; } }
		
		/// <summary>
		/// Each HPVector3 is the offset of one voxel the block fills. Serialize replaces a null
		/// list with an empty one before using it.
		/// </summary>
		[Description("Array of vector offsets that define the voxels occupied by the block."),
		DisplayName("Grid Voxels"),
		PropertySortOrder(8)]
		public SerializableList<HPVector3> mGridVoxels { get { return _mGridVoxels; } set { this._mGridVoxels = value; } }
		
		[Description("Key/value pairs mapping a generic event to a specific event for this tower type."),
		DisplayName("EventMap"),
		PropertySortOrder(9)]
		public SerializableList<HPStringPair> mEventMap { get { return _mEventMap; } set { this._mEventMap = value; } }
		
		[Description("Strings that this block should have associated with it (used for editor filtering)"),
		DisplayName("String Tags"),
		PropertySortOrder(10)]
		public string mStringTags { get { return _mStringTags; } set { this._mStringTags = value; } }
		
		[Description("An animation in this bucket will start automatically on load."),
		DisplayName("Auto-Start Animation Bucket Name"),
		PropertySortOrder(11)]
		public string mOnLoadAnimationBucketName { get { return _mOnLoadAnimationBucketName; } set { this._mOnLoadAnimationBucketName = value; } }
		
		[Description("Set if animation is ambient animation that should be restarted."),
		DisplayName("Restart animation on reload"),
		PropertySortOrder(12)]
		public bool mRestartOnReload { get { return _mRestartOnReload; } set { this._mRestartOnReload = value; } }
		#endregion Public Serialized Members
		
		#region Private Members
		/// <summary>
		/// These are backing fields because the serializers pass them by ref, and a C# property
		/// cannot be passed by ref.
		/// </summary>
		private uint _mId;
		private string _mNameLocalized;
		private bool _mHideInEditor;
		private bool _mIsEditorOnlyMid;
		private string _mBlockMidAssetName;
		private string _mBlockEditorThumbnail;
		/// <summary>
		/// Flags start as Decorative, both lists start empty and tags start as an empty string. The
		/// other strings start null and are written to XML as empty elements.
		/// </summary>
		private BlockAttributeFlags _mAttributeFlags = BlockAttributeFlags.Decorative;
		private string _mAuraBoneAttachment;
		private SerializableList<HPVector3> _mGridVoxels = new SerializableList<HPVector3>();
		private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
		private string _mStringTags = "";
		private string _mOnLoadAnimationBucketName;
		private bool _mRestartOnReload;
		#endregion Private Members
		
		#region Static Attributes
		/// <summary>
		/// The static copies give the class identity without an instance. They must match the
		/// overrides below, because Serialize writes the header with ClassVersion but checks it
		/// against StaticClassVersion.
		/// </summary>
		[Browsable(false)]
		public static int StaticClassHashCode { get { return -1359214645; } }
		[Browsable(false)]
		public static uint StaticClassVersion { get { return 5; } }
		[Browsable(false)]
		public static string StaticFileExtension { get { return "block"; } }
		[Browsable(false)]
		public static string StaticDisplayName { get { return "Block Description"; } }
		#endregion Static Attributes
		
		#region Dynamic Attributes
		[Browsable(false)]
		public override int ClassHashCode { get { return -1359214645; } }
		[Browsable(false)]
		public override uint ClassVersion { get { return 5; } }
		[Browsable(false)]
		public override string FileExtension { get { return "block"; } }
		[Browsable(false)]
		public override string DisplayName { get { return "Block Description"; } }
		#endregion Dynamic Attributes

		#region Serialize Function
		/// <summary>
		/// Frames the object as header, hash, fields and base. With save true it writes the block
		/// and then patches the header; with save false it reads into the fields. Returns false on
		/// a failed field, on a version or hash mismatch, or when the stored size differs from the
		/// bytes read.
		/// </summary>
		protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
		{
			bool retVal = true;
			// The header word is written at this offset. The stored size is measured from here, so
			// it counts the header and hash as well.
			long blockStart = stream.GetOffset();
			int hashCode = StaticClassHashCode;
			// On save this writes a placeholder with size zero, which is patched once the block
			// length is known. On load the stored word overwrites it.
			uint classVersionAndSize = (StaticClassVersion<<24);
			if (retVal) { retVal = Serialize(context, stream, save, ref classVersionAndSize); }
			// The top 8 bits are the version and the low 24 bits the size. A stored 0x050000C8
			// splits into version 5 and size 200.
			uint classVersion = (classVersionAndSize >> 24);
			uint classSize = (classVersionAndSize & 0x00FFFFFF);
			if (retVal) { retVal = Serialize(context, stream, save, ref hashCode); }
			// A mismatch only sets retVal, which skips every later field read. The size check at
			// the end then moves the stream past the whole stored block.
			if (!save)
			{
				if (classVersion != StaticClassVersion) { retVal = false; }
				if (hashCode != StaticClassHashCode) { retVal = false; }
			}
			
			// Lists are made non-null before the list serializers receive them by ref.
			if (this._mEventMap == null) { this._mEventMap = new SerializableList<HPStringPair>(); }	
			if (this._mGridVoxels == null) { this._mGridVoxels = new SerializableList<HPVector3>(); }
			// Fields go in alphabetical order of member name. Save and load share this one
			// sequence, so reordering it makes data written with the old order unreadable.
			if (retVal) { retVal = Serialize<BlockAttributeFlags>(context, stream, save, ref this._mAttributeFlags); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mAuraBoneAttachment); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mBlockEditorThumbnail); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mBlockMidAssetName); }
			if (retVal) { retVal = Serialize<HPStringPair>(context, stream, save, ref this._mEventMap); }
			if (retVal) { retVal = Serialize<HPVector3>(context, stream, save, ref this._mGridVoxels); }
			if (retVal) { retVal = Serialize<bool>(context, stream, save, ref this._mHideInEditor); }
			if (retVal) { retVal = Serialize<uint>(context, stream, save, ref this._mId); }
			if (retVal) { retVal = Serialize<bool>(context, stream, save, ref this._mIsEditorOnlyMid); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mNameLocalized); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mOnLoadAnimationBucketName); }
			if (retVal) { retVal = Serialize<bool>(context, stream, save, ref this._mRestartOnReload); }
			if (retVal) { retVal = Serialize(context, stream, save, ref this._mStringTags); }
			// The parent class part comes last, inside the same size-framed block.
			if (retVal) { retVal = base.Serialize(context, stream, save); }
			
			long blockEnd = stream.GetOffset();
			long blockSize = blockEnd - blockStart;
			if (save)
			{
				// Patches the real size into the header. A 200-byte block gives (5 << 24) | 200 =
				// 0x050000C8. A size of 2^24 bytes or more would overlap the version bits, so a
				// block must stay under 16 MiB.
				classVersionAndSize = (ClassVersion << 24) | (uint)blockSize;
				// Seeks back, rewrites the header in place, then returns to the end so later
				// writes follow this block.
				stream.SeekAbsolute(blockStart);
				Serialize(context, stream, save, ref classVersionAndSize);
				stream.SeekAbsolute(blockEnd);
			}
			
			// On load, a size mismatch moves the stream to blockStart + classSize, the stored end
			// of the block, so the caller can continue with the data after it. This includes a
			// mismatch caused by an early failure.
			if ((!save) && (classSize != blockSize))
			{
				stream.SeekAbsolute(blockStart + classSize);
				retVal = false;
			}
			return retVal;
		}
		#endregion Serialize Function

		#region Member-By-Member Serialization Function
		/// <summary>
		/// Reads or writes one field by member name, with no header. Names not listed here,
		/// including misspelled ones, go to the base class, and its result is returned.
		/// </summary>
		public override bool SerializeMember(HPSerializationContext context, String memberName, HPStream stream, bool save)
		{
			bool retVal = false;
			switch (memberName)
			{
				case "mAttributeFlags":
				{
					retVal = HPSerializable.Serialize<DRARORO.BlockAttributeFlags>(context, stream, save, ref this._mAttributeFlags);
					break;
				}
				case "mAuraBoneAttachment":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mAuraBoneAttachment);
					break;
				}
				case "mBlockEditorThumbnail":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mBlockEditorThumbnail);
					break;
				}
				case "mBlockMidAssetName":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mBlockMidAssetName);
					break;
				}
				case "mEventMap":
				{
					retVal = HPSerializable.Serialize<DRARORO.HPStringPair>(context, stream, save, ref this._mEventMap);
					break;
				}
				case "mGridVoxels":
				{
					retVal = HPSerializable.Serialize<DRARORO.HPVector3>(context, stream, save, ref this._mGridVoxels);
					break;
				}
				case "mHideInEditor":
				{
					retVal = HPSerializable.Serialize<bool>(context, stream, save, ref this._mHideInEditor);
					break;
				}
				case "mId":
				{
					retVal = HPSerializable.Serialize<uint>(context, stream, save, ref this._mId);
					break;
				}
				case "mIsEditorOnlyMid":
				{
					retVal = HPSerializable.Serialize<bool>(context, stream, save, ref this._mIsEditorOnlyMid);
					break;
				}
				case "mNameLocalized":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mNameLocalized);
					break;
				}
				case "mOnLoadAnimationBucketName":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mOnLoadAnimationBucketName);
					break;
				}
				case "mRestartOnReload":
				{
					retVal = HPSerializable.Serialize<bool>(context, stream, save, ref this._mRestartOnReload);
					break;
				}
				case "mStringTags":
				{
					retVal = HPSerializable.Serialize(context, stream, save, ref this._mStringTags);
					break;
				}
				default:
				{
					retVal = base.SerializeMember(context, memberName, stream, save);
					break;
				}
			}
			return retVal;
		}		

		#endregion Member-By-Member Serialization Function

		#region XML Serialization Functions
		/// <summary>
		/// Applies one child element of the object's XML node. A base element forwards each of its
		/// children to the parent class and returns true only if all of them succeed. Lists are
		/// replaced wholesale, not merged. Enum, bool and uint values use the library Parse
		/// methods, which throw on malformed text rather than returning false.
		/// </summary>
		protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
		{
			bool retVal = false;
			switch (node.Name)
			{
				case "base":
				{
					retVal = true;
					foreach (XmlNode inode in node.ChildNodes)
					{
						retVal &= base.SerializeMemberFromXml(context, inode);
					}
					break;
				}
				case "mAttributeFlags":
				{
					// Parses the name text that SerializeToXml writes through ToString, for
					// example Decorative.
					mAttributeFlags = (BlockAttributeFlags)Enum.Parse(typeof(BlockAttributeFlags), node.InnerXml);
					retVal = true;
					break;
				}
				case "mAuraBoneAttachment":
				{
					mAuraBoneAttachment = node.InnerText;
					retVal = true;
					break;
				}
				case "mBlockEditorThumbnail":
				{
					mBlockEditorThumbnail = node.InnerText;
					retVal = true;
					break;
				}
				case "mBlockMidAssetName":
				{
					mBlockMidAssetName = node.InnerText;
					retVal = true;
					break;
				}
				case "mEventMap":
				{
					// Each child is built by SerializeObjectFromXml and then cast. If it returns
					// an object of another type, the cast throws.
					mEventMap = new SerializableList<HPStringPair>();
					foreach (XmlNode inode in node.ChildNodes)
					{
						mEventMap.Add((HPStringPair)HPSerializable.SerializeObjectFromXml(context, inode, null));
					}
					retVal = true;
					break;
				}
				case "mGridVoxels":
				{
					mGridVoxels = new SerializableList<HPVector3>();
					foreach (XmlNode inode in node.ChildNodes)
					{
						mGridVoxels.Add((HPVector3)HPSerializable.SerializeObjectFromXml(context, inode, null));
					}
					retVal = true;
					break;
				}
				case "mHideInEditor":
				{
					// Accepts the True/False text that bool.ToString writes.
					mHideInEditor = bool.Parse(node.InnerXml);
					retVal = true;
					break;
				}
				case "mId":
				{
					mId = uint.Parse(node.InnerXml);
					retVal = true;
					break;
				}
				case "mIsEditorOnlyMid":
				{
					mIsEditorOnlyMid = bool.Parse(node.InnerXml);
					retVal = true;
					break;
				}
				case "mNameLocalized":
				{
					mNameLocalized = node.InnerText;
					retVal = true;
					break;
				}
				case "mOnLoadAnimationBucketName":
				{
					mOnLoadAnimationBucketName = node.InnerText;
					retVal = true;
					break;
				}
				case "mRestartOnReload":
				{
					mRestartOnReload = bool.Parse(node.InnerXml);
					retVal = true;
					break;
				}
				case "mStringTags":
				{
					mStringTags = node.InnerText;
					retVal = true;
					break;
				}
				default:
				{
					retVal = base.SerializeMemberFromXml(context, node);
					break;
				}
			}
			return retVal;
		}	
		/// <summary>
		/// Writes one element named nodeName, holding the base part and then one child per field in
		/// the same alphabetical order as the binary form. Null strings are written as empty
		/// elements, so they load back as empty strings, not null. Null or empty lists are left
		/// out, and on load the field then keeps its current value.
		/// </summary>
		protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
		{
			bool retVal = true;
			context.XmlWriter.WriteStartElement(nodeName);
			// Only objects with more than one reference get an Xref attribute.
			if (RefCount > 1)
			{
				context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
			}
			// retVal reflects only the base part; the field writes below do not report failure.
			retVal = retVal && base.SerializeToXml(context, "base");
			context.XmlWriter.WriteElementString("mAttributeFlags", this.mAttributeFlags.ToString());
			context.XmlWriter.WriteElementString("mAuraBoneAttachment", (this.mAuraBoneAttachment == null) ? "" : this.mAuraBoneAttachment);
			context.XmlWriter.WriteElementString("mBlockEditorThumbnail", (this.mBlockEditorThumbnail == null) ? "" : this.mBlockEditorThumbnail);
			context.XmlWriter.WriteElementString("mBlockMidAssetName", (this.mBlockMidAssetName == null) ? "" : this.mBlockMidAssetName);
			if (this.mEventMap != null && this.mEventMap.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mEventMap");
				foreach (HPStringPair val in this.mEventMap)
				{
					HPSerializable.SerializeObjectToXml(context, val, val.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			if (this.mGridVoxels != null && this.mGridVoxels.Count > 0)
			{
				context.XmlWriter.WriteStartElement("mGridVoxels");
				foreach (HPVector3 val in this.mGridVoxels)
				{
					HPSerializable.SerializeObjectToXml(context, val, val.GetType().Name);
				}
				context.XmlWriter.WriteEndElement();
			}
			context.XmlWriter.WriteElementString("mHideInEditor", this.mHideInEditor.ToString());
			context.XmlWriter.WriteElementString("mId", this.mId.ToString());
			context.XmlWriter.WriteElementString("mIsEditorOnlyMid", this.mIsEditorOnlyMid.ToString());
			context.XmlWriter.WriteElementString("mNameLocalized", (this.mNameLocalized == null) ? "" : this.mNameLocalized);
			context.XmlWriter.WriteElementString("mOnLoadAnimationBucketName", (this.mOnLoadAnimationBucketName == null) ? "" : this.mOnLoadAnimationBucketName);
			context.XmlWriter.WriteElementString("mRestartOnReload", this.mRestartOnReload.ToString());
			context.XmlWriter.WriteElementString("mStringTags", (this.mStringTags == null) ? "" : this.mStringTags);
			context.XmlWriter.WriteEndElement();
			return retVal;
		}
		#endregion XML Serialization Functions
	}
#endregion
}
#endregion
