/*
 **DO NOT MODIFY THIS FILE!  IT WAS AUTO GENERATED USING THE TAMLIL XML GENERATOR!
 */
using System;
using System.Xml;
using System.ComponentModel;


namespace DRARORO
{
    /// <summary>
    /// Holds a camera action settings object and an enable flag, and moves them through a binary
    /// stream, single named members and XML. The binary method both saves and loads depending on
    /// save, so one field order serves both directions: header word, class hash, the settings
    /// object, the flag, then the base class data. The header word packs the class version into its
    /// top 8 bits and the block size into its low 24 bits. It is written last, by seeking back once
    /// the size is known.
    /// </summary>
    public class MissionCameraSettings : HPSerializable
    {
        private CameraActionSettings _mCameraActionSettings = null;

        [PropertySortOrder(1)]
        [Description ("Settings related to camera zooming, rotation, etc.")]
        [DisplayName ("Camera Action Settings")]
        public CameraActionSettings mCameraActionSettings
        {
            get 
			{ 
				// Created on first read, so this getter never returns null.
				if (_mCameraActionSettings == null)
					_mCameraActionSettings = new CameraActionSettings();
				
				return _mCameraActionSettings; 
			}
            set { _mCameraActionSettings = value; }
        }

        private bool _mEnabled = false;

        [DisplayName ("Enable Mission Camera Settings")]
        [Description ("Enable to override game camera settings with these camera settings.")]
        [PropertySortOrder(0)]
        public bool mEnabled
        {
            get { return _mEnabled; }
            set { _mEnabled = value; }
        }


protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
{
    bool bRetVal = true;

    // The offset is taken before the header, so the recorded size covers the header, class hash,
    // fields and base data together.
    long DataStartOffset = stream.GetOffset();
    int object_class_id = StaticClassHashCode;
    uint object_version = (StaticClassVersion << 24);

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_version);

    // On load these split the word read from the stream, so 0x03000028 gives file_version 3 and
    // data_size 40. On save they only split the placeholder.
    uint file_version = object_version >> 24;
    uint data_size = object_version & 0x00ffffff;

    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref object_class_id);

    if (!save)
    {
        // A wrong version or hash sets failure, which skips every later field; the size check
        // below then moves the stream past the whole block.
        if ((file_version != StaticClassVersion) || (object_class_id != StaticClassHashCode))
        {
             bRetVal = false;
        }
    }


    // Ensures an instance exists for the ref call to write from or read into.
    if (_mCameraActionSettings == null)
    {
        _mCameraActionSettings = new CameraActionSettings();
    }
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mCameraActionSettings);
    if (bRetVal)
        bRetVal = Serialize(context, stream, save, ref _mEnabled);

    if (bRetVal)
        bRetVal = base.Serialize(context, stream, save);

    long DataEndOffset = stream.GetOffset();
    // With version 3 and 40 bytes the header becomes 0x03000028; a size above 0xFFFFFF would
    // overlap the version bits.
    long DataSize = DataEndOffset - DataStartOffset;
    // we are doing a save
    if (save)
    {
        // First write the size of the data starting after this DWORD and write version number
        object_version = (ClassVersion << 24) | ((uint)DataSize);
        // Overwrites the placeholder header in place, then returns to the end so later writes
        // follow this block.
        stream.SeekAbsolute(DataStartOffset);
        Serialize(context, stream, save, ref object_version);
        stream.SeekAbsolute(DataEndOffset);
    }
    // Any size that differs from the recorded one moves the stream to the block's recorded end and
    // reports failure. This includes a size cut short by a failed version check.
    if (!save && ((long)data_size != DataSize))
    {
        stream.SeekAbsolute(DataStartOffset + data_size);
        bRetVal = false;
    }

    return bRetVal;
}
public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
{
    if (memberName == "mCameraActionSettings")
        return Serialize(context, stream, save, ref _mCameraActionSettings);
    // The 22-character prefix "mCameraActionSettings." is removed, so "mCameraActionSettings.mX"
    // reaches the child as "mX".
    if (memberName.StartsWith("mCameraActionSettings."))
        return this.mCameraActionSettings.SerializeMember(context, memberName.Substring(22), stream, save);
    if (memberName == "mEnabled")
        return Serialize(context, stream, save, ref _mEnabled);
    else
        return base.SerializeMember(context, memberName, stream, save);
}

protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
{
    bool result;
    switch (node.Name)
    {
    // Each child of the base element goes to the base class; all are processed even after one
    // fails, and any failure makes the result false.
    case "base":
		result = true;
        foreach(XmlNode child in node.ChildNodes)
        {
            result &= base.SerializeMemberFromXml(context, child);
        }
		return result;
    case "mCameraActionSettings":
		mCameraActionSettings = (CameraActionSettings)SerializeObjectFromXml(context, node, "CameraActionSettings");
		return true;
    case "mEnabled":
		// Accepts the "True"/"False" text written by SerializeToXml and throws on anything else.
		mEnabled = Boolean.Parse(node.InnerXml);
		return true;
    }

    return base.SerializeMemberFromXml(context, node);
}

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
        bool bStatus = true;
        context.XmlWriter.WriteStartElement(nodeName);
        if (RefCount > 1)
        {
            context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
        }

        bStatus = bStatus && base.SerializeToXml(context, "base");
		
		if (mCameraActionSettings != null)
			SerializeObjectToXml(context, mCameraActionSettings, "mCameraActionSettings");
				
		context.XmlWriter.WriteElementString("mEnabled", mEnabled.ToString());

        context.XmlWriter.WriteEndElement();
        return bStatus;
    }

    /// <summary>
    /// Instance and static values are equal, so a header written with ClassVersion passes the load
    /// check against StaticClassVersion.
    /// </summary>
    [Browsable(false)]
    public override int ClassHashCode { get { return 680902842; } }
    [Browsable(false)]
    public override uint ClassVersion { get { return 3; } }
    [Browsable(false)]
    public override string FileExtension { get { return ""; } }
    [Browsable(false)]
    public override string DisplayName { get { return ""; } }
    [Browsable(false)]
    public static int StaticClassHashCode { get { return 680902842; } }
    [Browsable(false)]
    public static uint StaticClassVersion { get { return 3; } }
    [Browsable(false)]
    public static string StaticFileExtension { get { return ""; } }
    [Browsable(false)]
    public static string StaticDisplayName { get { return ""; } }
  }
}
