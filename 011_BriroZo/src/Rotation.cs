/// <summary>
/// Values are degrees, so (int)Rotate90 gives 90.
/// </summary>
public enum Rotation
{
    RotateNone = 0,
    Rotate90 = 90,
    Rotate180 = 180,
    Rotate270 = 270,
}
