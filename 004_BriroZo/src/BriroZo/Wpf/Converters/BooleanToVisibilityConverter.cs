/*
 * Maps a bool to a Visibility and back, either from static helpers callable from code or as an
 * inline markup converter. The Invert and UseHidden properties set in markup feed the explicit
 * interface methods, which delegate to the static Convert and ConvertBack.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(bool), typeof(Visibility))]
public sealed class BooleanToVisibilityConverter : MarkupExtension, IValueConverter
{
	public bool Invert { get; set; } = false;
	public bool UseHidden { get; set; } = false;

	public static Visibility Convert(bool value, bool invert = false, bool useHidden = false)
	{
		// XOR applies inversion: value true with invert false gives Visible, while value true with
		// invert true picks Hidden when useHidden is set and Collapsed otherwise.
		return value ^ invert ? Visibility.Visible : useHidden ? Visibility.Hidden : Visibility.Collapsed;
	}

	public static bool ConvertBack(Visibility visibility, bool invert = false)
	{
		// Hidden and Collapsed both count as not visible, so both map back to false, or to true
		// when inverted.
		return invert ? visibility != Visibility.Visible : visibility == Visibility.Visible;
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}

	object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// Casting to bool throws on null or non-bool values.
		return Convert((bool)value, Invert, UseHidden);
	}

	object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return ConvertBack((Visibility)value, Invert);
	}
}
