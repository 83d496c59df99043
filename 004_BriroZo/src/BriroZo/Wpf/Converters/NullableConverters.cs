namespace BriroZo.Wpf.Converters;

/// <summary>
/// Shared converters for values that may be null.
/// </summary>
public static class NullableConverters
{
    /// <summary>True when the value is not null.</summary>
    public static IfSetConverter HasValueToBoolConverter { get; } = new(true, false);
}
