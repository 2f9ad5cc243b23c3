/*
 * Defines an achievement task that adds a list of tower types and a flag for other tower types on
 * top of HPAchievementTask, and moves both through a binary stream or XML. Serialize writes or
 * reads, by the save flag, a 32-bit header with an 8-bit version and a 24-bit size, the class
 * hash, the flag, the list and then the base task data, patching the real size into the header on
 * save. On load, any version other than 5 or any other hash stops the reads, and the stream is
 * skipped to the end of the stored block. SerializeMember and the XML methods reach the same two
 * fields by name.
 */
using System;
using IXVEVO = DRARORO;
using System.ComponentModel;

namespace DRARORO
{
    public class TowerBaseAchievementTask : HPAchievementTask
    {
        #region variables

        /// <summary>
        /// Starts as an empty list; the setter accepts null, which Serialize replaces with a new
        /// empty list before use.
        /// </summary>
        SerializableList<DRARORO.AchievementSelectableTowerType> _mTowerTypes = new SerializableList<DRARORO.AchievementSelectableTowerType>();
        bool _mAllowOtherTowerTypes;

        #endregion


        #region properties

        [DisplayName("Allow other tower types?"),
         Description("False=(fail if other tower types have been used);True=(ignore other tower types)"),
         PropertySortOrder(1)]
        public bool mAllowOtherTowerTypes { get { return _mAllowOtherTowerTypes; } set { _mAllowOtherTowerTypes = value; } }

        [DisplayName("Tower Types"),
         Description("Array of tower types to be considered for achievement;Empty=(consider all tower types)"),
         PropertySortOrder(0)]
        public SerializableList<DRARORO.AchievementSelectableTowerType> mTowerTypes { get { return _mTowerTypes; } set { _mTowerTypes = value; } }

        [Browsable(false)]
        public override int ClassHashCode
        {
            get
            {
                return StaticClassHashCode;
            }
        }

        [Browsable(false)]
        public override uint ClassVersion
        {
            get
            {
                return StaticClassVersion;
            }
        }

        [Browsable(false)]
        public override string FileExtension
        {
            get
            {
                return StaticFileExtension;
            }
        }

        [Browsable(false)]
        public override string DisplayName
        {
            get
            {
                return StaticDisplayName;
            }
        }

        [Browsable(false)]
        public static new int StaticClassHashCode
        {
            get
            {
                return -327933751;
            }
        }

        [Browsable(false)]
        public static new uint StaticClassVersion
        {
            get
            {
                return 5;
            }
        }

        [Browsable(false)]
        public static new string StaticFileExtension
        {
            get
            {
                return "";
            }
        }

        [Browsable(false)]
        public static new string StaticDisplayName
        {
            get
            {
                return "";
            }
        }

        #endregion

        #region functions

        protected override bool Serialize(IXVEVO.HPSerializationContext context, IXVEVO.HPStream stream, bool save)
        {
            bool success = true;

            long currOffset = stream.GetOffset();
            int invalidClassHashCode = StaticClassHashCode;
            // Version 5 shifted left 24 gives 0x05000000, a placeholder with a size of zero that
            // holds the header slot until the real size is known.
            UInt32 mClassHashCodeClassSize = StaticClassVersion << 24;
            if (success)
            {
                success = Serialize(context, stream, save, ref mClassHashCodeClassSize);
            }
            // For a stored header of 0x05000020 this yields version 5 and size 32.
            UInt32 loadedClassVersion = (mClassHashCodeClassSize >> 24);
            UInt32 loadedClassSize = (mClassHashCodeClassSize & 0x00ffffff);
            if (success)
            {
                success = Serialize(context, stream, save, ref invalidClassHashCode);
            }
            if (save == false)
            {
                // Data stored with any version number other than 5 is rejected here and is not
                // read field by field.
                if ((loadedClassVersion != TowerBaseAchievementTask.StaticClassVersion) ||
                    (invalidClassHashCode != TowerBaseAchievementTask.StaticClassHashCode))
                {
                    success = false;
                }

            }
            if (_mTowerTypes == null)
                _mTowerTypes = new DRARORO.SerializableList<DRARORO.AchievementSelectableTowerType>();            
            if (success)
            {
                // Stream order is mAllowOtherTowerTypes, then mTowerTypes, then base task data;
                // save and load must keep it identical.
                success = Serialize(context, stream, save, ref _mAllowOtherTowerTypes);
            }
            if (success)
                success = SerializePointer<DRARORO.AchievementSelectableTowerType>(context, stream, save, ref _mTowerTypes, false);            
            if (success)
            {
                success = base.Serialize(context, stream, save);
            }

            long endOffset = stream.GetOffset();
            // Includes the header and hash, so it matches the size stored in the header on a good
            // load.
            long size = endOffset - currOffset;
            if (save)
            {
                // Go back and write the size with the correct size that we just calculated
                mClassHashCodeClassSize = ((UInt32)ClassVersion << 24) | (UInt32)size;
                // With 32 bytes written, the header packs to 0x05000020, the value the load path
                // splits back into version 5 and size 32.
                stream.SeekAbsolute(currOffset);
                Serialize(context, stream, save, ref mClassHashCodeClassSize);
                stream.SeekAbsolute(endOffset);
            }

            if (save == false)
            {
                // After a failed hash or version check only the header and hash were read, so the
                // sizes differ and the seek skips the rest of the stored block.
                if (loadedClassSize != size)
                {
                    stream.SeekAbsolute(currOffset + loadedClassSize);
                    success = false;
                }
            }

            return success;
        }

        public override bool SerializeMember(IXVEVO.HPSerializationContext context, string memberName, IXVEVO.HPStream stream, bool save)
        {
            // Matches exact member names to the same calls Serialize uses; other names go to the
            // base task.
            if (memberName == "mAllowOtherTowerTypes")
            {
                return Serialize(context, stream, save, ref _mAllowOtherTowerTypes);
            }
            if (memberName == "mTowerTypes")
            {
                return SerializePointer<DRARORO.AchievementSelectableTowerType>(context, stream, save, ref _mTowerTypes, false);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(IXVEVO.HPSerializationContext context, System.Xml.XmlNode node)
        {
            switch (node.Name)
            {
                case "base":
                    {
                        bool success = true;
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            success &= base.SerializeMemberFromXml(context, childNode);
                        }
                        return success;
                    }
                case "mAllowOtherTowerTypes":
                    {
                        mAllowOtherTowerTypes = Boolean.Parse(node.InnerXml);
                        return true;
                    }
                case "mTowerTypes":
                    {
                        // A present element replaces the whole list with a fresh one, so entries
                        // are never merged with existing ones, and an absent element leaves the
                        // current list as it is. Each child is read with no type name given, and
                        // the result is cast, so a child of another type throws
                        // InvalidCastException.
                        mTowerTypes = new SerializableList<DRARORO.AchievementSelectableTowerType>();
                        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
                        {
                            mTowerTypes.Add((DRARORO.AchievementSelectableTowerType)SerializeObjectFromXml(context, childNode, null));
                        }
                        return true;
                    }
            }
            return base.SerializeMemberFromXml(context, node);
        }

        protected override bool SerializeToXml(IXVEVO.HPSerializationContext context, string nodeName)
        {
            bool success = true;

            context.XmlWriter.WriteStartElement(nodeName);
            if (RefCount > 1)
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
            success = success && base.SerializeToXml(context, "base");
            context.XmlWriter.WriteElementString("mAllowOtherTowerTypes", mAllowOtherTowerTypes.ToString());
            // An empty or null list writes no element, so on reload the list keeps whatever the
            // object held before loading.
            if (mTowerTypes != null && mTowerTypes.Count > 0)
            {
                context.XmlWriter.WriteStartElement("mTowerTypes");
                foreach (DRARORO.AchievementSelectableTowerType inst in mTowerTypes)
                {
                    // Each entry is written under its runtime type name, so every entry must be
                    // non-null.
                    SerializeObjectToXml(context, inst, inst.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();

            return success;
        }

        #endregion
    }
}
