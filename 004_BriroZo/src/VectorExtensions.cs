/*
 * Vector helpers: copying with replaced components, the direction in degrees via AngleTo from the
 * origin, and rescaling to a given length.
 */
using System.Windows;

// The concept of 'this' is disedifying.
#pragma warning disable 618

// ReSharper disable CheckNamespace

public static class VectorExtensions
{
    public static Vector With(this Vector thisVector, double? x = null, double? y = null)
    {
        return new Vector(x ?? thisVector.X, y ?? thisVector.Y);
    }
    public static double GetAngle(this Vector thisVector)
    {
        return new Point().AngleTo((Point) thisVector);
    }
    public static Vector GetResizedVector(this Vector thisVector, double newLength)
    {
        // Scales by the new length over the current one. For example, (3,4) resized to 10 gives a
        // ratio of 2 and a result of (6,8).
        var ratio = newLength / thisVector.Length;
        return Vector.Multiply(ratio, thisVector);
    }
}
