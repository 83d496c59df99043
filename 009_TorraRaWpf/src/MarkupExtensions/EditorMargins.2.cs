/*
 * Binds to StandardMargins.Width and converts that width into a Thickness, so editor margins
 * follow the parent's size.
 */
#region

using BriroZo.Wpf.Bindings;
using BriroZo.Wpf.Converters;
using BriroZo.Wpf.Layout;
using System.Windows;

#endregion

namespace TorraRa.Wpf.MarkupExtensions;

/// <summary>
/// Generates editor control margins that vary dynamically with the size of the parent control.
/// </summary>
public class EditorMargins : SelfBinding
{
    public EditorMargins()
        : this(1)
    {
    }

    public EditorMargins(double scale)
        : this(scale, scale, scale, scale)
    {
    }

    public EditorMargins(double leftRight, double topBottom)
        : this(leftRight, topBottom, leftRight, topBottom)
    {
    }

    public EditorMargins(double left, double top, double right, double bottom)
        : base(StandardMargins.WidthProperty)
    {
        // Horizontal edges are weighted 8 and vertical edges 6 per unit, so EditorMargins(2) gives
        // a mask of 16, 12, 16, 12 and EditorMargins(1, 0) gives 8, 0, 8, 0.
        EdgeScalingMask = new Thickness(left * 8, top * 6, right * 8, bottom * 6);
        Converter = new DoubleToThicknessConverter(EdgeScalingMask, 0.5);
    }

    public Thickness EdgeScalingMask { get; }
}
