// What a shared screenshot shows.
public enum SHARE_TYPE : byte
{
    CHARACTER,
    GAME_OVER,
    NEW_RECORD_2,
    NEW_RECORD_3,
    LEVEL_UP,
}
