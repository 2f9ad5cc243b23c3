/*
 * Adds entry and exit spawn point names to a mob-spawning event, and saves and loads them in two
 * forms: a binary block and an XML element. The binary path first writes a header word and the
 * class hash. It then writes the two names and the base class's data, and finally goes back to
 * store the block's real size in the header. The XML path writes the base members inside a nested
 * base element ahead of the names. Reading XML sends each child element to a field by its name.
 * SerializeMember lets a single field be read or written by its name.
 */
using System; using System.Collections.Generic; using System.Text;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;

namespace DRARORO
{
    public class SpawnGroundMobsEvent : SpawnMobsEvent
    {
        private string _mEntrySpawnName;
        private string _mExitSpawnName;
    
        [System.ComponentModel.Browsable  (false)]
        public override int ClassHashCode
        {
            get { return StaticClassHashCode; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override uint ClassVersion
        {
            get { return StaticClassVersion; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override string FileExtension
        {
            get { return StaticFileExtension; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public override string DisplayName
        {
            get { return StaticDisplayName; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  int StaticClassHashCode
        {
            get { return -814210314; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  uint StaticClassVersion
        {
            get { return 0; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  string StaticFileExtension
        {
            get { return ""; }
        }
    
        [System.ComponentModel.Browsable  (false)]
        public static  string StaticDisplayName
        {
            get { return ""; }
        }
    
        [ System.ComponentModel.Description("Name of the spawn point to spawn in at.")]
        [ System.ComponentModel.DisplayName("EntrySpawnName")]
        [ PropertySortOrder(0)]
        public string mEntrySpawnName
        {
            get { return _mEntrySpawnName; }
            set { _mEntrySpawnName = value; }
        }
    
        [ System.ComponentModel.Description("Name of the spawn point to exit at.")]
        [ System.ComponentModel.DisplayName("ExitSpawnName")]
        [ PropertySortOrder(1)]
        public string mExitSpawnName
        {
            get { return _mExitSpawnName; }
            set { _mExitSpawnName = value; }
        }
    
        /// <summary>
        /// One method serves both directions: with save true each ref value is written, and with
        /// save false the same calls read into it. The sequence of calls is therefore the binary
        /// format itself.
        /// </summary>
        protected  override bool Serialize(HPSerializationContext context, HPStream stream, bool save)
        {
            bool success = true;
    
            long lStartOffset = stream.GetOffset();
            int expectedClassHash = StaticClassHashCode;
            // The header word keeps the version in its top 8 bits and the block size in its low
            // 24. On save the size part starts at zero and is filled in at the end. For example,
            // version 0 and a 40-byte block give 0x00000028.
            uint combinedClassInfo = StaticClassVersion << 24;
            if (success) success = Serialize(context, stream, save, ref combinedClassInfo);
            uint loadedClassVersion = combinedClassInfo >> 24;
            uint loadedClassSize = combinedClassInfo & 0xFFFFFF;
            if (success) success = Serialize(context, stream, save, ref expectedClassHash);
            // On load, a version or hash that differs from this class's constants fails the read.
            // Every later step is guarded by success, so no member is read after that.
            if (!save)
            {
                if ( loadedClassVersion != StaticClassVersion || expectedClassHash != StaticClassHashCode )
                {
                    success = false;
                }
            }
    
            // A load must replay exactly this order: the two names first, then the base class's
            // data.
            if (success) success = Serialize(context, stream, save, ref _mEntrySpawnName);
            if (success) success = Serialize(context, stream, save, ref _mExitSpawnName);
    
            if (success) success = base.Serialize(context, stream, save);
    
            long lEndOffset = stream.GetOffset();
    
            long loadedByteSize = lEndOffset - lStartOffset;
            // The size is known only after everything has been written. The stream therefore seeks
            // back to the header, rewrites it with the version and the measured size, then returns
            // to the end so later writes append.
            if (save)
            {
                combinedClassInfo = (ClassVersion << 24) | ((uint)loadedByteSize);
                stream.SeekAbsolute(lStartOffset);
                Serialize(context, stream, true, ref combinedClassInfo); 
                stream.SeekAbsolute(lEndOffset);
            }
            // If the bytes consumed differ from the stored size, as also happens after a failed
            // header check, the stream jumps to the end of the stored block so the caller can
            // continue past it, and the load reports failure.
            if (!save)
            {
                if ((long)loadedClassSize != loadedByteSize)
                {
                    stream.SeekAbsolute(lStartOffset + loadedClassSize);
                    success = false;
                }
            }
            return success;
        }
    
        #region MemberSerialize
        /// <summary>
        /// Any name other than the two own fields is passed to the base class.
        /// </summary>
        public override bool SerializeMember(HPSerializationContext context, string memberName, HPStream stream, bool save)
        {
            if (memberName == "mEntrySpawnName")
            {
                return Serialize(context, stream, save, ref _mEntrySpawnName);
            }
            else if (memberName == "mExitSpawnName")
            {
                return Serialize(context, stream, save, ref _mExitSpawnName);
            }
            else
            {
                return base.SerializeMember(context, memberName, stream, save);
            }
        }
        #endregion MemberSerialize
    
        #region XmlSerialize
        protected  override bool SerializeMemberFromXml(HPSerializationContext context, XmlNode node)
        {
            switch ( node.Name )
            {
            // The base element holds the base class's members. Each child is handed to the base,
            // and &= keeps going through all children while remembering any failure.
            case "base":
            {
                bool success = true;
                foreach ( XmlNode child in node.ChildNodes )
                {
                    success &= base.SerializeMemberFromXml(context, child);
                }
                return success;
            }    
            case "mEntrySpawnName":
            {
                mEntrySpawnName = node.InnerText;
                return true;
            }
            case "mExitSpawnName":
            {
                mExitSpawnName = node.InnerText;
                return true;
            }
            }
            return base.SerializeMemberFromXml(context, node);
        }
    
        protected  override bool SerializeToXml(HPSerializationContext context, string nodeName)
        {
            bool success = true;
    
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when the object has more than one reference.
            if ( RefCount > 1 )
            {
                context.XmlWriter.WriteAttributeString("Xref", Xref.ToString());
            }
    
            success = success && base.SerializeToXml(context, "base");
            // A null name is written as empty text, so after a round trip through XML it comes
            // back as an empty string rather than null.
            context.XmlWriter.WriteElementString("mEntrySpawnName", mEntrySpawnName == null ? "" : mEntrySpawnName);
            context.XmlWriter.WriteElementString("mExitSpawnName", mExitSpawnName == null ? "" : mExitSpawnName);
            context.XmlWriter.WriteEndElement();
            return success;
        }
        #endregion XmlSerialize
    }
}
