public enum CAPTURE_TYPE : byte
{
    CAPTURE_3D,
    CAPTURE_3D_WITH_UI,
}
