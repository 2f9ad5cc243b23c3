/*
 * Event holds a name and a list of MissionScriptEvent objects, and moves them between a binary
 * HPStream and XML through its HPSerializable overrides. Serialize reads or writes a header word
 * that packs version and byte size, then the class hash, the name, the list pointer and the base
 * class data, and on save patches the header once the size is known. SerializeMember handles one
 * named member and passes any other name to the base class. SerializeMemberFromXml and
 * SerializeToXml map each member to a child element, with base class data nested under a "base"
 * element.
 */
namespace DRARORO {
        using System;
    
    public partial class Event : DRARORO.HPSerializable {
        private string _mName;
    
        /// <summary>
        /// Starts as an empty list rather than null; Serialize also recreates it when null, so the
        /// pointer call never gets a null reference.
        /// </summary>
        private SerializableList<MissionScriptEvent> _mScriptEvents = new SerializableList<MissionScriptEvent>();
    
        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode {
            get {
                // Must equal StaticClassHashCode, since on load Serialize compares the stored hash
                // with the static one and fails on any mismatch.
                return -1306046081;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override uint ClassVersion {
            get {
                return 0;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override string FileExtension {
            get {
                return "";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override string DisplayName {
            get {
                return "";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode {
            get {
                return -1306046081;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static uint StaticClassVersion {
            get {
                return 0;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static string StaticFileExtension {
            get {
                return "";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName {
            get {
                return "";
            }
        }
        
        [System.ComponentModel.Description("Name of the event for identification.")]
        [System.ComponentModel.DisplayName("Event Name")]
        [PropertySortOrder(0)]
        public string mName {
            get {
                return this._mName;
            }
            set {
                this._mName = value;
            }
        }
        
        [System.ComponentModel.Description("Array of immediate events.")]
        [System.ComponentModel.DisplayName("SubEvents")]
        [PropertySortOrder(1)]
        [SelectableType()]
        public SerializableList<MissionScriptEvent> mScriptEvents {
            get {
                return this._mScriptEvents;
            }
            set {
                this._mScriptEvents = value;
            }
        }

        protected override bool Serialize(DRARORO.HPSerializationContext context, DRARORO.HPStream stream, bool save) {
            bool success = true;
            long objOffset = stream.GetOffset();
            int tempClassHash = Event.StaticClassHashCode;
            // On save only the version sits in the top 8 bits here, and the size is filled in
            // after the body is written; on load the value read from the stream replaces it.
            uint classHashAndVersion = (uint)((Event.StaticClassVersion << 24));
            if ((success == true)) {
                success = HPSerializable.Serialize<uint>(context, stream, save, ref classHashAndVersion);
            }
            // The header splits into version (top 8 bits) and size (low 24 bits); for example
            // 0x00000120 gives version 0 and a size of 288 bytes.
            uint dataClassVersion = (uint)((classHashAndVersion >> 24));
            uint dataSize = (uint)((classHashAndVersion & 16777215));
            if ((success == true)) {
                success = HPSerializable.Serialize<int>(context, stream, save, ref tempClassHash);
            }
            // A version or hash mismatch sets success to false, which skips every member read
            // below, but the size check at the end still runs.
            if ((save == false)) {
                if (((dataClassVersion != Event.StaticClassVersion) 
                            || (tempClassHash != Event.StaticClassHashCode))) {
                    success = false;
                }
            }
            if ((_mScriptEvents == null)) {
                _mScriptEvents = new SerializableList<MissionScriptEvent>();
            }
            // Name, then list, then base data fixes the binary layout, so reordering these calls
            // breaks reading of existing data.
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mName);
            }
            if ((success == true)) {
                success = HPSerializable.SerializePointer(context, stream, save, ref _mScriptEvents, false);
            }
            if ((success == true)) {
                success = base.Serialize(context, stream, save);
            }
            long endOffset = stream.GetOffset();
            // Measured from objOffset, so the size includes the header word and the hash as well
            // as the members.
            long dataSize_temp = ((endOffset - objOffset));
            if ((save == true)) {
                // The size is OR'd in without masking, so it only stays clear of the version bits
                // while it is at most 16777215 bytes.
                classHashAndVersion = ((uint)(((this.ClassVersion << 24) 
                            | ((uint)(dataSize_temp)))));
                // The header is rewritten in place and the stream is returned to endOffset, so the
                // caller continues after this object.
                stream.SeekAbsolute(objOffset);
                HPSerializable.Serialize<uint>(context, stream, save, ref classHashAndVersion);
                stream.SeekAbsolute(endOffset);
            }
            // If the bytes read differ from the stored size, the stream jumps to objOffset plus
            // the stored size; a stored 40 with 32 read seeks to objOffset + 40, yet failure is
            // still returned.
            if (((save == false) 
                        && (dataSize_temp != dataSize))) {
                stream.SeekAbsolute((objOffset + dataSize));
                success = false;
            }
            return success;
        }
        
        public override bool SerializeMember(DRARORO.HPSerializationContext context, string memberName, DRARORO.HPStream stream, bool save) {
            if ((memberName == "mName")) {
                return HPSerializable.Serialize(context, stream, save, ref _mName);
            }
            if ((memberName == "mScriptEvents")) {
                return HPSerializable.SerializePointer(context, stream, save, ref _mScriptEvents, false);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(DRARORO.HPSerializationContext context, System.Xml.XmlNode node) {
            switch (node.Name) {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes) {
                        // The non-short-circuit & keeps processing every child under "base" even
                        // after one fails.
                        success = (success 
                                    & base.SerializeMemberFromXml(context, childNode));
                    }
                    return success;
                case "mName":
                    this.mName = node.InnerText;
                    return true;
                case "mScriptEvents":
                    // The list is replaced, not appended to, and each child element becomes one
                    // entry; this case returns true whatever the children produce.
                    this.mScriptEvents = new SerializableList<MissionScriptEvent>();
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes) {
                        this.mScriptEvents.Add(((MissionScriptEvent)(DRARORO.HPSerializable.SerializeObjectFromXml(context, childNode, null))));
                    }
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        
        protected override bool SerializeToXml(DRARORO.HPSerializationContext context, string nodeName) {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            // The Xref attribute is written only when the object is referenced more than once.
            if ((this.RefCount > 1)) {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }
            success = (success 
                        && base.SerializeToXml(context, "base"));
            // A null name is written as an empty element, so reading it back yields "" rather than
            // null.
            context.XmlWriter.WriteElementString("mName", ((this.mName == null) 
                            ? "" : this.mName));
            // A null or empty list writes no element, so loading leaves the list at its default
            // empty value.
            if (((this.mScriptEvents != null) 
                        && (this.mScriptEvents.Count > 0))) {
                context.XmlWriter.WriteStartElement("mScriptEvents");
                foreach (MissionScriptEvent obj in this.mScriptEvents) {
                    HPSerializable.SerializeObjectToXml(context, obj, obj.GetType().Name);
                }
                context.XmlWriter.WriteEndElement();
            }
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
