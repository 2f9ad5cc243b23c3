/*
 **DO NOT MODIFY THIS FILE!  IT WAS AUTO GENERATED USING THE TAMLIL XML GENERATOR!
 */
using System;
using System.Xml;
using System.ComponentModel;


namespace DRARORO
{
    /// <summary>
    /// Holds two tower upgrade limits on top of TowerBaseAchievementTask data, and serializes them
    /// to a binary stream, by member name, and to and from XML. One binary method serves both save
    /// and load, so its order is fixed: a header word with the version in the top 8 bits and the
    /// size in the low 24, the class hash, the allowed limit, the required limit, then base class
    /// data. The header is patched after the body is written, once the size is known.
    /// </summary>
    public class MissionTowerUsageAchievementTask : TowerBaseAchievementTask
    {
        private uint _mMaxTowerUpgradeAllowed = 2;

         [SliderRange(0.0f, 3.0f, -1)]
        [PropertySortOrder(0)]
        [Description ("The highest level of tower upgrade allowed.")]
        [DisplayName ("Max tower upgrade allowed")]
        public uint mMaxTowerUpgradeAllowed
        {
            get { return _mMaxTowerUpgradeAllowed; }
            set { _mMaxTowerUpgradeAllowed = value; }
        }

        private uint _mMaxTowerUpgradeRequired = 0;

         [SliderRange(0.0f, 3.0f, -1)]
        [DisplayName ("Max tower upgrade required.")]
        [Description ("All towers built must have been upgraded to this level.")]
        [PropertySortOrder(1)]
        public uint mMaxTowerUpgradeRequired
        {
            get { return _mMaxTowerUpgradeRequired; }
            set { _mMaxTowerUpgradeRequired = value; }
        }


protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
    bool bRetVal = true;

    // Taken before the header, so the measured size includes the header and class hash as well as
    // the fields.
    long DataStartOffset = stream.GetOffset();
    int object_class_id = StaticClassHashCode;
    uint object_version = (StaticClassVersion << 24);

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_version);

    // On load, a word of 0x05000024 splits into file_version 5 and data_size 36.
    uint file_version = object_version >> 24;
    uint data_size = object_version & 0x00ffffff;

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_class_id);

    if (!save)
    {
        // On a mismatch the field reads below are skipped, and the size check at the end moves the
        // stream past the block.
        if ((file_version != StaticClassVersion) || (object_class_id != StaticClassHashCode))
        {
             bRetVal = false;
        }
    }


    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mMaxTowerUpgradeAllowed);
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mMaxTowerUpgradeRequired);

    // Base data follows this class's fields in the stream, so changing this order changes the
    // layout that existing data was written with.
    if (bRetVal)
        bRetVal = base.Serialize(context, stream, save);

    long DataEndOffset = stream.GetOffset();
    long DataSize = DataEndOffset - DataStartOffset;
    // we are doing a save
    if (save)
    {
        // First write the size of the data starting after this DWORD and write version number
        object_version = (ClassVersion << 24) | ((uint)DataSize);
        // Writes the real header over the placeholder, then returns to the end of the block.
        stream.SeekAbsolute(DataStartOffset);
        Serialize(context, stream, save, ref object_version);
        stream.SeekAbsolute(DataEndOffset);
    }
    // On a size mismatch the stream is moved to the recorded end, so the caller can continue past
    // this block, and failure is returned.
    if (!save && ((long)data_size != DataSize))
    {
        stream.SeekAbsolute(DataStartOffset + data_size);
        bRetVal = false;
    }

    return bRetVal;
}
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
    // Each name maps to one field; any other name goes to the base class.
    if (memberName == "mMaxTowerUpgradeAllowed")
        return Serialize(context, stream, save, ref _mMaxTowerUpgradeAllowed);
    if (memberName == "mMaxTowerUpgradeRequired")
        return Serialize(context, stream, save, ref _mMaxTowerUpgradeRequired);
    else
        return base.SerializeMember(context, memberName, stream, save);
}

protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
{
    bool result;
    switch (node.Name)
    {
    // Children of the base element are passed to the base class one by one, and the results are
    // combined with AND.
    case "base":
		result = true;
        foreach(XmlNode child in node.ChildNodes)
        {
            result &= base.SerializeMemberFromXml(context, child);
        }
		return result;
    case "mMaxTowerUpgradeAllowed":
		// UInt32.Parse throws on negative, non-numeric or out-of-range text.
		mMaxTowerUpgradeAllowed = UInt32.Parse(node.InnerXml);
		return true;
    case "mMaxTowerUpgradeRequired":
		mMaxTowerUpgradeRequired = UInt32.Parse(node.InnerXml);
		return true;
    }

    return base.SerializeMemberFromXml(context, node);
}

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
        bool bStatus = true;
        context.XmlWriter.WriteStartElement(nodeName);
        // The Xref attribute is written only when RefCount is above 1.
        if (RefCount > 1)
        {
            context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
        }

        bStatus = bStatus && base.SerializeToXml(context, "base");
		
		// Decimal text from ToString is what UInt32.Parse reads back on load.
		context.XmlWriter.WriteElementString("mMaxTowerUpgradeAllowed", mMaxTowerUpgradeAllowed.ToString());
				
		context.XmlWriter.WriteElementString("mMaxTowerUpgradeRequired", mMaxTowerUpgradeRequired.ToString());

        context.XmlWriter.WriteEndElement();
        return bStatus;
    }

    /// <summary>
    /// Static and instance values match, so the version and hash written on save pass the load
    /// check.
    /// </summary>
    [Browsable(false)]
    public override int ClassHashCode { get { return -2049441548; } }
    [Browsable(false)]
    public override uint ClassVersion { get { return 5; } }
    [Browsable(false)]
    public override string FileExtension { get { return ""; } }
    [Browsable(false)]
    public override string DisplayName { get { return ""; } }
    [Browsable(false)]
    public static int StaticClassHashCode { get { return -2049441548; } }
    [Browsable(false)]
    public static uint StaticClassVersion { get { return 5; } }
    [Browsable(false)]
    public static string StaticFileExtension { get { return ""; } }
    [Browsable(false)]
    public static string StaticDisplayName { get { return ""; } }
  }
}
