using System.Windows;
using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;

namespace BriroZo.Wpf.Layout;

/// <summary>
/// Defines an attached property for setting a margin around an element.
/// </summary>
/// <remarks>
/// Why we didn't use the MarginSetter... Because for controls that do not use Margin
/// we want that space to be maintained (i.e. a text alignment of left would align the text with the top
/// of a notional margin, and a text alignment of right would push the word about up to the width of the
/// margin). So we basically replicate the approach used in GroupBox.
/// </remarks>
public class StandardMargins : SelfBinding
{
    /// <summary>
    /// Backing field for the Width attached property.
    /// </summary>
    public static readonly DependencyProperty WidthProperty = DependencyProperty.RegisterAttached("Width", typeof(double), typeof(StandardMargins), new FrameworkPropertyMetadata(8.0, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Construct a <see cref="StandardMargins"/>.
    /// </summary>
    public StandardMargins() : this(1)
    {
    }

    /// <summary>
    /// Construct a <see cref="StandardMargins"/>.
    /// </summary>
    /// <param name="scale">The scale to apply to every side.</param>
    public StandardMargins(double scale) : this(scale, scale, scale, scale)
    {
    }

    /// <summary>
    /// Construct a <see cref="StandardMargins"/>.
    /// </summary>
    /// <param name="leftRight">The scale to apply to the right and left sides.</param>
    /// <param name="topBottom">The scale to apply to the top and bottom sides.</param>
    public StandardMargins(double leftRight, double topBottom) : this(leftRight, topBottom, leftRight, topBottom)
    {
    }

    /// <summary>
    /// Construct a <see cref="StandardMargins"/>.
    /// </summary>
    /// <param name="left">The scale to apply to the left side.</param>
    /// <param name="top">The scale to apply to the top side.</param>
    /// <param name="right">The scale to apply to the right side.</param>
    /// <param name="bottom">The scale to apply to the bottom side.</param>
    public StandardMargins(double left, double top, double right, double bottom) : base(WidthProperty)
    {
        // The mask holds per-side multipliers, not widths. The actual width comes from the
        // inherited Width property, which defaults to 8.
        EdgeScalingMask = new(left, top, right, bottom);
        // The self-bound Width is converted into a Thickness using the mask. Because the converter
        // is built from the mask at construction, the mask must be set first and cannot change
        // afterwards.
        Converter = new DoubleToThicknessConverter(EdgeScalingMask, 0.5);
    }

    /// <summary>
    /// Gets the edge scaling mask, which reports how much each edge should be scaled by.
    /// </summary>
    public Thickness EdgeScalingMask { get; }

    /// <summary>
    /// Gets the Width property. This dependency property indicates the base margin width;
    /// at layout-time, the actual margin is derived from this.
    /// </summary>
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static double GetWidth(FrameworkElement element) => (double)element.GetValue(WidthProperty);
    /// <summary>
    /// Sets the Width property. This dependency property indicates the base margin width;
    /// at layout-time, the actual margin is derived from this.
    /// </summary>
    public static void SetWidth(FrameworkElement element, double value) => element.SetValue(WidthProperty, value);
}

/// <summary>
/// Creates a self-binding to the <see cref="StandardMargins.WidthProperty"/>, scaled to the provided value.
/// </summary>
public class StandardMarginWidth : SelfBinding
{
    /// <summary>
    /// Construct a <see cref="StandardMarginWidth"/>.
    /// </summary>
    public StandardMarginWidth() : this(1)
    {
    }

    /// <summary>
    /// Construct a <see cref="StandardMarginWidth"/>.
    /// </summary>
    /// <param name="scale">The scale to apply to the width binding.</param>
    public StandardMarginWidth(double scale) : base(StandardMargins.WidthProperty)
    {
        // Scale must be assigned before any conversion runs, because convert reads it on every
        // evaluation.
        Scale = scale;
        // The converter only converts one way. Width values are turned into scaled doubles.
        Converter = new InlineConverter
        {
            Convert = convert
        };
    }

    /// <summary>
    /// Gets the scale that will be applied to the self-bound property.
    /// </summary>
    public double Scale { get; }

    #region Converter Functions

    /// <summary>
    /// The cast holds because Width is registered as a double. For example, the default Width of 8
    /// at scale 0.5 gives 4.
    /// </summary>
    private object convert(object value) => (double)value * Scale;

    #endregion
}
