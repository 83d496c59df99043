using BriroZo.Wpf.Bindings;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BriroZo.Wpf.Layout;

/// <summary>
/// Creates a Double that is two-way-bound and scaled by the specified layout scale.
/// </summary>
/// <param name="Value">The value to scale.</param>
public class ScalingDouble(double Value) : MarkupExtension
{
    /// <summary>
    /// The unscaled value is kept; scaling happens only when the binding is evaluated against the
    /// current layout scale.
    /// </summary>
    private readonly double _value = Value;

    /// <summary>
    /// Provide the two-way-bound scaled double value.
    /// </summary>
    /// <param name="serviceProvider">A service provider helper that can provide services for the markup extension.</param>
    /// <returns>The scaled double value.</returns>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // The target gets a binding, not a fixed number, so the value is recomputed when the
        // layout scale changes. For example, a value of 10 at scale 1.5 gives 15.
        return LayoutManager
            .GetLayoutScaleBinding(layoutScale => _value * layoutScale)
            .ProvideValue(serviceProvider);
    }
}

/// <summary>
/// Creates a scaled font-value binding.
/// </summary>
public class ScalingFontSize : MarkupExtension
{
    /// <summary>
    /// Use the default font size from a <see cref="TextBlock"/>.
    /// </summary>
    public ScalingFontSize() => FontSize = (double)TextBlock.FontSizeProperty.DefaultMetadata.DefaultValue;
    /// <summary>
    /// Construct a <see cref="ScalingFontSize"/>.
    /// </summary>
    /// <param name="fontSize">The font size to use.</param>
    /// <exception cref="ArgumentOutOfRangeException">Raised when font size is negative.</exception>
    public ScalingFontSize(double fontSize)
    {
        // Written as !(>= 0) so that NaN is rejected along with negative values, because any
        // comparison with NaN is false. Positive infinity still passes.
        if (!(fontSize >= 0)) throw new ArgumentOutOfRangeException(nameof(fontSize));
        FontSize = fontSize;
    }

    /// <summary>
    /// Font size.
    /// </summary>
    public double FontSize { get; }

    /// <summary>
    /// When implemented in a derived class, returns an object that is provided as the value of the target
    /// property for this markup extension.
    /// </summary>
    /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
    /// <returns>The object value to set on the property where the extension is applied.</returns>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // For example, a 12-point font at scale 1.25 becomes 15.
        return LayoutManager
            .GetLayoutScaleBinding(layoutScale => FontSize * layoutScale)
            .ProvideValue(serviceProvider);
    }
}

/// <summary>
/// Creates a scaled Thickness.
/// </summary>
public class ScalingThickness : MarkupExtension
{
    /// <summary>
    /// Construct a <see cref="ScalingThickness"/> with a uniform thickness.
    /// </summary>
    /// <param name="uniform">Uniform thickness width on all 4 corners.</param>
    public ScalingThickness(double uniform) : this(uniform, uniform, uniform, uniform)
    {
    }

    /// <summary>
    /// Construct a <see cref="ScalingThickness"/> with a different thickness on the left-right and top-bottom.
    /// </summary>
    /// <param name="leftRight">Thickness width on the left and right.</param>
    /// <param name="topBottom">Thickness width on the top and bottom.</param>
    public ScalingThickness(double leftRight, double topBottom) : this(leftRight, topBottom, leftRight, topBottom)
    {
    }

    /// <summary>
    /// Construct a <see cref="ScalingThickness"/> with a different thickness on all 4 corners.
    /// </summary>
    /// <param name="left">Thickness width on the left.</param>
    /// <param name="top">Thickness width on the top.</param>
    /// <param name="right">Thickness width on the right.</param>
    /// <param name="bottom">Thickness width on the bottom.</param>
    public ScalingThickness(double left, double top, double right, double bottom)
    {
        // Stored unscaled. Negative sides are not rejected here.
        Thickness = new Thickness(left, top, right, bottom);
    }

    /// <summary>
    /// The thickness without scaling applied.
    /// </summary>
    public Thickness Thickness { get; }

    /// <summary>
    /// When implemented in a derived class, returns an object that is provided as the value of the target
    /// property for this markup extension.
    /// </summary>
    /// <param name="serviceProvider">Object that can provide services for the markup extension.</param>
    /// <returns>The object value to set on the property where the extension is applied.</returns>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        // Each side is scaled independently by the same factor. For example, (4, 2, 4, 2) at scale
        // 2 becomes (8, 4, 8, 4).
        return LayoutManager
            .GetLayoutScaleBinding(layoutScale => new Thickness(
                Thickness.Left * layoutScale,
                Thickness.Top * layoutScale,
                Thickness.Right * layoutScale,
                Thickness.Bottom * layoutScale
            ))
            .ProvideValue(serviceProvider);
    }
}
