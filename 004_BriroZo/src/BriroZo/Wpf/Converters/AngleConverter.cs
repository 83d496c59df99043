/*
 * Converts a bound double angle between degrees and radians in one direction and back in the
 * other, with the direction fixed by the constructor. Because ProvideValue returns the instance
 * itself, it can be written inline in markup with the mode as the positional argument, and each
 * use gets its own instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(double), typeof(double))]
public class AngleConverter : MarkupExtension, IValueConverter
{
	public enum ConvertMode
	{
		DegreesToRadians,
		RadiansToDegrees,
	}

	/// <summary>
	/// The mode is set once, and since there is no parameterless constructor, markup must supply
	/// it.
	/// </summary>
	public readonly ConvertMode Mode;

	public AngleConverter(ConvertMode mode)
	{
		Mode = mode;
	}

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// A non-double or null value makes the unboxing cast throw. For example, DegreesToRadians
		// turns 180 into π.
		return Mode == ConvertMode.DegreesToRadians ? MathEx.DegreesToRadians((double)value) : MathEx.RadiansToDegrees((double)value);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// This applies the inverse of Convert, so a two-way binding round-trips, for example π
		// back to 180 in DegreesToRadians mode.
		return Mode == ConvertMode.DegreesToRadians ? MathEx.RadiansToDegrees((double)value) : MathEx.DegreesToRadians((double)value);
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
