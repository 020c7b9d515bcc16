// How often a character's animation plays.
public enum LOOP_TYPE : byte
{
    ONCE,
}
