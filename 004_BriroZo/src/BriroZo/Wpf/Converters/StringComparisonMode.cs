namespace BriroZo.Wpf.Converters;

/// <summary>
/// <see cref="StringComparisonMode"/> defines which strings count as missing.
/// </summary>
public enum StringComparisonMode
{
    /// <summary>
    /// Zero value, so the default treats only null as missing.
    /// </summary>
    NullOnly = 0,
    NullOrEmpty = 1,
    NullOrWhitespace = 2,
}
