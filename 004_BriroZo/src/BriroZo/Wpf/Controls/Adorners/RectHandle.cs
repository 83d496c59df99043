/*
 * A square handle, 10 by 10 by default, whose geometry is its actual layout rectangle. The first
 * constructor leaves the alignment at the base default of Center, and the second sets it
 * explicitly.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls.Adorners;

public class RectHandle : Handle
{
    static RectHandle()
    {
        WidthProperty.OverrideMetadata(typeof(RectHandle), new FrameworkPropertyMetadata(10d));
        HeightProperty.OverrideMetadata(typeof(RectHandle), new FrameworkPropertyMetadata(10d));
    }

    public RectHandle(UIElement adornedElement, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
        : base(adornedElement, trackingMode: trackingMode) { }
    public RectHandle(UIElement adornedElement, Alignment alignment, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
        : base(adornedElement, alignment, trackingMode) { }

    protected override Geometry CreateDefiningGeometry()
    {
        return new RectangleGeometry(this.GetActualRect());
    }
}
