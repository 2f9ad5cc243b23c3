/*
 * Describes a weapon controller by target-type flags, maximum range, damage per shot, a list of
 * event name pairs and a list of aura references, and stores it in binary or XML. Binary Serialize
 * builds a versioned record (version 1) with a hash check, makes sure both lists exist first, and
 * patches the record size after writing. XML writes each list only when it has items and names
 * each item by its runtime type; reading rebuilds each list from the element's children.
 * SerializeMember gives single-field access through the same per-field calls as the full record.
 */
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
  public class SpecialWeaponControllerDescription : HPSerializable
  {
    /// <summary>
    /// Both lists start empty rather than null; binary Serialize restores an empty list if either
    /// has been set to null.
    /// </summary>
    private SerializableList<HPStringPair> _mEventMap = new SerializableList<HPStringPair>();
    /// <summary>
    /// Defaults: range 1000, damage 1, and no target flags set.
    /// </summary>
    private float _mMaximumRange = (float)1000;
    private TowerTargetType _mTargetTypeFlags;
    private SerializableList<HPAuraReference> _mWeaponAuras = new SerializableList<HPAuraReference>();
    private float _mWeaponDamage = (float)1;

    [Browsable(false)]
    public override int ClassHashCode
    {
      get { return unchecked((int)0xa0673c5c); }
    }

    [Browsable(false)]
    public override uint ClassVersion
    {
      // Version 1: a stored record with any other version byte fails to load.
      get { return 0x1; }
    }

    [Browsable(false)]
    public override string FileExtension
    {
      get { return ""; }
    }

    [Browsable(false)]
    public override string DisplayName
    {
      get { return ""; }
    }

    [Browsable(false)]
    public static new int StaticClassHashCode
    {
      get { return unchecked((int)0xa0673c5c); }
    }

    [Browsable(false)]
    public static new uint StaticClassVersion
    {
      get { return 0x1; }
    }

    [Browsable(false)]
    public static new string StaticFileExtension
    {
      get { return ""; }
    }

    [Browsable(false)]
    public static new string StaticDisplayName
    {
      get { return ""; }
    }

    [DisplayName("EventMap")]
    [PropertySortOrder(4)]
    [Description("Key/value pairs mapping a generic event to a specific event for this tower type.")]
    public SerializableList<HPStringPair> mEventMap
    {
      get { return _mEventMap; }
      set { _mEventMap = value; }
    }

    [DisplayName("MaximumRange")]
    [PropertySortOrder(1)]
    [Description("The maximum range of weapon; 0.0 indicates to choose single closest target.")]
    public float mMaximumRange
    {
      get { return _mMaximumRange; }
      set { _mMaximumRange = value; }
    }

    [DisplayName("Target Type Flags")]
    [EditAsFlags]
    [PropertySortOrder(0)]
    [Description("Bit field of target types that this weapon will target.")]
    public TowerTargetType mTargetTypeFlags
    {
      get { return _mTargetTypeFlags; }
      set { _mTargetTypeFlags = value; }
    }

    [DisplayName("Weapon Auras")]
    [PropertySortOrder(3)]
    [Description("Weapon auras that this weapon controller will have.")]
    public SerializableList<HPAuraReference> mWeaponAuras
    {
      get { return _mWeaponAuras; }
      set { _mWeaponAuras = value; }
    }

    [DisplayName("WeaponDamage")]
    [PropertySortOrder(2)]
    [Description("Damage that this weapon deals per shot.")]
    public float mWeaponDamage
    {
      get { return _mWeaponDamage; }
      set { _mWeaponDamage = value; }
    }

    protected override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
    {
      bool success = true;
      long szPos = stream.GetOffset();

      // Serialize class hash code and combined version/size.
      int classHashCode = StaticClassHashCode;
      // The low 24 bits are the size and stay 0 until patched after the write; the top byte
      // carries version 1.
      uint versionAndSize = StaticClassVersion << 24;
      if (success) success = Serialize(context, stream, save, ref versionAndSize);
      uint version = versionAndSize >> 24;
      uint size = versionAndSize & 0xffffff;
      if (success) success = Serialize(context, stream, save, ref classHashCode);
      if (!save)
      {
        if (version != StaticClassVersion || classHashCode != StaticClassHashCode)
          success = false;
      }

      // Serialize members
      if (_mEventMap == null) _mEventMap = new SerializableList<HPStringPair>();
      if (_mWeaponAuras == null) _mWeaponAuras = new SerializableList<HPAuraReference>();
      if (success) success = Serialize(context, stream, save, ref _mEventMap);
      if (success) success = Serialize(context, stream, save, ref _mMaximumRange);
      if (success) success = Serialize(context, stream, save, ref _mTargetTypeFlags);
      // The aura list goes through SerializePointer with false, unlike the event map, which uses
      // plain Serialize; SerializeMember makes the same call, so both paths agree.
      if (success) success = SerializePointer(context, stream, save, ref _mWeaponAuras, false);
      if (success) success = Serialize(context, stream, save, ref _mWeaponDamage);
      if (success) success = base.Serialize(context, stream, save);

      // Calculate and save size
      long endPos = stream.GetOffset();
      long actualSize = endPos - szPos;
      if (save)
      {
        // Example: a 60-byte record gives (1 << 24) | 60 = 0x0100003C.
        versionAndSize = (ClassVersion << 24) | (uint)actualSize;
        stream.SeekAbsolute(szPos);
        Serialize(context, stream, save, ref versionAndSize);
        stream.SeekAbsolute(endPos);
      }

      // A size that differs from the bytes read moves the stream to the declared end and fails the
      // load.
      if (!save && size != actualSize)
      {
        stream.SeekAbsolute(szPos + size);
        success = false;
      }

      return success;
    }

    public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
    {
      if (memberName == "mEventMap")
        return Serialize(context, stream, save, ref _mEventMap);
      if (memberName == "mMaximumRange")
        return Serialize(context, stream, save, ref _mMaximumRange);
      if (memberName == "mTargetTypeFlags")
        return Serialize(context, stream, save, ref _mTargetTypeFlags);
      if (memberName == "mWeaponAuras")
        return SerializePointer(context, stream, save, ref _mWeaponAuras, false);
      if (memberName == "mWeaponDamage")
        return Serialize(context, stream, save, ref _mWeaponDamage);
      return base.SerializeMember(context, memberName, stream, save);
    }

    protected override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
    {
      switch (node.Name)
      {
        case "base":
          bool success = true;
          foreach (XmlNode child in node.ChildNodes)
            success &= base.SerializeMemberFromXml(context, child);
          return success;
        case "mEventMap":
          // A new list replaces any previous contents; the cast requires each child to produce an
          // HPStringPair.
          mEventMap = new SerializableList<HPStringPair>();
          foreach (XmlNode arrayNode in node.ChildNodes)
            mEventMap.Add((HPStringPair)SerializeObjectFromXml(context, arrayNode, null));
          return true;
        case "mMaximumRange":
          mMaximumRange = float.Parse(node.InnerXml);
          return true;
        case "mTargetTypeFlags":
          // Enum.Parse accepts the comma-separated names that ToString writes for combined flags,
          // and also a plain number.
          mTargetTypeFlags = (TowerTargetType)System.Enum.Parse(typeof(TowerTargetType), node.InnerXml);
          return true;
        case "mWeaponAuras":
          // Rebuilt from scratch like mEventMap; item element names are not checked here and are
          // left to SerializeObjectFromXml.
          mWeaponAuras = new SerializableList<HPAuraReference>();
          foreach (XmlNode arrayNode in node.ChildNodes)
            mWeaponAuras.Add((HPAuraReference)SerializeObjectFromXml(context, arrayNode, null));
          return true;
        case "mWeaponDamage":
          mWeaponDamage = float.Parse(node.InnerXml);
          return true;
      }
      return base.SerializeMemberFromXml(context, node);
    }

    protected override bool SerializeToXml(HPSerializationContext context, string nodeName)
    {
      bool success = true;
      context.XmlWriter.WriteStartElement(nodeName);
      if (RefCount > 1)
        context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());

      success = success && base.SerializeToXml(context, "base");
      // An empty or null list writes no element, so on load the field keeps its initial empty
      // list.
      if (mEventMap != null && mEventMap.Count > 0)
      {
        context.XmlWriter.WriteStartElement("mEventMap");
        foreach (HPStringPair value in mEventMap)
          SerializeObjectToXml(context, value, value.GetType().Name);
        context.XmlWriter.WriteEndElement();
      }
      context.XmlWriter.WriteElementString("mMaximumRange", mMaximumRange.ToString());
      // Combined flags are written as comma-separated member names, which the Enum.Parse call on
      // load reads back.
      context.XmlWriter.WriteElementString("mTargetTypeFlags", mTargetTypeFlags.ToString());
      if (mWeaponAuras != null && mWeaponAuras.Count > 0)
      {
        context.XmlWriter.WriteStartElement("mWeaponAuras");
        foreach (HPAuraReference value in mWeaponAuras)
          SerializeObjectToXml(context, value, value.GetType().Name);
        context.XmlWriter.WriteEndElement();
      }
      // Written after both lists, but the loader matches element names, so the order is not
      // significant there.
      context.XmlWriter.WriteElementString("mWeaponDamage", mWeaponDamage.ToString());

      context.XmlWriter.WriteEndElement();
      return success;
    }
  }
}
