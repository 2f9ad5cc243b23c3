/*
 * Holds an achievement task's goal completion level, its list of mission IDs and its play mode,
 * and saves or loads them as binary or XML. Serialize writes one block: a header word that packs
 * the class version and the block size, the hash, the three members in a fixed order, and then the
 * HPAchievementTask base block nested inside it. SerializeMember reads or writes one member picked
 * by name. SerializeToXml and SerializeMemberFromXml mirror each other by element name, and base
 * data sits under a "base" element.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DRARORO
{
	// -------------------------------------------------------------------------------- 
   public class CurrentMissionAchievementTask : HPAchievementTask
   {
      #region Variables
      #region Private
      private GameAchievementMissionCompletionLevel _mGoalCompletionLevel = GameAchievementMissionCompletionLevel.Win;
      /// <summary>
      /// Starts as an empty list rather than null; the property description treats an empty list as
      /// matching any mission, and the XML writer leaves out the element when the list is empty.
      /// </summary>
      private SerializableList<SelectableMissionID> _mMissionIds = new SerializableList<SelectableMissionID>();
      private AchievementMissionPlayMode _mMissionPlayMode = AchievementMissionPlayMode.SinglePlayer;
      #endregion
      #region Public
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override int ClassHashCode { get { return unchecked((int)0x7c468aea); } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override UInt32 ClassVersion { get { return 5; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override String FileExtension { get { return ""; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public override String DisplayName { get { return ""; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static int StaticClassHashCode { get { return unchecked((int)0x7c468aea); } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static UInt32 StaticClassVersion { get { return 5; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static String StaticFileExtension { get { return ""; } }
      // ------------------------------------------------------------------------
      [Browsable(false)]
      public static String StaticDisplayName { get { return ""; } }
      // ------------------------------------------------------------------------
      [PropertySortOrder(1)]
      [DisplayName("Goal Completion Level")]
      [Description("Mission must have been completed to at least the specified level.")]
      public GameAchievementMissionCompletionLevel mGoalCompletionLevel
      {
         get { return _mGoalCompletionLevel; }
         set { _mGoalCompletionLevel = value; }
      }

      // ------------------------------------------------------------------------
      [PropertySortOrder(0)]
      [DisplayName("Mission IDs")]
      [Description("Completed mission must be in the list; or any mission if the list is empty.")]
      public SerializableList<SelectableMissionID> mMissionIds
      {
         get { return _mMissionIds; }
         set { _mMissionIds = value; }
      }

      // ------------------------------------------------------------------------
      [PropertySortOrder(2)]
      [DisplayName("Mission Play Mode")]
      [Description("Mission modes to consider if no mission ids are specified.")]
      public AchievementMissionPlayMode mMissionPlayMode
      {
         get { return _mMissionPlayMode; }
         set { _mMissionPlayMode = value; }
      }
      #endregion
      #endregion
      #region Methods
      #region Public
      // ------------------------------------------------------------------------
      protected override Boolean Serialize(HPSerializationContext context, HPStream stream, Boolean save)
      {
         Boolean retVal = true;
         // store position
         long classStartOffset = stream.GetOffset();

         // Serialize magic cookie
         Int32 cookie = StaticClassHashCode;
         // The class version goes in the top 8 bits and the low 24 bits stay zero for now; on save
         // they are patched with the block size after the members are written. Version 5 gives
         // 0x05000000 here.
         UInt32 version = StaticClassVersion << 24;
         if (retVal)
         {
            // On save this writes the placeholder header word; on load it replaces version with
            // the stored word.
            retVal = Serialize(context, stream, save, ref version);
         }
         // Splits the stored word: for 0x05000028, saveVersion is 5 and fixupOffset is 0x28 = 40,
         // the byte size of the whole block measured from classStartOffset.
         UInt32 saveVersion = version >> 24;
         UInt32 fixupOffset = version & 0xffffff;

         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref cookie);
         }

         // A stored version or hash that differs from this class's own values fails the load. With
         // retVal false, every member read below is skipped, so the fields keep their current
         // values.
         if (false == save)
         {
            // check machine type
            if (saveVersion != StaticClassVersion || cookie != StaticClassHashCode)
            {
               retVal = false;
            }
         }
         // init members if needed
         if (null == _mMissionIds)
         {
            // A caller may have set mMissionIds to null, so an empty list is put back before
            // SerializePointer runs.
            _mMissionIds = new SerializableList<SelectableMissionID>();
         }
         // serialize members
         if (retVal)
         {
            // Members are written in alphabetical order by name, and a load must read them back in
            // the same order. Any change to this layout changes the data, and a load accepts only
            // version 5.
            retVal = Serialize(context, stream, save, ref _mGoalCompletionLevel);
         }
         if (retVal)
         {
            retVal = SerializePointer<SelectableMissionID>(context, stream, save, ref _mMissionIds, false);
         }
         if (retVal)
         {
            retVal = Serialize(context, stream, save, ref _mMissionPlayMode);
         }
         if (retVal)
         {
            // The base class writes its own header and members as a block nested inside this one,
            // so classSize below counts it.
            retVal = base.Serialize(context, stream, save);
         }
         // updated size
         long classCurrentOffset = stream.GetOffset();
         long classSize = classCurrentOffset - classStartOffset;
         if (save)
         {
            // Rewrites the header at the start of the block with the real size (a 40-byte block at
            // version 5 becomes 0x05000028), then seeks back to the end so the next object
            // follows. The size must fit in 24 bits.
            version = (ClassVersion << 24) | (UInt32)classSize;
            stream.SeekAbsolute(classStartOffset);
            Serialize(context, stream, save, ref version);
            stream.SeekAbsolute(classCurrentOffset);
         }
         if (false == save)
         {
            // When the bytes read differ from the stored size, for example after a rejected
            // header, the stream jumps to the stored end of the block so the next object can still
            // be read. The load still reports failure.
            if (fixupOffset != classSize)
            {
               // size mismatch: seek to fixup offset (recover from serialization mismatch)
               stream.SeekAbsolute(classStartOffset + fixupOffset);
               retVal = false;
            }
         }
         return retVal;
      }

      // ------------------------------------------------------------------------
      public override Boolean SerializeMember(HPSerializationContext context, string memberName, HPStream stream, Boolean save)
      {
         // Uses the same calls as Serialize for the named member but writes no block header; any
         // name not matched here goes to the base class.
         if ("mGoalCompletionLevel" == memberName)
         {
            return Serialize(context, stream, save, ref _mGoalCompletionLevel);
         }
         if ("mMissionIds" == memberName)
         {
            return SerializePointer<SelectableMissionID>(context, stream, save, ref _mMissionIds, false);
         }
         if ("mMissionPlayMode" == memberName)
         {
            return Serialize(context, stream, save, ref _mMissionPlayMode);
         }
         return base.SerializeMember(context, memberName, stream, save);
      }

      // ------------------------------------------------------------------------
      protected override Boolean SerializeMemberFromXml(HPSerializationContext context, System.Xml.XmlNode node)
      {
         switch (node.Name)
         {
            case "base":
               Boolean retVal = true;
               // &= keeps running every child even after one fails, and returns false if any of
               // them failed.
               foreach (XmlNode child in node.ChildNodes)
               {
                  retVal &= base.SerializeMemberFromXml(context, child);
               }
               return retVal;
            case "mGoalCompletionLevel":
               // Enum.Parse throws when the text is not a member name of the enum.
               mGoalCompletionLevel = (GameAchievementMissionCompletionLevel)Enum.Parse(typeof(GameAchievementMissionCompletionLevel), node.InnerXml);
               return true;
            case "mMissionIds":
               // A fresh list replaces the current one, so earlier contents are dropped. Each
               // child element is read as an object and cast to SelectableMissionID.
               mMissionIds = new SerializableList<SelectableMissionID>();
               foreach (XmlNode child in node.ChildNodes)
               {
                  mMissionIds.Add((SelectableMissionID)HPSerializable.SerializeObjectFromXml(context, child, null));
               }
               return true;
            case "mMissionPlayMode":
               mMissionPlayMode = (AchievementMissionPlayMode)Enum.Parse(typeof(AchievementMissionPlayMode), node.InnerXml);
               return true;
         }
         return base.SerializeMemberFromXml(context, node);
      }

      // ------------------------------------------------------------------------
      protected override Boolean SerializeToXml(HPSerializationContext context, string nodeName)
      {
         Boolean retVal = true;
         // Start node for this class
         context.XmlWriter.WriteStartElement(nodeName);
         // The Xref attribute is written only when more than one reference points at this object.
         if (1 < RefCount)
         {
            context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
         }
         retVal = retVal && base.SerializeToXml(context, "base");
         context.XmlWriter.WriteElementString("mGoalCompletionLevel", this.mGoalCompletionLevel.ToString());
         // A null or empty list writes no element, so a later read keeps the field's starting
         // empty list. Each item is written under an element named after its runtime type.
         if (null != mMissionIds && 0 < mMissionIds.Count)
         {
            context.XmlWriter.WriteStartElement("mMissionIds");
            foreach (SelectableMissionID element in mMissionIds)
            {
               SerializeObjectToXml(context, element, element.GetType().Name);
            }
            context.XmlWriter.WriteEndElement();
         }
         context.XmlWriter.WriteElementString("mMissionPlayMode", this.mMissionPlayMode.ToString());
         // Close node for this class
         context.XmlWriter.WriteEndElement();
         return retVal;
      }
      #endregion
      #endregion
   }
}
