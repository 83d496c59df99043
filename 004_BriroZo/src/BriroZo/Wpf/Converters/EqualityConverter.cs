/*
 * Multi-binding converter that reports whether two bound values are equal; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

public class EqualityConverter : MarkupExtension, IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // Any value count other than two yields false. Two nulls compare equal, and otherwise the
        // first value's Equals decides.
        return values.Length == 2 && Equals(values[0], values[1]);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
