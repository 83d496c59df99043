namespace BriroZo.Core;

/// <summary>
/// Formats lengths, areas and aspect ratios as text in one unit of length.
/// </summary>
public class DimensionFormatter : IDimensionFormatter
{
	public static DimensionFormatter Inches { get; } = new(new PluralizableString("inch", "inches"), new PluralizableString("square inch", "square inches"));

	private readonly PluralizableString _areaUnits;

	public DimensionFormatter(PluralizableString units, PluralizableString areaUnits)
	{
		Units = units ?? throw new ArgumentNullException(nameof(units));
		_areaUnits = areaUnits ?? throw new ArgumentNullException(nameof(areaUnits));
	}

	public PluralizableString Units { get; }

	/// <summary>
	/// Rounded to two decimals, e.g. "3.5 inches" or "1 inch".
	/// </summary>
	public string Dimension(double value) => Format(value, Units);

	public string Area(double value) => Format(value, _areaUnits);

	/// <summary>
	/// The ratio of the longer to the shorter side, e.g. "2.5-to-1".
	/// </summary>
	public string AspectRatio(double value) => $"{Math.Round(value, 2)}-to-1";

	private static string Format(double value, PluralizableString units)
		=> units.GetValue(Math.Round(value, 2), true);
}
