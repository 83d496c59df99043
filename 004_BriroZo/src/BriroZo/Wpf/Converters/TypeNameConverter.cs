/*
 * Shows the runtime type name of the bound value, short by default or namespace-qualified with
 * UseFullName. A null value is shown as NullString, or as the literal text {x:Null} when that is
 * unset.
 */
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(object), typeof(string))]
public class TypeNameConverter : MarkupExtension, IValueConverter
{
    public string? NullString { get; set; }
    public bool UseFullName { get; set; }

    public object Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
    {
        string nullString = NullString ?? "{x:Null}";

        if (value is null) return nullString;

        // For generic types, Name includes the arity suffix, as in List`1.
        if (!UseFullName) return value.GetType().Name;

        return value.GetType().FullName!;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        => throw new NotSupportedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
