/*
 * Range testing and clamping for IComparable<T> values through Comparer<T>.Default. Both methods
 * throw ArgumentException when lowerLimit is greater than upperLimit.
 */
namespace System;

public static class IComparableTExtensions
{
	public static bool IsInRange<T>(this T value, T lowerLimit, T upperLimit, MathEx.RangeOptions options = MathEx.RangeOptions.FullyInclusive)
		where T : IComparable<T>
	{
		var comparer = Collections.Generic.Comparer<T>.Default;
		if (comparer.Compare(lowerLimit, upperLimit) > 0)
			throw new ArgumentException("lowerLimit must be less than or equal to upperLimit");

		var lowerCompareResult = comparer.Compare(value, lowerLimit);
		// A value equal to a limit counts as inside unless the matching Exclude flag is set.
		// Example: 5 in [5, 10] is true by default but false with ExcludeLower.
		if ((lowerCompareResult < 0) ||
			(lowerCompareResult == 0 && options.HasFlag(MathEx.RangeOptions.ExcludeLower)))
		{
			return false;
		}

		var upperCompareResult = comparer.Compare(value, upperLimit);
		if ((upperCompareResult > 0) ||
			(upperCompareResult == 0 && options.HasFlag(MathEx.RangeOptions.ExcludeUpper)))
		{
			return false;
		}

		return true;
	}

	public static T Clamp<T>(this T value, T lowerLimit, T upperLimit)
		where T : IComparable<T>
	{
		var comparer = Collections.Generic.Comparer<T>.Default;
		if (comparer.Compare(lowerLimit, upperLimit) > 0)
			throw new ArgumentException("lowerLimit must be less than or equal to upperLimit");

		// Values inside the limits, or equal to them, pass through unchanged. For example, 12
		// clamped to [0, 10] returns 10.
		if (comparer.Compare(value, lowerLimit) < 0)
			return lowerLimit;

		if (comparer.Compare(value, upperLimit) > 0)
			return upperLimit;

		return value;
	}
}
