/*
 * Defines three asset types derived from HPSerializable, each with two storage paths that share
 * its private fields. The binary path, Serialize, writes a header and then a class hash code. The
 * header holds the class version in its top byte and the block length in its low 24 bits. Then
 * come the fields in a fixed order and the base class data, and the header is patched with the
 * true length once saving ends. Loading checks version, hash and length; on a mismatch it seeks
 * past the block and returns false. SerializeMember reads or writes one field by property name,
 * and the XML path writes one element per field and reads them back child by child through
 * SerializeMemberFromXml.
 */
namespace DRARORO
{
    /// <summary>
    /// Describes one loadout: an id, name and description string-table ids, a sort position, flags,
    /// and, for commanders and for items, a restriction scope plus a list of string entries. Each
    /// value lives in a private backing field that the binary and XML methods read and write.
    /// </summary>
    public class LoadoutDescription : HPSerializable
    {
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1055923356; }
        }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            get { return 1; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return "loadout"; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return "Loadout Description"; }
        }

        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return -1055923356; }
        }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 1; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension
        {
            get { return "loadout"; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName
        {
            get { return "Loadout Description"; }
        }

        /// <summary>
        /// Nothing in this class ties this list to mCommanderRestriction; the binary and XML code
        /// store both independently, and neither reads the scope to decide whether the list is
        /// used.
        /// </summary>
        [System.ComponentModel.DisplayName("Restricted Commander List")]
        [SubAssetProperty(false)]
        [FileFilter("Commander Descriptions ( *.commander )|*.commander")]
        [System.ComponentModel.Description("List of commanders that the player is restricted to choosing from.")]
        [PropertySortOrder(6)]
        public SerializableList<string> mCommanderAssets
        {
            get { return _mCommanderAssets; }
            set { this._mCommanderAssets = value; }
        }

        [System.ComponentModel.DisplayName("Commander Restriction Scope")]
        [System.ComponentModel.Description("Allow all commanders or restrict to the list below.")]
        [PropertySortOrder(5)]
        public LoadoutRestriction mCommanderRestriction
        {
            get { return _mCommanderRestriction; }
            set { this._mCommanderRestriction = value; }
        }

        [EditAsFlags]
        [PropertySortOrder(4)]
        [System.ComponentModel.DisplayName("Loadout Flags")]
        [System.ComponentModel.Description("Flags to denote special attributes associated with this loadout.")]
        public LoadoutFlags mFlags
        {
            get { return _mFlags; }
            set { this._mFlags = value; }
        }

        [System.ComponentModel.Description("Id used to refer to this loadout.")]
        [System.ComponentModel.DisplayName("Id")]
        [PropertySortOrder(0)]
        public string mId
        {
            get { return _mId; }
            set { this._mId = value; }
        }

        [PropertySortOrder(8)]
        [SubAssetProperty(false)]
        [System.ComponentModel.DisplayName("Restricted Item List")]
        [System.ComponentModel.Description("List of items that the player is restricted to choosing from.")]
        [FileFilter("Item Descriptions ( *.item )|*.item")]
        public SerializableList<string> mItemAssets
        {
            get { return _mItemAssets; }
            set { this._mItemAssets = value; }
        }

        /// <summary>
        /// Stored separately from mItemAssets, like the commander pair above; no code here checks
        /// that scope and list agree.
        /// </summary>
        [System.ComponentModel.DisplayName("Item Restriction Scope")]
        [System.ComponentModel.Description("Allow all items or restrict to the list below.")]
        [PropertySortOrder(7)]
        public LoadoutRestriction mItemRestriction
        {
            get { return _mItemRestriction; }
            set { this._mItemRestriction = value; }
        }

        /// <summary>
        /// Stored as a plain int with no range check; XML reads it back with int.Parse, so only a
        /// numeric value round-trips.
        /// </summary>
        [System.ComponentModel.DisplayName("Sort Order")]
        [System.ComponentModel.Description("When displaying the list of all loadouts in a mission where this loadout should appear.  Skipping numbers is recommended to make future insertions easier.")]
        [PropertySortOrder(3)]
        public int mSortOrder
        {
            get { return _mSortOrder; }
            set { this._mSortOrder = value; }
        }

        [System.ComponentModel.DisplayName("Description String Id")]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [System.ComponentModel.Description("String table id for this loadout's description.")]
        [PropertySortOrder(2)]
        public string mStringIdDesc
        {
            get { return _mStringIdDesc; }
            set { this._mStringIdDesc = value; }
        }

        [System.ComponentModel.DisplayName("Name String Id")]
        [DropDownListFunctionWithFallback("AMP.FormMain", "DG2Editor.MainForm", "GetStringTableValues")]
        [System.ComponentModel.Description("String table id for this loadout's name.")]
        [PropertySortOrder(1)]
        public string mStringIdName
        {
            get { return _mStringIdName; }
            set { this._mStringIdName = value; }
        }

        #region Definitions

        /// <summary>
        /// Lists start empty rather than null. Serialize also recreates them if a setter assigned
        /// null, so the binary path has a list to fill or write.
        /// </summary>
        private SerializableList<string> _mCommanderAssets = new SerializableList<string>();
        private LoadoutRestriction _mCommanderRestriction;
        private LoadoutFlags _mFlags;
        /// <summary>
        /// _mId starts null, unlike the two string ids below; the XML writer emits an empty element
        /// for null, so after an XML round trip it reads back as an empty string.
        /// </summary>
        private string _mId;
        private SerializableList<string> _mItemAssets = new SerializableList<string>();
        private LoadoutRestriction _mItemRestriction;
        private int _mSortOrder;
        private string _mStringIdDesc = "";
        private string _mStringIdName = "";

        #endregion

        #region Persistence

        /// <summary>
        /// Writes or reads this object's whole binary block; save chooses the direction, and every
        /// field goes through a ref call so one sequence of steps serves both.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            // Offset of the header; used to compute the block length and to seek back, either for
            // the header rewrite on save or for skipping the block on load.
            long blockStart = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            // Placeholder header with the version in bits 24-31 and length 0 in bits 0-23. On save
            // it is written first and patched at the end; on load the call below overwrites it
            // with the stored header.
            uint versionAndLength = StaticClassVersion << 24;
            if (success)
                success = Serialize(context, stream, save, ref versionAndLength);
            // Split the header. Example: a stored value of 0x0100012C gives version 1 and a block
            // length of 0x12C = 300 bytes, counted from blockStart and so including the header
            // itself.
            uint classId = (versionAndLength >> 24);
            uint blockLength = versionAndLength & 0xFFFFFF;
            if (success)
                success = Serialize(context, stream, save, ref classHashCode);
            // On a version or hash mismatch success turns false, which skips every field read
            // below and the base call, leaving the object's current values in place; the length
            // check at the end then seeks to the block's stored end.
            if ((save == false) && ((classId != StaticClassVersion) | (classHashCode != StaticClassHashCode)))
                success = false;
            // Recreate null lists before the field calls so the ref arguments below hand over a
            // list to fill or write.
            if (_mCommanderAssets == null) _mCommanderAssets = new SerializableList<string>();
            if (_mItemAssets == null) _mItemAssets = new SerializableList<string>();
            // Fields go in a fixed order, alphabetical by member name, followed by the base class
            // data. Load reads in the same order, so reordering, adding or removing a field
            // changes the format and calls for a new version.
            if (success)
                success = Serialize(context, stream, save, ref _mCommanderAssets);
            if (success)
                success = Serialize(context, stream, save, ref _mCommanderRestriction);
            if (success)
                success = Serialize(context, stream, save, ref _mFlags);
            if (success)
                success = Serialize(context, stream, save, ref _mId);
            if (success)
                success = Serialize(context, stream, save, ref _mItemAssets);
            if (success)
                success = Serialize(context, stream, save, ref _mItemRestriction);
            if (success)
                success = Serialize(context, stream, save, ref _mSortOrder);
            if (success)
                success = Serialize(context, stream, save, ref _mStringIdDesc);
            if (success)
                success = Serialize(context, stream, save, ref _mStringIdName);
            if (success)
                success = base.Serialize(context, stream, save);
            // Length of everything from the header through the base data. It has to fit in 24
            // bits, below 16,777,216 bytes, because the top byte of the header holds the version.
            long blockEnd = stream.GetOffset();
            long blockActualLength = blockEnd - blockStart;
            if (save)
            {
                // Patch the header with the real length, then return to the block end so later
                // data follows this block. The result of this rewrite is not folded into success.
                versionAndLength = (ClassVersion << 24) | (uint)blockActualLength;
                stream.SeekAbsolute(blockStart);
                Serialize(context, stream, save, ref versionAndLength);
                stream.SeekAbsolute(blockEnd);
            }
            // On load, a length that differs from the stored one means the block was not read as
            // laid out. Seeking to blockStart + blockLength lets the caller continue at the next
            // block, and false reports the failure.
            if (!save && (blockLength != blockActualLength))
            {
                stream.SeekAbsolute(blockStart + blockLength);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Reads or writes one field chosen by its property name, with no header, hash or length
        /// around it; names this class does not own fall through to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mCommanderAssets")
                return Serialize<string>(context, stream, save, ref _mCommanderAssets);
            if (memberName == "mCommanderRestriction")
                return Serialize<LoadoutRestriction>(context, stream, save, ref _mCommanderRestriction);
            if (memberName == "mFlags")
                return Serialize<LoadoutFlags>(context, stream, save, ref _mFlags);
            if (memberName == "mId")
                return Serialize(context, stream, save, ref _mId);
            if (memberName == "mItemAssets")
                return Serialize<string>(context, stream, save, ref _mItemAssets);
            if (memberName == "mItemRestriction")
                return Serialize<LoadoutRestriction>(context, stream, save, ref _mItemRestriction);
            if (memberName == "mSortOrder")
                return Serialize<int>(context, stream, save, ref _mSortOrder);
            if (memberName == "mStringIdDesc")
                return Serialize(context, stream, save, ref _mStringIdDesc);
            if (memberName == "mStringIdName")
                return Serialize(context, stream, save, ref _mStringIdName);
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion

        #region XML Methods

        /// <summary>
        /// Applies one child element of the object's XML node. A "base" element holds the base
        /// class's own members, each handed to the base implementation, and its success is the AND
        /// of every child's result. Names not listed also go to the base class.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode classNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, classNode);
                    }
                    return success;
                // The list is replaced, not appended to; each child's text becomes one entry and
                // the child element names are ignored. An element with no children yields an empty
                // list.
                case "mCommanderAssets":
                    mCommanderAssets = new SerializableList<string>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mCommanderAssets.Add(itemNode.InnerText);
                    }
                    return true;
                case "mCommanderRestriction":
                    // Enum.Parse is case-sensitive and throws on a name that is not defined rather
                    // than returning false; it also accepts comma-separated names, as written for
                    // combined flag values.
                    mCommanderRestriction = (LoadoutRestriction)System.Enum.Parse(typeof(LoadoutRestriction), node.InnerXml);
                    return true;
                case "mFlags":
                    mFlags = (LoadoutFlags)System.Enum.Parse(typeof(LoadoutFlags), node.InnerXml);
                    return true;
                case "mId":
                    mId = node.InnerText;
                    return true;
                case "mItemAssets":
                    mItemAssets = new SerializableList<string>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mItemAssets.Add(itemNode.InnerText);
                    }
                    return true;
                case "mItemRestriction":
                    mItemRestriction = (LoadoutRestriction)System.Enum.Parse(typeof(LoadoutRestriction), node.InnerXml);
                    return true;
                case "mSortOrder":
                    // int.Parse uses the current culture and throws on text that is not numeric or
                    // lies outside the int range.
                    mSortOrder = int.Parse(node.InnerXml);
                    return true;
                case "mStringIdDesc":
                    mStringIdDesc = node.InnerText;
                    return true;
                case "mStringIdName":
                    mStringIdName = node.InnerText;
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Writes an element named nodeName with a "base" element for the base class's members,
        /// then one element per field in the same alphabetical order as the binary format. The Xref
        /// attribute is added only when RefCount exceeds 1. Only the base call affects the returned
        /// success.
        /// </summary>
        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            // Base members are nested under "base", the name SerializeMemberFromXml matches to
            // route them back to the base class.
            success = success && base.SerializeToXml(context, "base");
            // Null and empty lists are left out altogether. When reading, no case runs for the
            // missing element, so the list keeps what it held before, which for a new object is
            // the empty default.
            if ((mCommanderAssets != null) && mCommanderAssets.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mCommanderAssets");
                foreach (string obj in mCommanderAssets)
                {
                    context.XmlWriter.WriteElementString("string", obj.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mCommanderRestriction", mCommanderRestriction.ToString());
            context.XmlWriter.WriteElementString("mFlags", mFlags.ToString());
            // Null strings are written as empty elements, so they read back as "" instead of null.
            context.XmlWriter.WriteElementString("mId", mId == null ? "" : mId);
            if ((mItemAssets != null) && mItemAssets.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mItemAssets");
                foreach (string obj in mItemAssets)
                {
                    context.XmlWriter.WriteElementString("string", obj.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mItemRestriction", mItemRestriction.ToString());
            context.XmlWriter.WriteElementString("mSortOrder", mSortOrder.ToString());
            context.XmlWriter.WriteElementString("mStringIdDesc", mStringIdDesc == null ? "" : mStringIdDesc);
            context.XmlWriter.WriteElementString("mStringIdName", mStringIdName == null ? "" : mStringIdName);

            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion
    }

    /// <summary>
    /// Describes one strength level of an item: a numeric id, the level, a selection weight
    /// category, a description string-table id, and three lists of aura references kept apart as
    /// boost, tower and weapon auras. FileExtension and DisplayName return empty strings.
    /// </summary>
    public class ItemStrengthLevelDescription : HPSerializable
    {
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return -475196628; }
        }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            // Version 2 sits in the top header byte; a block stored under any other version fails
            // the check in Serialize and is skipped.
            get { return 2; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return ""; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return ""; }
        }

        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return -475196628; }
        }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 2; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension
        {
            get { return ""; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName
        {
            get { return ""; }
        }

        [System.ComponentModel.DisplayName("Boost Auras")]
        [System.ComponentModel.Description("Boost auras that affect occupant tower properties; active only if boost item is active.")]
        [PropertySortOrder(5)]
        public SerializableList<HPAuraReference> mBoostAuras
        {
            get { return _mBoostAuras; }
            set { this._mBoostAuras = value; }
        }

        [System.ComponentModel.DisplayName("Description String Id")]
        [DropDownListFunctionWithFallback("AMP.FormMain", "AMP.FormMain", "GetStringTableValues")]
        [System.ComponentModel.Description("String table id for this item's description.")]
        [PropertySortOrder(3)]
        public string mDescriptionStringTableId
        {
            get { return _mDescriptionStringTableId; }
            set { this._mDescriptionStringTableId = value; }
        }

        [System.ComponentModel.DisplayName("Unique Id")]
        [System.ComponentModel.Description("Unique id that is used to identify this item.")]
        [PropertySortOrder(0)]
        public uint mId
        {
            get { return _mId; }
            set { this._mId = value; }
        }

        [System.ComponentModel.DisplayName("Item Selection Weight Type")]
        [System.ComponentModel.Description("Weighting category when selecting item randomly.")]
        [PropertySortOrder(2)]
        public ItemSelectionWeightType mItemSelectionWeightType
        {
            get { return _mItemSelectionWeightType; }
            set { this._mItemSelectionWeightType = value; }
        }

        [System.ComponentModel.DisplayName("Strength Level")]
        [System.ComponentModel.Description("How strong the item is. Values start at 1 and go up from there.")]
        [PropertySortOrder(1)]
        public uint mStrengthLevel
        {
            get { return _mStrengthLevel; }
            set { this._mStrengthLevel = value; }
        }

        [System.ComponentModel.DisplayName("Tower Auras")]
        [System.ComponentModel.Description("Tower auras beyond base item that affect tower properties.")]
        [PropertySortOrder(4)]
        public SerializableList<HPAuraReference> mTowerAuras
        {
            get { return _mTowerAuras; }
            set { this._mTowerAuras = value; }
        }

        [System.ComponentModel.DisplayName("Weapon Auras")]
        [System.ComponentModel.Description("Weapon auras that add to tower weapons.")]
        [PropertySortOrder(6)]
        public SerializableList<HPAuraReference> mWeaponAuras
        {
            get { return _mWeaponAuras; }
            set { this._mWeaponAuras = value; }
        }


        #region Definitions

        private SerializableList<HPAuraReference> _mBoostAuras = new SerializableList<HPAuraReference>();
        private string _mDescriptionStringTableId = "";
        private uint _mId;
        private ItemSelectionWeightType _mItemSelectionWeightType;
        /// <summary>
        /// Starts at 1, but neither the binary nor the XML path checks the value, so 0 or any other
        /// uint can still be stored.
        /// </summary>
        private uint _mStrengthLevel = 1;
        private SerializableList<HPAuraReference> _mTowerAuras = new SerializableList<HPAuraReference>();
        private SerializableList<HPAuraReference> _mWeaponAuras = new SerializableList<HPAuraReference>();

        #endregion

        #region Persistence

        /// <summary>
        /// Same block layout as LoadoutDescription.Serialize: header with version 2, hash, fields
        /// in alphabetical order, then base data. The header is patched on save and the length is
        /// checked on load. Example: a 64-byte block saves its header as (2 &lt;&lt; 24) | 64 =
        /// 0x02000040.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long blockStart = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            uint versionAndLength = StaticClassVersion << 24;
            if (success)
                success = Serialize(context, stream, save, ref versionAndLength);
            uint classId = (versionAndLength >> 24);
            uint blockLength = versionAndLength & 0xFFFFFF;
            if (success)
                success = Serialize(context, stream, save, ref classHashCode);
            if ((save == false) && ((classId != StaticClassVersion) | (classHashCode != StaticClassHashCode)))
                success = false;
            // Recreate null aura lists so SerializePointer receives a list to write from or read
            // into.
            if (_mBoostAuras == null) _mBoostAuras = new SerializableList<HPAuraReference>();
            if (_mTowerAuras == null) _mTowerAuras = new SerializableList<HPAuraReference>();
            if (_mWeaponAuras == null) _mWeaponAuras = new SerializableList<HPAuraReference>();
            // Each aura list uses SerializePointer with false, here and in SerializeMember; keep
            // the two call sites identical so single-field and whole-block data agree.
            if (success)
                success = SerializePointer<HPAuraReference>(context, stream, save, ref _mBoostAuras, false);
            if (success)
                success = Serialize(context, stream, save, ref _mDescriptionStringTableId);
            if (success)
                success = Serialize(context, stream, save, ref _mId);
            if (success)
                success = Serialize(context, stream, save, ref _mItemSelectionWeightType);
            if (success)
                success = Serialize(context, stream, save, ref _mStrengthLevel);
            if (success)
                success = SerializePointer<HPAuraReference>(context, stream, save, ref _mTowerAuras, false);
            if (success)
                success = SerializePointer<HPAuraReference>(context, stream, save, ref _mWeaponAuras, false);
            if (success)
                success = base.Serialize(context, stream, save);
            long blockEnd = stream.GetOffset();
            long blockActualLength = blockEnd - blockStart;
            if (save)
            {
                versionAndLength = (ClassVersion << 24) | (uint)blockActualLength;
                stream.SeekAbsolute(blockStart);
                Serialize(context, stream, save, ref versionAndLength);
                stream.SeekAbsolute(blockEnd);
            }
            if (!save && (blockLength != blockActualLength))
            {
                stream.SeekAbsolute(blockStart + blockLength);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Single-field access by property name for the seven members, using the same calls as
        /// Serialize, aura lists included; other names go to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mBoostAuras")
                return SerializePointer<HPAuraReference>(context, stream, save, ref _mBoostAuras, false);
            if (memberName == "mDescriptionStringTableId")
                return Serialize(context, stream, save, ref _mDescriptionStringTableId);
            if (memberName == "mId")
                return Serialize(context, stream, save, ref _mId);
            if (memberName == "mItemSelectionWeightType")
                return Serialize(context, stream, save, ref _mItemSelectionWeightType);
            if (memberName == "mStrengthLevel")
                return Serialize(context, stream, save, ref _mStrengthLevel);
            if (memberName == "mTowerAuras")
                return SerializePointer<HPAuraReference>(context, stream, save, ref _mTowerAuras, false);
            if (memberName == "mWeaponAuras")
                return SerializePointer<HPAuraReference>(context, stream, save, ref _mWeaponAuras, false);
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion

        #region XML Methods

        /// <summary>
        /// Mirrors LoadoutDescription's XML reading, except that each aura child is built into an
        /// object by SerializeObjectFromXml and cast to HPAuraReference; the cast throws if the
        /// result is some other type.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode classNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, classNode);
                    }
                    return success;
                case "mBoostAuras":
                    mBoostAuras = new SerializableList<HPAuraReference>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mBoostAuras.Add((HPAuraReference)SerializeObjectFromXml(context, itemNode, null));
                    }
                    return true;
                case "mDescriptionStringTableId":
                    mDescriptionStringTableId = node.InnerText;
                    return true;
                case "mId":
                    // uint.Parse throws on negative, non-numeric or too-large text, so the id has
                    // to be a plain unsigned number, as SerializeToXml writes it.
                    mId = uint.Parse(node.InnerXml);
                    return true;
                case "mItemSelectionWeightType":
                    mItemSelectionWeightType = (ItemSelectionWeightType)System.Enum.Parse(typeof(ItemSelectionWeightType), node.InnerXml);
                    return true;
                case "mStrengthLevel":
                    mStrengthLevel = uint.Parse(node.InnerXml);
                    return true;
                case "mTowerAuras":
                    mTowerAuras = new SerializableList<HPAuraReference>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mTowerAuras.Add((HPAuraReference)SerializeObjectFromXml(context, itemNode, null));
                    }
                    return true;
                case "mWeaponAuras":
                    mWeaponAuras = new SerializableList<HPAuraReference>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mWeaponAuras.Add((HPAuraReference)SerializeObjectFromXml(context, itemNode, null));
                    }
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Each aura is written as a whole object element named after its runtime type, so a
        /// subclass instance is tagged with its own type name rather than HPAuraReference. Null or
        /// empty lists produce no element.
        /// </summary>
        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            success = success && base.SerializeToXml(context, "base");
            if ((mBoostAuras != null) && mBoostAuras.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mBoostAuras");
                foreach (HPAuraReference obj in mBoostAuras)
                {
                    SerializeObjectToXml(context, obj, obj.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteElementString("mDescriptionStringTableId", mDescriptionStringTableId == null ? "" : mDescriptionStringTableId);
            // Numbers and the enum are written with ToString, the text that the matching Parse
            // calls in SerializeMemberFromXml read back.
            context.XmlWriter.WriteElementString("mId", mId.ToString());
            context.XmlWriter.WriteElementString("mItemSelectionWeightType", mItemSelectionWeightType.ToString());
            context.XmlWriter.WriteElementString("mStrengthLevel", mStrengthLevel.ToString());
            if ((mTowerAuras != null) && mTowerAuras.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mTowerAuras");
                foreach (HPAuraReference obj in mTowerAuras)
                {
                    SerializeObjectToXml(context, obj, obj.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            if ((mWeaponAuras != null) && mWeaponAuras.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mWeaponAuras");
                foreach (HPAuraReference obj in mWeaponAuras)
                {
                    SerializeObjectToXml(context, obj, obj.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion
    }

    /// <summary>
    /// Holds a list of scene items the engine displays and a list of image entries, stored in the
    /// same binary block and XML formats as the other two classes here.
    /// </summary>
    public class HPUISceneList : HPSerializable
    {
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode
        {
            get { return -1514039106; }
        }

        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion
        {
            // Version 0 leaves the top header byte at zero, so the stored header equals the block
            // length alone; a 120-byte block saves its header as 120.
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FileExtension
        {
            get { return "scenelist"; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayName
        {
            get { return "UI Scene List"; }
        }

        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode
        {
            get { return -1514039106; }
        }

        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion
        {
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension
        {
            get { return "scenelist"; }
        }

        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName
        {
            get { return "UI Scene List"; }
        }

        [System.ComponentModel.DisplayName("Image List")]
        [FileFilter("Scaleform Image Binary File ( *.tgasf )|*.tgasf")]
        [SubAssetProperty(true)]
        [System.ComponentModel.Description("List of images used by all scenes in this scene list. The contents of this list is auto generated when this asset is compiled. You should not hand edit this section.")]
        [PropertySortOrder(1)]
        public SerializableList<string> mImageList
        {
            get { return _mImageList; }
            set { this._mImageList = value; }
        }

        [System.ComponentModel.DisplayName("Scene List")]
        [System.ComponentModel.Description("List of scenes used by the engine when displaying scenes to the user.")]
        [PropertySortOrder(0)]
        public SerializableList<HPUISceneListItem> mSceneList
        {
            get { return _mSceneList; }
            set { this._mSceneList = value; }
        }


        #region Definitions

        /// <summary>
        /// Both lists start empty; Serialize recreates them if a setter assigned null.
        /// </summary>
        private SerializableList<string> _mImageList = new SerializableList<string>();
        private SerializableList<HPUISceneListItem> _mSceneList = new SerializableList<HPUISceneListItem>();

        #endregion

        #region Persistence

        /// <summary>
        /// Same block layout as the other classes: header, hash, mImageList, mSceneList, then base
        /// data. Unlike the aura lists above, the scene items go through Serialize, not
        /// SerializePointer.
        /// </summary>
        protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
            long blockStart = stream.GetOffset();
            int classHashCode = StaticClassHashCode;
            uint versionAndLength = StaticClassVersion << 24;
            if (success)
                success = Serialize(context, stream, save, ref versionAndLength);
            uint classId = (versionAndLength >> 24);
            uint blockLength = versionAndLength & 0xFFFFFF;
            if (success)
                success = Serialize(context, stream, save, ref classHashCode);
            if ((save == false) && ((classId != StaticClassVersion) | (classHashCode != StaticClassHashCode)))
                success = false;
            // Recreate null lists before the field calls so the ref arguments have a list to fill
            // or write.
            if (_mImageList == null) _mImageList = new SerializableList<string>();
            if (_mSceneList == null) _mSceneList = new SerializableList<HPUISceneListItem>();
            if (success)
                success = Serialize(context, stream, save, ref _mImageList);
            if (success)
                success = Serialize(context, stream, save, ref _mSceneList);
            if (success)
                success = base.Serialize(context, stream, save);
            long blockEnd = stream.GetOffset();
            long blockActualLength = blockEnd - blockStart;
            if (save)
            {
                versionAndLength = (ClassVersion << 24) | (uint)blockActualLength;
                stream.SeekAbsolute(blockStart);
                Serialize(context, stream, save, ref versionAndLength);
                stream.SeekAbsolute(blockEnd);
            }
            if (!save && (blockLength != blockActualLength))
            {
                stream.SeekAbsolute(blockStart + blockLength);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Single-field access for the two lists by property name; any other name goes to the base
        /// class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mImageList")
                return Serialize<string>(context, stream, save, ref _mImageList);
            if (memberName == "mSceneList")
                return Serialize<HPUISceneListItem>(context, stream, save, ref _mSceneList);
            return base.SerializeMember(context, memberName, stream, save);
        }
        #endregion

        #region XML Methods

        /// <summary>
        /// Image entries take each child's text; scene entries are built by SerializeObjectFromXml
        /// and cast to HPUISceneListItem. Each list is replaced whole when its element appears.
        /// </summary>
        protected override bool SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode classNode in node.ChildNodes)
                    {
                        success &= base.SerializeMemberFromXml(context, classNode);
                    }
                    return success;
                case "mImageList":
                    mImageList = new SerializableList<string>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mImageList.Add(itemNode.InnerText);
                    }
                    return true;
                case "mSceneList":
                    mSceneList = new SerializableList<HPUISceneListItem>();
                    foreach (System.Xml.XmlNode itemNode in node.ChildNodes)
                    {
                        mSceneList.Add((HPUISceneListItem)SerializeObjectFromXml(context, itemNode, null));
                    }
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }

        /// <summary>
        /// Image entries are written as "string" elements and scene items as object elements named
        /// after their runtime type. Empty lists are omitted, so reading leaves them as they were.
        /// </summary>
        override protected bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

            success = success && base.SerializeToXml(context, "base");
            if ((mImageList != null) && mImageList.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mImageList");
                foreach (string obj in mImageList)
                {
                    context.XmlWriter.WriteElementString("string", obj.ToString());
                }
                context.XmlWriter.WriteEndElement();
            }
            if ((mSceneList != null) && mSceneList.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mSceneList");
                foreach (HPUISceneListItem obj in mSceneList)
                {
                    SerializeObjectToXml(context, obj, obj.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }

            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion
    }

}
