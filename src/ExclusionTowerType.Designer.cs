namespace DRARORO {
    public partial class ExclusionTowerType : DRARORO.HPSerializable {
        private string _mTowerTypeName = "";

        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode {
            get {
                return 800718662;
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
                return 800718662;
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
        
        [System.ComponentModel.Description("Select tower type to exclude.")]
        [System.ComponentModel.DisplayName("TowerTypeName")]
        [DropDownListFunction("AMP.FormMain", "GetTowerTypeNames")]
        [PropertySortOrder(0)]
        public string mTowerTypeName {
            get {
                return this._mTowerTypeName;
            }
            set {
                this._mTowerTypeName = value;
            }
        }

        protected override bool Serialize(DRARORO.HPSerializationContext context, DRARORO.HPStream stream, bool save) {
            bool success = true;
            long objOffset = stream.GetOffset();
            int tempClassHash = ExclusionTowerType.StaticClassHashCode;
            uint classHashAndVersion = (uint)((ExclusionTowerType.StaticClassVersion << 24));
            if ((success == true)) {
                success = HPSerializable.Serialize<uint>(context, stream, save, ref classHashAndVersion);
            }
            uint dataClassVersion = (uint)((classHashAndVersion >> 24));
            uint dataSize = (uint)((classHashAndVersion & 16777215));
            if ((success == true)) {
                success = HPSerializable.Serialize<int>(context, stream, save, ref tempClassHash);
            }
            if ((save == false)) {
                if (((dataClassVersion != ExclusionTowerType.StaticClassVersion) 
                            || (tempClassHash != ExclusionTowerType.StaticClassHashCode))) {
                    success = false;
                }
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);
            }
            if ((success == true)) {
                success = base.Serialize(context, stream, save);
            }
            long endOffset = stream.GetOffset();
            long dataSize_temp = ((endOffset - objOffset));
            if ((save == true)) {
                classHashAndVersion = ((uint)(((this.ClassVersion << 24) 
                            | ((uint)(dataSize_temp)))));
                stream.SeekAbsolute(objOffset);
                HPSerializable.Serialize<uint>(context, stream, save, ref classHashAndVersion);
                stream.SeekAbsolute(endOffset);
            }
            if (((save == false) 
                        && (dataSize_temp != dataSize))) {
                stream.SeekAbsolute((objOffset + dataSize));
                success = false;
            }
            return success;
        }
        
        public override bool SerializeMember(DRARORO.HPSerializationContext context, string memberName, DRARORO.HPStream stream, bool save) {
            if ((memberName == "mTowerTypeName")) {
                return HPSerializable.Serialize(context, stream, save, ref _mTowerTypeName);
            }
            return base.SerializeMember(context, memberName, stream, save);
        }

        protected override bool SerializeMemberFromXml(DRARORO.HPSerializationContext context, System.Xml.XmlNode node) {
            switch (node.Name) {
                case "base":
                    bool success = true;
                    foreach (System.Xml.XmlNode childNode in node.ChildNodes) {
                        success = (success 
                                    & base.SerializeMemberFromXml(context, childNode));
                    }
                    return success;
                case "mTowerTypeName":
                    this.mTowerTypeName = node.InnerText;
                    return true;
            }
            return base.SerializeMemberFromXml(context, node);
        }
        
        protected override bool SerializeToXml(DRARORO.HPSerializationContext context, string nodeName) {
            bool success = true;
            context.XmlWriter.WriteStartElement(nodeName);
            if ((this.RefCount > 1)) {
                context.XmlWriter.WriteAttributeString("Xref", this.Xref.ToString());
            }
            success = (success 
                        && base.SerializeToXml(context, "base"));
            context.XmlWriter.WriteElementString("mTowerTypeName", ((this.mTowerTypeName == null) 
                            ? "" : this.mTowerTypeName));
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
