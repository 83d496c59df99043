using System.Globalization;
using System.Windows.Data;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// A multi-value converter set up inline through its Convert (and optional ConvertBack) delegates.
/// </summary>
public class InlineMultiConverter : IMultiValueConverter
{
    public Func<object[], object> Convert { get; set; }
    public Func<object, object[]>? ConvertBack { get; set; }

    object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => Convert(values);

    object[] IMultiValueConverter.ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        ConvertBack is null ? throw new NotSupportedException() : ConvertBack(value);
}
