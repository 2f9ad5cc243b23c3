namespace DRARORO {
    public partial class ExclusionTowerType : DRARORO.HPSerializable {
    }
}
