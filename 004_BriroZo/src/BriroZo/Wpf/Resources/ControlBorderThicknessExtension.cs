/*
 * Builds a Thickness by multiplying a border-width resource by per-side factors. The width is
 * looked up once, when XAML applies the extension, so later changes to that resource do not update
 * the result.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace BriroZo.Wpf.Resources;

/// <summary>
/// Convenience class for setting a border thickness that is dynamic upon the control border width resources
/// </summary>
public class ControlBorderThicknessExtension : MarkupExtension
{
    public object BorderWidthResourceKey { get; set; } = Metrics.ControlBorderWidthKey;
    
    public ControlBorderThicknessExtension() : this(1) { }

    public ControlBorderThicknessExtension(double scale) : this(scale, scale, scale, scale) { }

    public ControlBorderThicknessExtension(double leftRight, double topBottom)
        : this(leftRight, topBottom, leftRight, topBottom) { }

    /// <summary>
    /// Every constructor ends here; for example, (1, 0) gives factors 1, 0, 1, 0 for left, top,
    /// right and bottom.
    /// </summary>
    public ControlBorderThicknessExtension(double left, double top, double right, double bottom) =>
        ScalingMask = new Thickness(left, top, right, bottom);

    private Thickness ScalingMask { get; set; }

    public sealed override object ProvideValue(IServiceProvider serviceProvider)
    {
        var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
        // The resource is searched from the target element upward, or in the application resources
        // when the target is not a FrameworkElement.
        var borderWidth = targetProvider.TargetObject is FrameworkElement element
            ? (double)element.FindResource(BorderWidthResourceKey)
            : (double)Application.Current.FindResource(BorderWidthResourceKey);
        
        // With a width of 2 and factors 1, 0, 1, 0, the result is 2, 0, 2, 0.
        return new Thickness(
            borderWidth * ScalingMask.Left, // Left
            borderWidth * ScalingMask.Top, // Top
            borderWidth * ScalingMask.Right, // Right
            borderWidth * ScalingMask.Bottom); // Bottom
    }
}
