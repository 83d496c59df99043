/*
 * Range checks and clamping for any IComparable<T>, compared through Comparer<T>.Default. Both
 * methods first reject limits given in the wrong order, then test the value against the lower
 * limit before the upper one. Only IsInRange takes options, and those only turn equality at either
 * limit into a failure.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace

/// <summary>
/// IComparableT related extension methods grouped into a custom static class
/// </summary>
public static class IComparableTExtensions {
    /// <summary>
    /// Both limits are inclusive unless the ExcludeLower or ExcludeUpper flags are set. For
    /// example, 5.IsInRange(1, 5, ExcludeUpper) compares equal to the upper limit with that flag
    /// set, so it returns false.
    /// </summary>
    public static bool IsInRange<T> (this T value, T lowerLimit, T upperLimit, MathEx.RangeOptions options = MathEx.RangeOptions.FullyInclusive)
            where T : IComparable<T> {
        Comparer<T> comparer = Comparer<T>.Default;

        // Equal limits are allowed, leaving a single-point range.
        if (comparer.Compare(lowerLimit, upperLimit) > 0) {
            throw new ArgumentException("lowerLimit must be less than or equal to upperLimit");
        }

        int isGreaterThanOrEqualToLowerLimit = comparer.Compare(value, lowerLimit);
        if (isGreaterThanOrEqualToLowerLimit < 0 || (isGreaterThanOrEqualToLowerLimit == 0 && options.HasFlag(MathEx.RangeOptions.ExcludeLower))) {
            return false;
        }

        int isLessThanOrEqualToUpperLimit = comparer.Compare(value, upperLimit);
        if (isLessThanOrEqualToUpperLimit > 0 || (isLessThanOrEqualToUpperLimit == 0 && options.HasFlag(MathEx.RangeOptions.ExcludeUpper))) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Example: 12.Clamp(0, 10) is above the upper limit and returns 10; -3 returns 0.
    /// </summary>
    public static T Clamp<T> (this T value, T lowerLimit, T upperLimit) where T : IComparable<T> {
        Comparer<T> comparer = Comparer<T>.Default;

        if (comparer.Compare(lowerLimit, upperLimit) > 0) {
            throw new ArgumentException($"lowerLimit must be less than or equal to upperLimit");
        }

        if (comparer.Compare(value, lowerLimit) < 0) {
            return lowerLimit;
        } else if (comparer.Compare(value, upperLimit) > 0) {
            return upperLimit;
        } else {
            return value;
        }
    }
}
