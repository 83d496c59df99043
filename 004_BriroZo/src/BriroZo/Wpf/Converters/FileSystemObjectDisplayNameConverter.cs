/*
 * Declares a XAML converter from FileSystemInfo to string. It works one way only, because
 * ConvertBack throws, and ProvideValue returns this instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(FileSystemInfo), typeof(string))]
public partial class FileSystemObjectDisplayNameConverter : MarkupExtension, IValueConverter
{

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
