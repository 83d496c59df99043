// ReSharper disable once CheckNamespace

/// <summary>
/// Enum related extension methods grouped into a custom static class
/// </summary>
public static class EnumExtensions {
    /// <summary>
    /// Returns true if the 'this' enum instance includes all flags described by the 'values' given
    /// </summary>
    /// <param name="thisValue">The clouser-style parameter that indicates whether or not the extended method is invoked on an
    /// instance, which in this case must not be null</param>
    /// <param name="values">The values to enumerate through</param>
    public static bool HasAllFlags (this Enum thisValue, params Enum[] values)
        => !values.Any(value => !thisValue.HasFlag(value));

    /// <summary>
    /// Returns true if the 'this' enum instance includes any or all flags described by the 'values' given
    /// </summary>
    /// <param name="thisValue">The clouser-style parameter that indicates whether or not the extended method is invoked on an
    /// instance, which in this case must not be null</param>
    /// <param name="values">The values to enumerate through</param>
    public static bool HasAnyFlags (this Enum thisValue, params Enum[] values)
        => values.Any(value => thisValue.HasFlag(value));
}
