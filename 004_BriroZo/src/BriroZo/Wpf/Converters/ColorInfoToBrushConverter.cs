/*
 * Turns a ColorInfo into a SolidColorBrush for bindings. Anything that is not a ColorInfo, null
 * included, yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using BriroZo.Core.Media;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(ColorInfo), typeof(Brush))]
public class ColorInfoToBrushConverter : MarkupExtension, IValueConverter
{
	object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A null result lets the target fall back to having no brush instead of throwing.
		return value is not ColorInfo colorInfo ? (object?)null : Convert(colorInfo);
	}

	object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	public static Brush? Convert(ColorInfo? colorInfo)
	{
		// ConvertTo<Color> produces the WPF Color, and a new brush is created on every call.
		return colorInfo is null ? null : new SolidColorBrush(ObjectExtensions.ConvertTo<Color>(colorInfo));
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
