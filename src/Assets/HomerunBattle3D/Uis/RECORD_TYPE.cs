public enum RECORD_TYPE : byte
{
    BEST_SCORE,
    LONGEST,
    COMBO,
}
