// The scene's layers by number.
public enum LAYER
{
    UI = 5,
}
