/*
 * A circular drag handle, 12 by 12 by default, centred on the point it is given, whose shape is an
 * ellipse that fills its own actual rectangle.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls.Adorners;

public class EllipseHandle : Handle
{
    static EllipseHandle()
    {
        WidthProperty.OverrideMetadata(typeof(EllipseHandle), new FrameworkPropertyMetadata(12d));
        HeightProperty.OverrideMetadata(typeof(EllipseHandle), new FrameworkPropertyMetadata(12d));
    }
    public EllipseHandle(UIElement adornedElement, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical) : base(adornedElement, Alignment.Center, trackingMode) { }

    protected override Geometry CreateDefiningGeometry() => new EllipseGeometry(this.GetActualRect());
}
