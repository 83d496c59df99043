namespace BriroZo.Wpf;

/// <summary>
/// Angle helpers used by the geometry code; angles are in degrees unless named radians.
/// </summary>
public static class MathEx
{
    public static double DegreesToRadians(double degrees) => degrees * Math.PI / 180.0;

    public static double RadiansToDegrees(double radians) => radians * 180.0 / Math.PI;

    /// <summary>
    /// Brings an angle into the range [0, 360).
    /// </summary>
    public static double CoerceAngle(double degrees)
    {
        var angle = degrees % 360.0;
        return angle < 0 ? angle + 360.0 : angle;
    }
}
