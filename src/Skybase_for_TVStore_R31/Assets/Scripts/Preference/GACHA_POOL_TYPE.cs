public enum GACHA_POOL_TYPE : byte
{
    CHAR_BAT,
    ITEM,
}
