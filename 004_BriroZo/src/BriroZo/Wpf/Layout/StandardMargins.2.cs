/*
 * Binding to an element's own inherited StandardMargins.Width that turns it into a Thickness
 * through DoubleToThicknessConverter. Each edge has its own factor held in EdgeScalingMask. The
 * static Width attached property is the shared source that every such binding reads.
 */
using System.Windows;
using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Layout;

public class StandardMargins : SelfBinding
{
    public StandardMargins()
        : this(1) { }

    public StandardMargins(double scale)
        : this(scale, scale, scale, scale) { }

    /// <summary>
    /// Arguments are expanded into left, top, right, bottom order, so the first value covers left
    /// and right and the second covers top and bottom.
    /// </summary>
    public StandardMargins(double leftRight, double topBottom)
        : this(leftRight, topBottom, leftRight, topBottom) { }

    public StandardMargins(double left, double top, double right, double bottom)
        : base(WidthProperty)
    {
        // The constructor arguments are per-edge factors, not final margins.
        EdgeScalingMask = new(left, top, right, bottom);

        Converter = new DoubleToThicknessConverter(EdgeScalingMask, 0.5);
    }

    /// <summary>
    /// The default is 8.0. Because the property inherits, setting it on a container changes the
    /// margins of every descendant that uses these bindings.
    /// </summary>
    public static readonly DependencyProperty WidthProperty =
        DependencyProperty.RegisterAttached(
                                            name: "Width",
                                            propertyType: typeof(double),
                                            ownerType: typeof(StandardMargins),
                                            defaultMetadata: new FrameworkPropertyMetadata(
                                                                                           8.0,
                                                                                           FrameworkPropertyMetadataOptions.Inherits
                                                                                          )
                                           );

    public Thickness EdgeScalingMask { get; }

    /// <summary>
    /// The attribute limits where designers offer the property. The Get/Set pair named after
    /// "Width" is what lets XAML use it as an attached property.
    /// </summary>
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static double GetWidth(FrameworkElement width)
    {
        return (double)width.GetValue(WidthProperty);
    }

    public static void SetWidth(FrameworkElement width, double value)
    {
        width.SetValue(WidthProperty, value);
    }
}
