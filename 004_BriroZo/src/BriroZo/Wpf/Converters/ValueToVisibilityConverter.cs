using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// Converts a <see cref="object" /> into a <see cref="Visibility" />.
/// </summary>
/// <returns><see cref="Visibility.Visible" />, <see cref="Visibility.Hidden" /> or <see cref="Visibility.Collapsed" /></returns>
[ValueConversion(typeof(object), typeof(Visibility))]
public sealed class ValueToVisibilityConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// A null Value never matches, so the result is hidden or collapsed unless Invert is set.
    /// Equals runs on Value, so boxed numbers must share a type: int 1 does not equal double 1.0.
    /// </summary>
    object IValueConverter.Convert(object? bindingValue, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
            => (Value?.Equals(bindingValue) ?? false) ^ Invert
                ? Visibility.Visible
                : UseHidden
                    ? Visibility.Hidden
                    : Visibility.Collapsed;

    object IValueConverter.ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        => throw new NotSupportedException();

    public object? Value { get; set; }

    /// <summary>
    /// Used if <see cref="Value" /> doesn't result in the intended <see cref="Visibility" />.
    /// </summary>
    public bool Invert { get; set; }

    public bool UseHidden { get; set; }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
