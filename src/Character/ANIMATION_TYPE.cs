public enum ANIMATION_TYPE : byte
{
    NONE,
    IDLE,
    MAIN_IDLE,
    MAIN_TO_GAME,
    GAME_TO_MAIN,
    STAND_NORMAL,
    STAND_READY,
    GAME_SWING,
    HIT,
    WIN,
    PITCH,
    PITCHING,
    FACER_START,
}
