/*
 * Holds one difficulty level's settings (an id, a list of item asset strings, two multipliers, a
 * sort order and two string table ids) and moves them between memory, a binary stream and XML. The
 * binary path writes a header word that packs the class version with the record size, then a class
 * hash, then the members in a fixed order, then the base class data. It then back-patches the size
 * once the record is complete, and loading reads the same sequence and checks version, hash and
 * size. The XML path writes one element per member and reads them back by element name, sending
 * unknown names and the "base" element to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Xml;
using FreeImageAPI;

namespace DRARORO
{
    public class DifficultyDescription : HPSerializable
    {
        /// <summary>
        /// Starts as null, unlike the two string ids below; the XML writer emits null as an empty
        /// element, so it reloads as an empty string.
        /// </summary>
        private string _mId;
        /// <summary>
        /// Replaced by a new empty list whenever it is found null before binary serialization, and
        /// rebuilt wholesale when read from XML.
        /// </summary>
        private SerializableList<string> _mItemAssets = new SerializableList<string>();
        /// <summary>
        /// Both multipliers start at 1.0 on a new object; an XML load that lacks their element
        /// keeps that value.
        /// </summary>
        private float _mItemAwardTimeThresholdMultiplier = 1.0f;
        private float _mMountainClimberDifficultyMultiplier = 1.0f;
        private int _mSortOrder;
        private string _mStringIdDesc = "";
        private string _mStringIdName = "";

        /// <summary>
        /// The instance properties forward to the static ones, so code holding only an
        /// HPSerializable reference still gets this class's identity.
        /// </summary>
        [Browsable(false)]
        public override int ClassHashCode { get { return StaticClassHashCode; } }
        [Browsable(false)]
        public override uint ClassVersion { get { return StaticClassVersion; } }
        [Browsable(false)]
        public override string FileExtension { get { return StaticFileExtension; } }
        [Browsable(false)]
        public override string DisplayName { get { return StaticDisplayName; } }
        /// <summary>
        /// Written right after the header word and compared on load; a record carrying any other
        /// hash fails to load.
        /// </summary>
        [Browsable(false)]
        public static int StaticClassHashCode { get { return -114045401; } }
        /// <summary>
        /// Stored in the top 8 bits of the header word, so it must stay below 256; changing it
        /// makes records written with the old value fail the version check in Serialize.
        /// </summary>
        [Browsable(false)]
        public static uint StaticClassVersion { get { return 3; } }
        [Browsable(false)]
        public static string StaticFileExtension { get { return "difficulty"; } }
        [Browsable(false)]
        public static string StaticDisplayName { get { return "Difficulty Description"; } }

        [PropertySortOrder(0), DisplayName("Id"), Description("Id used to refer to this difficulty.")]
        public string mId { get { return _mId; } set { _mId = value; } }
        /// <summary>
        /// The setter accepts any list, null included; Serialize later replaces null with an empty
        /// list.
        /// </summary>
        [PropertySortOrder(5), FileFilter("Item Descriptions ( *.item )|*.item"), SubAssetProperty(false), DisplayName("Item List"), Description("List of items that are activated when this difficulty is chosen..")]
        public SerializableList<string> mItemAssets { get { return _mItemAssets; } set { _mItemAssets = value; } }
        [PropertySortOrder(6), DisplayName("Item Award Time Threshold Multiplier"), Description("Used to increase chance of better items on more difficult missions.")]
        public float mItemAwardTimeThresholdMultiplier { get { return _mItemAwardTimeThresholdMultiplier; } set { _mItemAwardTimeThresholdMultiplier = value; } }
        [PropertySortOrder(4), DisplayName("Mountain Climber Difficulty Multiplier"), Description("Score multiplier for mob death, based on this difficulty.")]
        public float mMountainClimberDifficultyMultiplier { get { return _mMountainClimberDifficultyMultiplier; } set { _mMountainClimberDifficultyMultiplier = value; } }
        [PropertySortOrder(3), DisplayName("Sort Order"), Description("When displaying the list of all difficulties in a mission where this difficulty should appear.  Skipping numbers is recommended to make future insertions easier.")]
        public int mSortOrder { get { return _mSortOrder; } set { _mSortOrder = value; } }
        [PropertySortOrder(2), DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues"), DisplayName("Description String Id"), Description("String table id for this difficulty's description.")]
        public string mStringIdDesc { get { return _mStringIdDesc; } set { _mStringIdDesc = value; } }
        [PropertySortOrder(1), DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues"), DisplayName("Name String Id"), Description("String table id for this difficulty's name.")]
        public string mStringIdName { get { return _mStringIdName; } set { _mStringIdName = value; } }

        /// <summary>
        /// Reading and writing share this body, selected by save, so the order of the Serialize
        /// calls is the file layout: reordering, adding or removing one changes the format. Each
        /// step runs only while result is still true, so the first failure skips the rest.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool result = true;
            // Start offset of the whole record, header included; used to measure the record and to
            // seek back to the header.
            long position = stream.GetOffset();

            // Serialize class hash and version, and file size
            int classHash = StaticClassHashCode;
            // On save this is a placeholder with size 0, e.g. version 3 gives 0x03000000, and the
            // real size is patched in at the end; on load the next call overwrites it with the
            // stored word.
            uint classVersionAndSize = StaticClassVersion << 24;
            if (result) { result = Serialize(context, stream, save, ref classVersionAndSize); }
            // Top byte: the version read from the file, or the one just written on save.
            uint classSizeInFile = classVersionAndSize >> 24;
            // Low 24 bits: the record size stored in the file; 0 on save.
            uint currentClassSize = classVersionAndSize & 0xffffff;
            if (result) { result = Serialize(context, stream, save, ref classHash); }
            if (!save)
            {
                // A mismatch sets result false, so all member steps are skipped and the size check
                // below then moves the stream past the record.
                if (classSizeInFile != StaticClassVersion || classHash != StaticClassHashCode)
                {
                    result = false;
                }
            }

            ///////////////////////////////////////////////////
            // Serialize members
            if (_mItemAssets == null) { _mItemAssets = new SerializableList<string>(); }

            if (result) { result = Serialize(context, stream, save, ref _mId); }
            if (result) { result = Serialize(context, stream, save, ref _mItemAssets); }
            if (result) { result = Serialize(context, stream, save, ref _mItemAwardTimeThresholdMultiplier); }
            if (result) { result = Serialize(context, stream, save, ref _mMountainClimberDifficultyMultiplier); }
            if (result) { result = Serialize(context, stream, save, ref _mSortOrder); }
            if (result) { result = Serialize(context, stream, save, ref _mStringIdDesc); }
            if (result) { result = Serialize(context, stream, save, ref _mStringIdName); }
            // Base class data follows this class's members inside the same size-counted span.
            if (result) { result = base.Serialize(context, stream, save); }
            ///////////////////////////////////////////////////

            long nextPosition = stream.GetOffset();
            // Includes the header word and hash, since position was taken before them.
            long sizeInFile = nextPosition - position;
            if (save)
            {
                // Packs the real size into the low 24 bits, e.g. version 3 with a 120-byte record
                // gives 0x03000078; the size has to stay below 2^24 bytes for the two fields to
                // stay apart.
                classVersionAndSize = ClassVersion << 24 | (uint)sizeInFile;
                // Rewrites the header in place, then returns to the end so whatever is written
                // next follows this record.
                stream.SeekAbsolute(position);
                Serialize(context, stream, save, ref classVersionAndSize);
                stream.SeekAbsolute(nextPosition);
            }
            if (!save)
            {
                // When the bytes consumed differ from the stored size, as after a version or hash
                // mismatch or a changed layout, the stream is moved to the stored end of the
                // record and the load reports failure.
                if (currentClassSize != sizeInFile)
                {
                    stream.SeekAbsolute(position + currentClassSize);
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Reads or writes a single member by property name with the same encoding as the full
        /// record but no header or size; names this class does not own go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            switch (memberName)
            {
                case "mId": return Serialize(context, stream, save, ref _mId);
                case "mItemAssets": return Serialize(context, stream, save, ref _mItemAssets);
                case "mItemAwardTimeThresholdMultiplier": return Serialize(context, stream, save, ref _mItemAwardTimeThresholdMultiplier);
                case "mMountainClimberDifficultyMultiplier": return Serialize(context, stream, save, ref _mMountainClimberDifficultyMultiplier);
                case "mSortOrder": return Serialize(context, stream, save, ref _mSortOrder);
                case "mStringIdDesc": return Serialize(context, stream, save, ref _mStringIdDesc);
                case "mStringIdName": return Serialize(context, stream, save, ref _mStringIdName);
                default: return base.SerializeMember(context, memberName, stream, save);
            }
        }

        protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch (node.Name)
            {
                // The "base" element wraps the base class members; every child is handed to the
                // base, and one failing child makes the result false while the remaining children
                // are still processed.
                case "base":
                    bool result = true;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        result &= base.SerializeMemberFromXml(context, child);
                    }
                    return result;
                case "mId":
                    mId = node.InnerText;
                    return true;
                case "mItemAssets":
                    // A fresh list replaces the old one, and each child element's text becomes one
                    // entry whatever the child's name.
                    mItemAssets = new SerializableList<string>();
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        mItemAssets.Add(child.InnerText);
                    }
                    return true;
                case "mItemAwardTimeThresholdMultiplier":
                    // float.Parse with no culture uses the current culture, as does ToString in
                    // SerializeToXml; malformed text throws rather than returning false.
                    mItemAwardTimeThresholdMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mMountainClimberDifficultyMultiplier":
                    mMountainClimberDifficultyMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mSortOrder":
                    mSortOrder = int.Parse(node.InnerXml);
                    return true;
                case "mStringIdDesc":
                    mStringIdDesc = node.InnerText;
                    return true;
                case "mStringIdName":
                    mStringIdName = node.InnerText;
                    return true;
                default:
                    return base.SerializeMemberFromXml(context, node);
            }
        }

        /// <summary>
        /// Writes this object as one element named nodeName: base members first in a "base" child,
        /// then one child per member, under the element names SerializeMemberFromXml expects.
        /// </summary>
        protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool result = true;

            // Write opening tag
            context.XmlWriter.WriteStartElement(nodeName);

            // Add reference number attribute
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }

            // result starts true, so the base is always written; if it fails, the members below
            // are still written but false is returned.
            result = result && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mId", mId == null ? "" : mId.ToString());
            // A null or empty list writes no element, so on load the list keeps its prior
            // contents, an empty list on a new object.
            if (mItemAssets != null && mItemAssets.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mItemAssets");
                foreach (var item in mItemAssets)
                {
                    context.XmlWriter.WriteElementString("string", item.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mItemAwardTimeThresholdMultiplier", mItemAwardTimeThresholdMultiplier.ToString());
            context.XmlWriter.WriteElementString("mMountainClimberDifficultyMultiplier", mMountainClimberDifficultyMultiplier.ToString());
            context.XmlWriter.WriteElementString("mSortOrder", mSortOrder.ToString());
            context.XmlWriter.WriteElementString("mStringIdDesc", mStringIdDesc == null ? "" : mStringIdDesc.ToString());
            context.XmlWriter.WriteElementString("mStringIdName", mStringIdName == null ? "" : mStringIdName.ToString());

            // Write closing tag
            context.XmlWriter.WriteEndElement();

            return result;
        }
    }
}
