using System.Globalization;
using System.Windows.Data;

namespace BriroZo.Wpf.Converters;

/// <summary>
/// A multi-value converter whose Convert is given as a delegate; it does not convert back.
/// </summary>
public class LambdaMultiConverter(Func<object[], object> convert) : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) => convert(values);
    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
