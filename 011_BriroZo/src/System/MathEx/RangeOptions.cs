namespace System.MathEx;

/// <summary>
/// Which ends of a range IsInRange counts as inside. Both ends are inside unless excluded.
/// </summary>
[Flags]
public enum RangeOptions
{
	FullyInclusive = 0,
	ExcludeLower = 0b_01,
	ExcludeUpper = 0b_10,

	/// <summary>
	/// Half-open range: the lower end is inside, the upper end is not.
	/// </summary>
	Partial = ExcludeUpper,
}
