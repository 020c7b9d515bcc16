public enum BALL_STATE : byte
{
    THROWING,
    FLYING,
}
