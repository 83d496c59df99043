/*
 * Turns a LayoutEdge choice for each side into a Thickness scaled from the layout spacing
 * resource, read once when XAML applies the extension; Invert negates every side.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace BriroZo.Wpf.Resources;

/// <summary>
/// Convenience class for setting near-dynamic thicknesses derived from <see cref="Metrics.LayoutSpacingKey"/>.<br/>
/// The values do require reloads of certain compound controls to take effect.
/// </summary>
public sealed class LayoutThicknessExtension : MarkupExtension
{
    /// <summary>
    /// The parameterless form sets all four edges to Half.
    /// </summary>
    public LayoutThicknessExtension() : this(LayoutEdge.Half) { }

    public LayoutThicknessExtension(LayoutEdge layoutEdge)
    {
        Left = layoutEdge;
        Top = layoutEdge;
        Right = layoutEdge;
        Bottom = layoutEdge;
    }

    public LayoutEdge Left { get; set; }
    public LayoutEdge Top { get; set; }
    public LayoutEdge Right { get; set; }
    public LayoutEdge Bottom { get; set; }
    public bool Invert { get; set; }

    public sealed override object ProvideValue(IServiceProvider serviceProvider)
    {
        var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
        // The spacing comes from the target element when it is a FrameworkElement, otherwise from
        // the application resources, and the cast requires the resource to be a double.
        double layoutSpacing = targetProvider.TargetObject is FrameworkElement element
            ? (double)element.FindResource(Metrics.LayoutSpacingKey)
            : (double)Application.Current.FindResource(Metrics.LayoutSpacingKey);

        return new Thickness(
            GetThickness(Left, layoutSpacing),
            GetThickness(Top, layoutSpacing),
            GetThickness(Right, layoutSpacing),
            GetThickness(Bottom, layoutSpacing));
    }

    private double GetThickness(LayoutEdge edge, double layoutSpacing)
    {
        // Full gives the spacing, Half gives half of it, and any other edge value gives 0; with
        // spacing 8, Left Full and Top Half, Invert yields -8 and -4.
        double factor = edge switch
        {
            LayoutEdge.Full => layoutSpacing,
            LayoutEdge.Half => layoutSpacing * 0.5,
            _ => 0
        };
        return Invert ? -factor : factor;
    }
}
