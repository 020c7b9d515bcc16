// Where the character stands in a screenshot.
public enum CHARACTER_ANCHOR : byte
{
    CENTER,
}
