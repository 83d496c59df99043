/*
 * Turns a single double into a Thickness for one-way XAML bindings. Each side of the result is the
 * input times ScaleFactor times the matching side of ScalingMask. The instance methods fill in the
 * stored mask or factor and defer to the static overload, which does the arithmetic.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriroZo.Wpf.Converters;

[ValueConversion(typeof(double), typeof(Thickness))]
public class DoubleToThicknessConverter : MarkupExtension, IValueConverter
{
    public double ScaleFactor { get; set; } = 1;
    /// <summary>
    /// The default mask of 1 on every side scales all four sides equally, and a mask side of 0
    /// keeps that side at zero.
    /// </summary>
    public Thickness ScalingMask { get; set; } = new Thickness(1);

    public DoubleToThicknessConverter()
    {
    }

    /// <summary>
    /// A call with no arguments binds to the parameterless constructor, so this overload runs only
    /// when a factor is passed.
    /// </summary>
    public DoubleToThicknessConverter(double scaleFactor = 1) => this.ScaleFactor = scaleFactor;

    public DoubleToThicknessConverter(Thickness scalingMask, double scaleFactor = 1)
    {
        this.ScalingMask = scalingMask;
        this.ScaleFactor = scaleFactor;
    }

    public Thickness Convert(double width) => Convert(width, this.ScalingMask, this.ScaleFactor);
    public Thickness Convert(double width, double scaleFactor) => Convert(width, this.ScalingMask, scaleFactor);

    /// <summary>
    /// With width 2, factor 1.5 and mask (1,0,1,0), the result is (3,0,3,0).
    /// </summary>
    public static Thickness Convert(double width, Thickness scalingMask, double scaleFactor = 1) => new(width * scaleFactor * scalingMask.Left, width * scaleFactor * scalingMask.Top, width * scaleFactor * scalingMask.Right, width * scaleFactor * scalingMask.Bottom);

    /// <summary>
    /// Only a boxed double converts; an int or a string gives null.
    /// </summary>
    object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is double doubleValue ? this.Convert(doubleValue) : null;

    object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();

    public override object ProvideValue(IServiceProvider serviceProvider) => this;
}
