// The consumable items by their item index.
public enum CONSUMABLE_TYPE
{
    ANGER_POWER = 700001,
    POWER = 700002,
    CRITICAL_POWER = 700003,
    POINT = 700004,
}
