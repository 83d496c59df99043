using System.Windows;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Two round grips at the ends of a line-like element. The element's Width is the length, its
/// rotation angle is the direction, and the tail lies along that angle from the origin.
/// </summary>
public class VectorHandleAdorner<T> : CompositeAdorner<T>
   where T : FrameworkElement
{
    HandleDragInfo? _handleDragInfo;

    public readonly Handle OriginHandle;
    public readonly Handle TailHandle;

    public VectorHandleAdorner(T adornedElement) : base(adornedElement)
    {
        Children.Add(OriginHandle = new EllipseHandle(adornedElement, trackingMode: HandleTrackingMode.HorizontalAndVertical));
        Children.Add(TailHandle = new EllipseHandle(adornedElement, trackingMode: HandleTrackingMode.HorizontalAndVertical));

        OriginHandle.Drag += Handle_Drag;
        TailHandle.Drag += Handle_Drag;
    }

    void Handle_Drag(object sender, Handle.DragEventArgs e)
    {
        // Here we need to get by relying on DragMode instead of a dragInfo class
        // because we need dragInfo for both start and tail handles at the same time
        if (e.DragMode == Handle.DragModeEnum.DragStart)
        {
            // Start origin and tail are captured once per drag. Both grips read them, because
            // either end can move while the other must stay fixed.
            _handleDragInfo = new HandleDragInfo(AdornedElement);
            return;
        }

        // Calculate new origin and tail values
        Point newOrigin = _handleDragInfo!.StartOrigin;
        Point newTail = _handleDragInfo.StartTail;

        if (ReferenceEquals(sender, OriginHandle))
        {
            newOrigin = Point.Add(newOrigin, e.MouseDelta);
            AnnotationPanel.SetOrigin(AdornedElement, newOrigin);
        }
        else
        {
            newTail = Point.Add(newTail, e.MouseDelta);
        }

        // Adjust vector length and direction
        double length = newOrigin.DistanceTo(newTail);
        double angle = newOrigin.AngleTo(newTail);

        // Only Width follows the length. Height is left as it is.
        AdornedElement.Width = length;

        // Update rotation angle
        AnnotationPanel.SetRotationAngle(AdornedElement, angle);

        if (e.DragMode == Handle.DragModeEnum.DragComplete)
        {
            _handleDragInfo = null;
        }
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        Point originOffset = AnnotationPanel.GetOriginOffset(AdornedElement);

        // Arrange the handles relative to the target's local coordinates
        // The target content may not be displayed at its original size due to transforms.
        // ⚠️ We use the target's local width/height, NOT its ActualWidth/ActualHeight.
        Point originPosition = new Point(AdornedElement.ActualWidth * originOffset.X, AdornedElement.ActualHeight * originOffset.Y);
        // In local coordinates the tail lies one width to the right of the origin. The element's
        // rotation carries it to the actual tail.
        Point tailPosition = new Point(originPosition.X + AdornedElement.ActualWidth, originPosition.Y);

        OriginHandle.Arrange(originPosition);
        TailHandle.Arrange(tailPosition);

        return finalSize;
    }

    class HandleDragInfo
    {
        public HandleDragInfo(UIElement adornedElement)
        {
            double rotationAngle = AnnotationPanel.GetRotationAngle(adornedElement);
            // Uses the measured width without margins, matching what the sizing logic treats as
            // the element's length.
            double width = adornedElement.GetDesiredSizeWithoutMargins().Width;

            StartOrigin = AnnotationPanel.GetOrigin(adornedElement);
            StartTail = StartOrigin.GetPointFromAngleAndDistance(rotationAngle, width);
        }

        public Point StartOrigin { get; private set; }
        public Point StartTail { get; private set; }
    }
}
