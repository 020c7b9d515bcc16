public enum ITEM_TYPE : byte
{
    CHARACTER,
    BAT,
    ITEM,
    BUFF,
}
