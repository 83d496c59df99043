using System.Globalization;
using System.Windows.Data;

namespace TorraRa.Wpf.Converters;

/// <summary>
/// Turns an enum type (the binding source) into the list of its values, in value order, so a
/// combo box can list them. The editors read and write the selection by index, which matches the
/// value of enums numbered from zero.
/// </summary>
public class EnumToItemsSourceConverter : IValueConverter
{
    public object? Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        value is Type { IsEnum: true } enumType ? Enum.GetValues(enumType) : null;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
