/*
 * Creates a new instance of the bound Type on every conversion; a null type gives null. It can be
 * used inline as a markup extension.
 */
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(Type), typeof(object))]
public class TypeActivatorConverter : MarkupExtension, IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
    {
        // This is a hard cast, so a value that is not a Type throws. Activator.CreateInstance
        // needs a parameterless constructor, and its exceptions propagate.
        Type? type = (Type?)value;
        if (type == null) return null;
        return Activator.CreateInstance(type);
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, System.Globalization.CultureInfo? culture)
        => throw new NotSupportedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
