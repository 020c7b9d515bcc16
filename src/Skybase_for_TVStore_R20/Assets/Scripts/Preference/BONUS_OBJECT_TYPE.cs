public enum BONUS_OBJECT_TYPE : byte
{
    GO_LEFT,
}
