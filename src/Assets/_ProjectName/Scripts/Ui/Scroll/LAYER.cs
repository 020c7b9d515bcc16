// The scene's layers by number.
public enum LAYER
{
    DEFAULT = 0,
    UI = 5,
}
