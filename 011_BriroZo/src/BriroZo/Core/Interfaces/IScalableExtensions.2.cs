using BriroZo.Core.Geometry;

namespace BriroZo.Core.Interfaces;

public static class IScalableExtensions
{
    /// <summary>
    /// Scales the specified value by the given scaling factor.
    /// </summary>
    /// <param name="scalable">The object whose scaling factor is applied to the value.</param>
    /// <param name="value">The value to scale.</param>
    /// <returns>The scaled value, calculated as the original value multiplied by the scaling factor.</returns>
    /// <example>
    /// <code>
    /// float result = someThing.ScaleValue(10.5f);
    /// // result will be 21.0f if ScaleFactor is 2
    /// </code>
    /// </example>
    public static float ScaleValue(this IScalable scalable, float value)
    {
        // There is no guard: a ScaleFactor of 0 makes every result 0.
        return value * scalable.ScaleFactor;
    }

    /// <summary>
    /// Converts a non-scaled value to its scaled equivalent by dividing by the scale factor.
    /// </summary>
    /// <param name="nonScaledValue">The non-scaled value to convert.</param>
    /// <returns>The scaled equivalent of the non-scaled value, calculated as nonScaledValue / ScaleFactor.</returns>
    /// <example>
    /// If ScaleFactor is 1.5 and nonScaledValue is 30, the result will be 20 (30 / 1.5).
    /// </example>
    public static float InScaledUnits(this IScalable scalable, float nonScaledValue)
    {
        // A ScaleFactor of 0 gives infinity (NaN when the value is also 0), not an exception.
        return nonScaledValue / scalable.ScaleFactor;
    }

    /// <summary>
    /// Calculates the greater of the specified value and the minimum value converted to scaled units.
    /// </summary>
    /// <param name="value">The value in scaled units to compare.</param>
    /// <param name="nonScaledMin">The minimum value in non-scaled units to convert and compare.</param>
    /// <returns>The greater of <paramref name="value"/> and <paramref name="nonScaledMin"/> converted to scaled units.</returns>
    /// <example>
    /// If ScaleFactor is 2 and <paramref name="value"/> is 10 and <paramref name="nonScaledMin"/> is 4:
    /// nonScaledMin converted = 4 / 2 = 2
    /// The result will be Max(10, 2) = 10.
    /// </example>
    public static float ValueWithNonScaledMin(this IScalable scalable, float value, float nonScaledMin)
    {
        // The minimum is given in non-scaled units and converted to scaled units before comparing,
        // so both arguments to Max are in the same units.
        float scaledMin = scalable.InScaledUnits(nonScaledMin);
        return Math.Max(value, scaledMin);
    }
}
