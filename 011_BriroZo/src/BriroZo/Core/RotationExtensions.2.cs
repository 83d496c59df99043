namespace BriroZo.Core;

/// <summary>
/// Extensions for <see cref="Rotation"/>.
/// </summary>
public static class RotationExtensions
{
    /// <summary>
    /// Rotates the input <see cref="Rotation"/> value to the right. Rotating to the
    /// right is the equivalent of a clockwise rotation.
    /// </summary>
    /// <param name="rotation">A <see cref="Rotation"/> to rotate.</param>
    /// <returns>The rotated value.</returns>
    public static Rotation RotateRight(this Rotation rotation) => (Rotation) (((int) rotation + 90) % 360);

    /// <summary>
    /// Rotates the input <see cref="Rotation"/> value to the left. Rotating to the
    /// left is the equivalent of a counterclockwise rotation.
    /// </summary>
    /// <param name="rotation">A <see cref="Rotation"/> to rotate.</param>
    /// <returns>The rotated value.</returns>
    public static Rotation RotateLeft(this Rotation rotation) => (Rotation) (((int) rotation + 270) % 360);
}
