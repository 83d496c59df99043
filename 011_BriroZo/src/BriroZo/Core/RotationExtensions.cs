/*
 * Turns a Rotation a quarter turn either way, wrapping within 0 to 359 degrees.
 */
namespace BriroZo.Core;

public static class RotationExtensions
{
    public static Rotation RotateRight(this Rotation rotation)
    {
        return (Rotation)(((int)rotation + 90) % 360);
    }

    public static Rotation RotateLeft(this Rotation rotation)
    {
        // Adding 360 keeps the value non-negative before the modulo, so 0 turned left gives 270.
        return (Rotation)(((int)rotation + 360 - 90) % 360);
    }
}
