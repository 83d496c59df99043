/*
 * Maps a string to Visibility and can be used inline as a markup extension, since ProvideValue
 * returns this instance. ComparisonMode decides whether the string counts as present. Invert flips
 * that result, and the boolean then goes with UseHidden to BooleanToVisibilityConverter.Convert.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(string), typeof(Visibility))]
public sealed class StringToVisibilityConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Values that are not strings become null through the as-cast, so they are treated as absent.
    /// </summary>
    object IValueConverter.Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture) =>
        StringToVisibilityConverter.Convert(value as string, ComparisonMode, UseHidden, Invert);

    object IValueConverter.ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        => throw new NotSupportedException();

    public bool UseHidden { get; set; }
    public bool Invert { get; set; }

    public StringComparisonMode ComparisonMode { get; set; } = StringComparisonMode.NullOrWhitespace;

    /// <summary>
    /// Any mode other than the two named ones only tests for null. Example: "  " under
    /// NullOrWhitespace gives false, and Invert true turns that into true.
    /// </summary>
    public static Visibility Convert(string? value, StringComparisonMode stringTestMode, bool useHidden, bool Invert)
        => BooleanToVisibilityConverter.Convert((stringTestMode == StringComparisonMode.NullOrWhitespace
                                                    ? !string.IsNullOrWhiteSpace(value)
                                                    : stringTestMode == StringComparisonMode.NullOrEmpty
                                                        ? !string.IsNullOrEmpty(value)
                                                        : value != null) ^ Invert, false, useHidden);

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
