namespace DRARORO {
    public partial class GameMusicSettings : DRARORO.HPSerializable {
        private float _mBossMobIntensity = 45F;
        
        private float _mBossMobIntensityWithCore = 60F;
        
        private float _mDistanceCurve = 6F;
        
        private float _mMagicMultiplier = 7F;
        
        private float _mNormalMobIntensity = 4F;
        
        private float _mNormalMobIntensityWithCore = 6F;
        
        private float _mStrongMobIntensity = 6F;
        
        private float _mStrongMobIntensityWithCore = 12F;

        [System.ComponentModel.Browsable(false)]
        public override int ClassHashCode {
            get {
                return -1520646640;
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
                return "gamemusicsettings";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public override string DisplayName {
            get {
                return "Game Music Settings";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static int StaticClassHashCode {
            get {
                return -1520646640;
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
                return "gamemusicsettings";
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public static string StaticDisplayName {
            get {
                return "Game Music Settings";
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Boss Mob Intensity")]
        [PropertySortOrder(1)]
        public float mBossMobIntensity {
            get {
                return this._mBossMobIntensity;
            }
            set {
                this._mBossMobIntensity = value;
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Boss Mob Intensity With Core")]
        [PropertySortOrder(0)]
        public float mBossMobIntensityWithCore {
            get {
                return this._mBossMobIntensityWithCore;
            }
            set {
                this._mBossMobIntensityWithCore = value;
            }
        }
        
        [System.ComponentModel.Description("Magic number.")]
        [System.ComponentModel.DisplayName("Distance Curve")]
        [PropertySortOrder(6)]
        public float mDistanceCurve {
            get {
                return this._mDistanceCurve;
            }
            set {
                this._mDistanceCurve = value;
            }
        }
        
        [System.ComponentModel.Description("Magic number.")]
        [System.ComponentModel.DisplayName("Magic Multiplier")]
        [PropertySortOrder(7)]
        public float mMagicMultiplier {
            get {
                return this._mMagicMultiplier;
            }
            set {
                this._mMagicMultiplier = value;
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Normal Mob Intensity")]
        [PropertySortOrder(5)]
        public float mNormalMobIntensity {
            get {
                return this._mNormalMobIntensity;
            }
            set {
                this._mNormalMobIntensity = value;
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Normal Mob Intensity With Core")]
        [PropertySortOrder(4)]
        public float mNormalMobIntensityWithCore {
            get {
                return this._mNormalMobIntensityWithCore;
            }
            set {
                this._mNormalMobIntensityWithCore = value;
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Strong Mob Intensity")]
        [PropertySortOrder(3)]
        public float mStrongMobIntensity {
            get {
                return this._mStrongMobIntensity;
            }
            set {
                this._mStrongMobIntensity = value;
            }
        }
        
        [System.ComponentModel.Description("Base value of mob intensity used in music blending.")]
        [System.ComponentModel.DisplayName("Strong Mob Intensity With Core")]
        [PropertySortOrder(2)]
        public float mStrongMobIntensityWithCore {
            get {
                return this._mStrongMobIntensityWithCore;
            }
            set {
                this._mStrongMobIntensityWithCore = value;
            }
        }

        protected override bool Serialize(DRARORO.HPSerializationContext context, DRARORO.HPStream stream, bool save) {
            bool success = true;
            long objOffset = stream.GetOffset();
            int tempClassHash = GameMusicSettings.StaticClassHashCode;
            uint classHashAndVersion = (uint)((GameMusicSettings.StaticClassVersion << 24));
            if ((success == true)) {
                success = HPSerializable.Serialize<uint>(context, stream, save, ref classHashAndVersion);
            }
            uint dataClassVersion = (uint)((classHashAndVersion >> 24));
            uint dataSize = (uint)((classHashAndVersion & 16777215));
            if ((success == true)) {
                success = HPSerializable.Serialize<int>(context, stream, save, ref tempClassHash);
            }
            if ((save == false)) {
                if (((dataClassVersion != GameMusicSettings.StaticClassVersion) || (tempClassHash != GameMusicSettings.StaticClassHashCode))) {
                    success = false;
                }
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mBossMobIntensity);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mBossMobIntensityWithCore);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mDistanceCurve);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mMagicMultiplier);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mNormalMobIntensity);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mNormalMobIntensityWithCore);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mStrongMobIntensity);
            }
            if ((success == true)) {
                success = HPSerializable.Serialize(context, stream, save, ref _mStrongMobIntensityWithCore);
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
            if ((memberName == "mBossMobIntensity")) {
                return HPSerializable.Serialize(context, stream, save, ref _mBossMobIntensity);
            }
            if ((memberName == "mBossMobIntensityWithCore")) {
                return HPSerializable.Serialize(context, stream, save, ref _mBossMobIntensityWithCore);
            }
            if ((memberName == "mDistanceCurve")) {
                return HPSerializable.Serialize(context, stream, save, ref _mDistanceCurve);
            }
            if ((memberName == "mMagicMultiplier")) {
                return HPSerializable.Serialize(context, stream, save, ref _mMagicMultiplier);
            }
            if ((memberName == "mNormalMobIntensity")) {
                return HPSerializable.Serialize(context, stream, save, ref _mNormalMobIntensity);
            }
            if ((memberName == "mNormalMobIntensityWithCore")) {
                return HPSerializable.Serialize(context, stream, save, ref _mNormalMobIntensityWithCore);
            }
            if ((memberName == "mStrongMobIntensity")) {
                return HPSerializable.Serialize(context, stream, save, ref _mStrongMobIntensity);
            }
            if ((memberName == "mStrongMobIntensityWithCore")) {
                return HPSerializable.Serialize(context, stream, save, ref _mStrongMobIntensityWithCore);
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
                case "mBossMobIntensity":
                    this.mBossMobIntensity = float.Parse(node.InnerXml);
                    return true;
                case "mBossMobIntensityWithCore":
                    this.mBossMobIntensityWithCore = float.Parse(node.InnerXml);
                    return true;
                case "mDistanceCurve":
                    this.mDistanceCurve = float.Parse(node.InnerXml);
                    return true;
                case "mMagicMultiplier":
                    this.mMagicMultiplier = float.Parse(node.InnerXml);
                    return true;
                case "mNormalMobIntensity":
                    this.mNormalMobIntensity = float.Parse(node.InnerXml);
                    return true;
                case "mNormalMobIntensityWithCore":
                    this.mNormalMobIntensityWithCore = float.Parse(node.InnerXml);
                    return true;
                case "mStrongMobIntensity":
                    this.mStrongMobIntensity = float.Parse(node.InnerXml);
                    return true;
                case "mStrongMobIntensityWithCore":
                    this.mStrongMobIntensityWithCore = float.Parse(node.InnerXml);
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
            context.XmlWriter.WriteElementString("mBossMobIntensity", this.mBossMobIntensity.ToString());
            context.XmlWriter.WriteElementString("mBossMobIntensityWithCore", this.mBossMobIntensityWithCore.ToString());
            context.XmlWriter.WriteElementString("mDistanceCurve", this.mDistanceCurve.ToString());
            context.XmlWriter.WriteElementString("mMagicMultiplier", this.mMagicMultiplier.ToString());
            context.XmlWriter.WriteElementString("mNormalMobIntensity", this.mNormalMobIntensity.ToString());
            context.XmlWriter.WriteElementString("mNormalMobIntensityWithCore", this.mNormalMobIntensityWithCore.ToString());
            context.XmlWriter.WriteElementString("mStrongMobIntensity", this.mStrongMobIntensity.ToString());
            context.XmlWriter.WriteElementString("mStrongMobIntensityWithCore", this.mStrongMobIntensityWithCore.ToString());
            context.XmlWriter.WriteEndElement();
            return success;
        }
    }
}
