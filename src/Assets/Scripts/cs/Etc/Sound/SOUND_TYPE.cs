public enum SOUND_TYPE : byte
{
    BG,
    BGM,
    FX,
}
