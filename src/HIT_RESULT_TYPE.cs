// Where a hit ball ends, by the stadium's zones it crosses first.
public enum HIT_RESULT_TYPE : byte
{
    HOMERUN_INNER,
    HOMERUN,
    COLLIDE_ON_FENSE,
    ELSE,
}
