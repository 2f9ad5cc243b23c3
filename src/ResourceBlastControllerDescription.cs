/*
 **DO NOT MODIFY THIS FILE!  IT WAS AUTO GENERATED USING THE TAMLIL XML GENERATOR!
 */
using System;
using System.Linq;
using System.Xml;
using System.ComponentModel;


namespace DRARORO
{
    /// <summary>
    /// Holds three editable values and reads and writes them, after or around the data of
    /// SpecialWeaponControllerDescription, both as a binary block and as XML.
    /// </summary>
    public class ResourceBlastControllerDescription : SpecialWeaponControllerDescription
    {
        private int _mBonusPerMob = 0;

        [DisplayName ("Bonus Per Mob")]
        [Description ("How many more resources to give the player per mob hit from this effect.")]
        [PropertySortOrder(1)]
        public int mBonusPerMob
        {
            get { return _mBonusPerMob; }
            set { _mBonusPerMob = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null; SerializeToXml still writes an empty element
        /// if a caller sets it to null.
        /// </summary>
        private string _mMobHitParticleEffect = "";

        [Description ("Select Particle Effect to spawn.")]
        [PropertySortOrder(2)]
        [DisplayName ("MobHitParticleEffect")]
        [DropDownListFunction("AMP.FormMain", "GetParticleEffectNames")]
        public string mMobHitParticleEffect
        {
            get { return _mMobHitParticleEffect; }
            set { _mMobHitParticleEffect = value; }
        }

        private int _mResourceAmount = 0;

        [DisplayName ("Resource Amount")]
        [Description ("How many resources to give the player.")]
        [PropertySortOrder(0)]
        public int mResourceAmount
        {
            get { return _mResourceAmount; }
            set { _mResourceAmount = value; }
        }


/// <summary>
/// Writes or reads one length-prefixed block: a header word, the class id, the three fields, then
/// the base class's data. This field order is the stream order and differs from PropertySortOrder,
/// and saving and loading must follow the same order.
/// </summary>
protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
    bool bRetVal = true;

    long DataStartOffset = stream.GetOffset();
    int object_class_id = StaticClassHashCode;
    // The header packs the version into the top 8 bits and the block size into the low 24. On save
    // this first write is a placeholder; on load it is replaced by the stored word.
    uint object_version = (StaticClassVersion << 24);

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_version);

    // For a stored word 0x01000030, file_version is 1 and data_size is 0x30, that is 48 bytes.
    uint file_version = object_version >> 24;
    uint data_size = object_version & 0x00ffffff;

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_class_id);

    if (!save)
    {
        // A block from another class or version is rejected, and the field reads below are skipped
        // because bRetVal is now false.
        if ((file_version != StaticClassVersion) || (object_class_id != StaticClassHashCode))
        {
             bRetVal = false;
        }
    }


    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mBonusPerMob);
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mMobHitParticleEffect);
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mResourceAmount);

    if (bRetVal)
        bRetVal = base.Serialize(context, stream, save);

    long DataEndOffset = stream.GetOffset();
    // The measured size runs from the start of the header, so it includes the header and class id
    // themselves.
    long DataSize = DataEndOffset - DataStartOffset;
    // we are doing a save
    if (save)
    {
        // First write the size of the data starting after this DWORD and write version number
        object_version = (ClassVersion << 24) | ((uint)DataSize);
        // Once the size is known, the header is overwritten in place and the stream is returned to
        // the block's end. The size has to stay under 2^24 bytes, or the OR would carry into the
        // version byte.
        stream.SeekAbsolute(DataStartOffset);
        Serialize(context, stream, save, ref object_version);
        stream.SeekAbsolute(DataEndOffset);
    }
    // On load, a size mismatch moves the stream to where the stored block ends and reports
    // failure. This includes the short read left by a rejected header, so the next object still
    // starts at the right place.
    if (!save && ((long)data_size != DataSize))
    {
        stream.SeekAbsolute(DataStartOffset + data_size);
        bRetVal = false;
    }

    return bRetVal;
}
/// <summary>
/// Reads or writes one named field alone, with no header; names it does not know are passed on to
/// the base class.
/// </summary>
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
    if (memberName == "mBonusPerMob")
        return Serialize(context, stream, save, ref _mBonusPerMob);
    if (memberName == "mMobHitParticleEffect")
        return Serialize(context, stream, save, ref _mMobHitParticleEffect);
    if (memberName == "mResourceAmount")
        return Serialize(context, stream, save, ref _mResourceAmount);
    else
        return base.SerializeMember(context, memberName, stream, save);
}

/// <summary>
/// Sets one field from an element named after it. The children of a base element go one by one to
/// the base class, and the result is false if any of them fails. Int32.Parse throws on text that is
/// not an integer.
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
    case "mBonusPerMob":
		mBonusPerMob = Int32.Parse(node.InnerXml);
		return true;
    case "mMobHitParticleEffect":
		mMobHitParticleEffect = node.InnerText;
		return true;
    case "mResourceAmount":
		mResourceAmount = Int32.Parse(node.InnerXml);
		return true;
    }

    return base.SerializeMemberFromXml(context, node);
}

    /// <summary>
    /// Writes an element named nodeName holding a base child first, then the three fields; the Xref
    /// attribute appears only for an object referenced more than once. A failing base write makes
    /// the result false, but the fields are still written.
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
		
		context.XmlWriter.WriteElementString("mBonusPerMob", mBonusPerMob.ToString());
				
		context.XmlWriter.WriteElementString("mMobHitParticleEffect", mMobHitParticleEffect == null ? "" : mMobHitParticleEffect);
				
		context.XmlWriter.WriteElementString("mResourceAmount", mResourceAmount.ToString());

        context.XmlWriter.WriteEndElement();
        return bStatus;
    }

    /// <summary>
    /// These are the class id and version written into each binary header and checked on load;
    /// changing either makes blocks saved earlier fail to load.
    /// </summary>
    [Browsable(false)]
    public override int ClassHashCode { get { return 981426192; } }
    [Browsable(false)]
    public override uint ClassVersion { get { return 1; } }
    [Browsable(false)]
    public override string FileExtension { get { return ""; } }
    [Browsable(false)]
    public override string DisplayName { get { return ""; } }
    [Browsable(false)]
    public static int StaticClassHashCode { get { return 981426192; } }
    [Browsable(false)]
    public static uint StaticClassVersion { get { return 1; } }
    [Browsable(false)]
    public static string StaticFileExtension { get { return ""; } }
    [Browsable(false)]
    public static string StaticDisplayName { get { return ""; } }
  }
}
