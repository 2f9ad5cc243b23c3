/*
 * Describes an achievement task holding five minimum counts of towers, tower types and unique
 * items with applied items, either over a lifetime or within one mission, on top of
 * TowerBaseAchievementTask. Attributes show the counts in a property grid, and binary and XML
 * overrides store them. The binary form wraps the counts and the base data in a header with the
 * class version, the record length and the class hash. A reader can therefore check the record and
 * skip it when it does not match.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
public class TowerItemsAchievementTask : TowerBaseAchievementTask
{
    private uint _mLifetimeGoalMinTowersWithItemsApplied;
    private uint _mLifetimeGoalMinTowerTypesWithItemsApplied;
    private uint _mLifetimeGoalMinUniqueItemsApplied;
    private uint _mMissionGoalMinTowersWithItemsApplied;
    private uint _mMissionGoalMinTowerTypesWithItemsApplied;

    // Hash code identifies the this class, since it's always the same
    // code it's declared as a constant.
    [Browsable(false)]
    public override Int32 ClassHashCode
    {
       get { return unchecked((Int32)0xDFED01F1); }
    }

    // The class version identifies the particular construction
    // of this class; code may migrate from one version to another
    [Browsable(false)]
    public override uint ClassVersion
    {
       get { return 5; }
    }

    // Unique extension for any serialized class
    [Browsable(false)]
    public override String FileExtension
    {
       get { return ""; }
    }

    // A human readable name for this class
    [Browsable(false)]
    public override String DisplayName
    {
       get { return ""; }
    }

    [Browsable(false)]
    public static Int32 StaticClassHashCode
    {
       get { return unchecked((Int32)0xDFED01F1); }
    }

    [Browsable(false)]
    public static uint StaticClassVersion
    {
       get { return 5; }
    }

    [Browsable(false)]
    public static String StaticFileExtension
    {
       get { return ""; }
    }

    [Browsable(false)]
    public static String StaticDisplayName
    {
       get { return ""; }
    }




    /// <summary>
    /// PropertySortOrder lists these in the grid as mission types 0, lifetime types 1, mission
    /// towers 2, lifetime towers 3 and unique items 4, unlike both the declaration order and the
    /// serialization order.
    /// </summary>
    [DisplayName("Lifetime Goal Min Towers with Items Applied")]
    [Description("Number of different towers that must have items applied.")]
    [PropertySortOrder(3)]
    public UInt32 mLifetimeGoalMinTowersWithItemsApplied
    {
       get { return _mLifetimeGoalMinTowersWithItemsApplied; }
       set { _mLifetimeGoalMinTowersWithItemsApplied = value; }
    }

    [DisplayName("Lifetime Goal Min Tower Types with Items Applied")]
    [Description("Number of different tower types that must have items applied.")]
    [PropertySortOrder(1)]
    public UInt32 mLifetimeGoalMinTowerTypesWithItemsApplied
    {
       get { return _mLifetimeGoalMinTowerTypesWithItemsApplied; }
       set { _mLifetimeGoalMinTowerTypesWithItemsApplied = value; }
    }

    [DisplayName("Lifetime Goal Min Unique Items Applied")]
    [Description("Number of different items that must have been applied.")]
    [PropertySortOrder(4)]
    public UInt32 mLifetimeGoalMinUniqueItemsApplied
    {
       get { return _mLifetimeGoalMinUniqueItemsApplied; }
       set { _mLifetimeGoalMinUniqueItemsApplied = value; }
    }

    [DisplayName("Mission Goal Min Towers with Items Applied")]
    [Description("Number of different towers that must have items applied.")]
    [PropertySortOrder(2)]
    public UInt32 mMissionGoalMinTowersWithItemsApplied
    {
       get { return _mMissionGoalMinTowersWithItemsApplied; }
       set { _mMissionGoalMinTowersWithItemsApplied = value; }
    }

    [DisplayName("Mission Goal Min Tower Types with Items Applied")]
    [Description("Number of different tower types that must have items applied.")]
    [PropertySortOrder(0)]
    public UInt32 mMissionGoalMinTowerTypesWithItemsApplied
    {
       get { return _mMissionGoalMinTowerTypesWithItemsApplied; }
       set { _mMissionGoalMinTowerTypesWithItemsApplied = value; }
    }



   protected override bool Serialize(HPSerializationContext context,
                                     HPStream stream,
                                     bool save)
   {
       bool success = true;

       // Serialize in the class size and version number
       // if loading verify the version matches the expected
       long startOfsPr = stream.GetOffset();
       Int32 classHashCode = TowerItemsAchievementTask.StaticClassHashCode;
       // The version fills the top 8 bits and the length the low 24: version 5 gives 0x05000000, a
       // placeholder with zero length while saving.
       UInt32 classVersionLength = TowerItemsAchievementTask.StaticClassVersion << 24;

       if (success)
         success = Serialize(context, stream, save, ref classVersionLength);

       // On load these come from the header just read; on save they only split the placeholder.
       UInt32 savedVersion = classVersionLength >> 24; // what we loaded
       UInt32 savedLength = classVersionLength & 0x00FFFFFF;

       if (success)
           success = Serialize(context, stream, save, ref classHashCode);

       // A version or hash mismatch sets success to false, so neither the counts nor the base are
       // read, and the length check below then skips the whole record.
       if (!save)
       {
         if (savedVersion != TowerItemsAchievementTask.StaticClassVersion ||
             classHashCode != TowerItemsAchievementTask.StaticClassHashCode)
         {
            success = false;
         }
       }

       // Counts are written and read in this fixed order, followed by the base class, and both
       // directions must use the same order.
       if (success)
           success = Serialize(context, stream, save, ref _mLifetimeGoalMinTowersWithItemsApplied);
       if (success)
           success = Serialize(context, stream, save, ref _mLifetimeGoalMinTowerTypesWithItemsApplied);
       if (success)
           success = Serialize(context, stream, save, ref _mLifetimeGoalMinUniqueItemsApplied);
       if (success)
           success = Serialize(context, stream, save, ref _mMissionGoalMinTowersWithItemsApplied);
       if (success)
           success = Serialize(context, stream, save, ref _mMissionGoalMinTowerTypesWithItemsApplied);

       if (success)
           success = base.Serialize(context, stream, save);

       // Seek past the end of the class (works both when loading/saving)
       // Save out the offset or total serialized class length 
       // if loading verify the saved length is the actual length
       long endOfspr = stream.GetOffset();
       // The length is measured from before the header, so it includes the header's own bytes.
       long totalLength = (endOfspr - startOfsPr);

       // Saving goes back, rewrites the header with the real length (a 40-byte record gives
       // 0x05000028) and returns to the end so later writes follow this record. The length must
       // stay below 2^24 bytes, or it runs into the version bits.
       if (save)
       {
          classVersionLength = ClassVersion << 24 | (UInt32)totalLength;
          stream.SeekAbsolute(startOfsPr);
          Serialize(context, stream, save, ref  classVersionLength);
          stream.SeekAbsolute(endOfspr);
       }

       // If loading consumed a different number of bytes than recorded, including after a header
       // mismatch, the stream moves to the record's recorded end so the next record starts in the
       // right place, and the load reports failure.
       if (!save && savedLength != (UInt64)totalLength)
       {
          stream.SeekAbsolute(startOfsPr + savedLength);
          success = false;
       }

       return success;
   }

   public override bool SerializeMember(HPSerializationContext context,
                                string memberName,
                                HPStream stream,
                                bool save)
   {
      // Names match the public property names, each mapped to its backing field; any other name
      // goes to the base.
      if (memberName == "mLifetimeGoalMinTowersWithItemsApplied")
      {
        return Serialize(context, stream, save, ref _mLifetimeGoalMinTowersWithItemsApplied);
      }
      if (memberName == "mLifetimeGoalMinTowerTypesWithItemsApplied")
      {
        return Serialize(context, stream, save, ref _mLifetimeGoalMinTowerTypesWithItemsApplied);
      }
      if (memberName == "mLifetimeGoalMinUniqueItemsApplied")
      {
        return Serialize(context, stream, save, ref _mLifetimeGoalMinUniqueItemsApplied);
      }
      if (memberName == "mMissionGoalMinTowersWithItemsApplied")
      {
        return Serialize(context, stream, save, ref _mMissionGoalMinTowersWithItemsApplied);
      }
      if (memberName == "mMissionGoalMinTowerTypesWithItemsApplied")
      {
        return Serialize(context, stream, save, ref _mMissionGoalMinTowerTypesWithItemsApplied);
      }
      return base.SerializeMember(context, memberName, stream, save);
   }



   protected override bool SerializeMemberFromXml(HPSerializationContext context,
                                                  XmlNode node)
   {
      switch (node.Name)
      {
      // The "base" element written by SerializeToXml holds the base class's members as children.
      // Each child is passed on, and all are tried even after one fails, because &= does not stop
      // early.
      case "base":
        {
          bool success = true;
          foreach (XmlNode nextNode in node.ChildNodes)
          {
            success &= base.SerializeMemberFromXml(context, nextNode);
          }
          return success;
        }
      case "mLifetimeGoalMinTowersWithItemsApplied":
        {
          // UInt32.Parse throws on empty, negative or non-numeric text instead of returning false.
          mLifetimeGoalMinTowersWithItemsApplied = UInt32.Parse(node.InnerXml);
          return true;
        }
      case "mLifetimeGoalMinTowerTypesWithItemsApplied":
        {
          mLifetimeGoalMinTowerTypesWithItemsApplied = UInt32.Parse(node.InnerXml);
          return true;
        }
      case "mLifetimeGoalMinUniqueItemsApplied":
        {
          mLifetimeGoalMinUniqueItemsApplied = UInt32.Parse(node.InnerXml);
          return true;
        }
      case "mMissionGoalMinTowersWithItemsApplied":
        {
          mMissionGoalMinTowersWithItemsApplied = UInt32.Parse(node.InnerXml);
          return true;
        }
      case "mMissionGoalMinTowerTypesWithItemsApplied":
        {
          mMissionGoalMinTowerTypesWithItemsApplied = UInt32.Parse(node.InnerXml);
          return true;
        }
      default:
      {
          return base.SerializeMemberFromXml(context, node);
      }
      }
   }

   protected override bool SerializeToXml(HPSerializationContext context,
                                          String nodeName)
   {
      bool success = true;

      context.XmlWriter.WriteStartElement(nodeName);
      // An Xref attribute is written only when the object is referenced more than once, so shared
      // instances carry their reference id.
      if (RefCount > 1)
      {
         context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
      }

      
       // success starts true, so the base is always written first, inside a "base" element. The
       // counts are written even if it fails, and only the return value shows the failure.
       success = success && base.SerializeToXml(context, "base");

      context.XmlWriter.WriteElementString("mLifetimeGoalMinTowersWithItemsApplied", mLifetimeGoalMinTowersWithItemsApplied.ToString());
      context.XmlWriter.WriteElementString("mLifetimeGoalMinTowerTypesWithItemsApplied", mLifetimeGoalMinTowerTypesWithItemsApplied.ToString());
      context.XmlWriter.WriteElementString("mLifetimeGoalMinUniqueItemsApplied", mLifetimeGoalMinUniqueItemsApplied.ToString());
      context.XmlWriter.WriteElementString("mMissionGoalMinTowersWithItemsApplied", mMissionGoalMinTowersWithItemsApplied.ToString());
      context.XmlWriter.WriteElementString("mMissionGoalMinTowerTypesWithItemsApplied", mMissionGoalMinTowerTypesWithItemsApplied.ToString());
      context.XmlWriter.WriteEndElement();

      return success;
   }

}
}
