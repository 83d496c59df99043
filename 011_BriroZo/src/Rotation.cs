/// <summary>
/// Values are degrees, so (int)Rotate_90 gives 90.
/// </summary>
public enum Rotation
{
    Rotate_0 = 0,
    Rotate_90 = 90,
    Rotate_180 = 180,
    Rotate_270 = 270,
}
