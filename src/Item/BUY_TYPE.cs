// How an item is paid for (the tables' buy_type column).
public enum BUY_TYPE : byte
{
    COIN,
    RUNE,
    TROPHY,
    INAPP,
}
