/*
 **DO NOT MODIFY THIS FILE!  IT WAS AUTO GENERATED USING THE TAMLIL XML GENERATOR!
 */
using System.Xml;
using System.ComponentModel;


namespace DRARORO
{
    /// <summary>
    /// Holds a name and a weight and reads and writes them as a binary block and as XML, with the
    /// base HPSerializable data after them.
    /// </summary>
    public class TeslaLightningControllerSpecialMobHitEventData : HPSerializable
    {
        private string _mMobHitEventName = "";

        [PropertySortOrder(0)]
        [Description ("The MobHit event name.")]
        [DisplayName ("MobHitEventName")]
        public string mMobHitEventName
        {
            get { return _mMobHitEventName; }
            set { _mMobHitEventName = value; }
        }

        /// <summary>
        /// Starts at 1.0, which stays if the XML has no element for it.
        /// </summary>
        private float _mMobHitEventWeight = 1.0f;

        [DisplayName ("SelectionWeight")]
        [Description ("The weight value for this name.")]
        [PropertySortOrder(1)]
        public float mMobHitEventWeight
        {
            get { return _mMobHitEventWeight; }
            set { _mMobHitEventWeight = value; }
        }


/// <summary>
/// Block layout is the header word, class id, name, weight, then base data; the header is rewritten
/// with the real size once the whole block is written.
/// </summary>
protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
    bool bRetVal = true;

    long DataStartOffset = stream.GetOffset();
    int object_class_id = StaticClassHashCode;
    // With version 0 the top byte is zero, so a saved header equals the block size alone: a
    // 40-byte block stores 0x00000028.
    uint object_version = (StaticClassVersion << 24);

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_version);

    uint file_version = object_version >> 24;
    uint data_size = object_version & 0x00ffffff;

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_class_id);

    if (!save)
    {
        // A stored class id or version that differs fails the load, and the name, weight and base
        // reads are then skipped.
        if ((file_version != StaticClassVersion) || (object_class_id != StaticClassHashCode))
        {
             bRetVal = false;
        }
    }


    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mMobHitEventName);
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mMobHitEventWeight);

    if (bRetVal)
        bRetVal = base.Serialize(context, stream, save);

    long DataEndOffset = stream.GetOffset();
    long DataSize = DataEndOffset - DataStartOffset;
    // we are doing a save
    if (save)
    {
        // First write the size of the data starting after this DWORD and write version number
        object_version = (ClassVersion << 24) | ((uint)DataSize);
        stream.SeekAbsolute(DataStartOffset);
        Serialize(context, stream, save, ref object_version);
        stream.SeekAbsolute(DataEndOffset);
    }
    // A block whose stored size differs from what was read is skipped by seeking to its recorded
    // end, and the load reports failure.
    if (!save && ((long)data_size != DataSize))
    {
        stream.SeekAbsolute(DataStartOffset + data_size);
        bRetVal = false;
    }

    return bRetVal;
}
/// <summary>
/// Serializes a single named field with no header or size; other names go to the base class.
/// </summary>
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
    if (memberName == "mMobHitEventName")
        return Serialize(context, stream, save, ref _mMobHitEventName);
    if (memberName == "mMobHitEventWeight")
        return Serialize(context, stream, save, ref _mMobHitEventWeight);
    else
        return base.SerializeMember(context, memberName, stream, save);
}

/// <summary>
/// A base element hands each child to the base class and fails if any child fails; other unknown
/// names are passed on as they are.
/// </summary>
protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
{
    bool result;
    switch (node.Name)
    {
    case "base":
		result = true;
        foreach(XmlNode child in node.ChildNodes)
        {
            result &= base.SerializeMemberFromXml(context, child);
        }
		return result;
    case "mMobHitEventName":
		mMobHitEventName = node.InnerText;
		return true;
    case "mMobHitEventWeight":
 		// float.Parse here and ToString in SerializeToXml both use the current culture, so a
 		// weight reads back as written only under the same decimal separator; text that is not a
 		// number throws.
 		mMobHitEventWeight = float.Parse(node.InnerXml);
		return true;
    }

    return base.SerializeMemberFromXml(context, node);
}

    /// <summary>
    /// Emits the base data first as a base child, then name and weight; Xref is added only when
    /// RefCount exceeds 1, and a null name is written as empty.
    /// </summary>
    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
        bool bStatus = true;
        context.XmlWriter.WriteStartElement(nodeName);
        if (RefCount > 1)
        {
            context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
        }

        bStatus = bStatus && base.SerializeToXml(context, "base");
		
		context.XmlWriter.WriteElementString("mMobHitEventName", mMobHitEventName == null ? "" : mMobHitEventName);
				
		context.XmlWriter.WriteElementString("mMobHitEventWeight", mMobHitEventWeight.ToString());

        context.XmlWriter.WriteEndElement();
        return bStatus;
    }

    /// <summary>
    /// These values are stored in, and compared against, every binary header; changing them makes
    /// earlier saved blocks fail to load.
    /// </summary>
    [Browsable(false)]
    public override int ClassHashCode { get { return 1473309387; } }
    [Browsable(false)]
    public override uint ClassVersion { get { return 0; } }
    [Browsable(false)]
    public override string FileExtension { get { return ""; } }
    [Browsable(false)]
    public override string DisplayName { get { return ""; } }
    [Browsable(false)]
    public static int StaticClassHashCode { get { return 1473309387; } }
    [Browsable(false)]
    public static uint StaticClassVersion { get { return 0; } }
    [Browsable(false)]
    public static string StaticFileExtension { get { return ""; } }
    [Browsable(false)]
    public static string StaticDisplayName { get { return ""; } }
  }
}
