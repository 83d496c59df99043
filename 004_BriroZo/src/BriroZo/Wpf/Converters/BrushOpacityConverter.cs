/*
 * Returns a copy of a brush with a new opacity, either multiplied by the source brush's own
 * opacity (Relative) or replacing it (Absolute). The Opacity and OpacityMode set in markup or
 * through the constructors feed the static Convert, which the binding path calls.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

namespace BriroZo.Wpf.Converters;

public class BrushOpacityConverter : MarkupExtension, IValueConverter
{
	public enum OpacityModeEnum
	{
		Relative,
		Absolute,
	}

	public BrushOpacityConverter() { }

	/// <summary>
	/// Relative is the default mode when only an opacity is given.
	/// </summary>
	public BrushOpacityConverter(double opacity) : this(opacity, OpacityModeEnum.Relative) { }

	public BrushOpacityConverter(double opacity, OpacityModeEnum opacityMode)
	{
		Opacity = opacity;
		OpacityMode = opacityMode;
	}

	/// <summary>
	/// 1 is the starting value, so a parameterless instance in Relative mode keeps the source
	/// opacity unchanged.
	/// </summary>
	private double _opacity = 1;

	public OpacityModeEnum OpacityMode { get; set; }

	public double Opacity
	{
		get => _opacity;
		// The setter passes values through Clamp(0, 1) before storing them.
		set => _opacity = value.Clamp(0, 1);
	}

	public static Brush Convert(Brush sourceBrush, double opacity, OpacityModeEnum opacityMode = OpacityModeEnum.Relative)
	{
		// The clone is what gets changed, so the source brush, which may be shared or frozen, is
		// left untouched.
		var brush = sourceBrush.Clone();
		opacity = opacity.Clamp(0, 1);
		// In Relative mode, 0.5 on a brush at 0.8 yields 0.4, while Absolute mode yields 0.5.
		brush.Opacity = opacityMode == OpacityModeEnum.Relative ? opacity * sourceBrush.Opacity : opacity;
		return brush;
	}

	object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return Convert((Brush)value, Opacity, OpacityMode);
	}

	object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotImplementedException();
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		return this;
	}
}
