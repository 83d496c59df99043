/*
 * Produces a shaded variant of a bound Color, with the shade named by the string
 * ConverterParameter and the work done by ColorExtensions.GetShaded.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace BriroZo.Wpf.Converters;

public class ColorShadeConverter : MarkupExtension, IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		var colorValue = (Color)value;
		// The parameter must be a string naming a Shading member exactly, since this Enum.Parse
		// overload is case-sensitive. An unknown name or a null parameter throws.
		var shade = (Shading)Enum.Parse(typeof(Shading), (string)parameter);
	
		return ColorExtensions.GetShaded(colorValue, shade);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
