namespace DRARORO {
    public partial class GameMusicSettings : DRARORO.HPSerializable {
    }
}
