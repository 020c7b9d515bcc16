public enum GENDER : byte
{
    MALE,
    FEMALE,
}
