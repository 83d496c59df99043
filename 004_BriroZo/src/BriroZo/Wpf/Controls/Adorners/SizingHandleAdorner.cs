/*
 * Gives a FrameworkElement eight sizing handles at its corners and edge midpoints, plus four
 * rotation handles at its corners. A ModeManager with two modes decides which set is shown. All
 * sizing handles share one Drag handler that tells them apart by reference, and all rotation
 * handles share another. On DragStart each handler saves the element's starting state in the
 * DragStart_ fields. Every later event is then worked out from that saved state plus the total
 * delta in the event, not step by step. Results are written back through the AnnotationPanel
 * origin and rotation angle and through the element's Width and Height.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls.Adorners;

[SuppressMessage("ReSharper", "MemberCanBeProtected.Global")]
[SuppressMessage("ReSharper", "ArrangeTypeModifiers")]
public class SizingHandleAdorner<T> : CompositeAdorner<T>, ISupportsMultiMode
   where T : FrameworkElement
{
    public readonly Handle SizingHandle_TopLeft;
    public readonly Handle SizingHandle_Top;
    public readonly Handle SizingHandle_TopRight;
    public readonly Handle SizingHandle_Left;
    public readonly Handle SizingHandle_Right;
    public readonly Handle SizingHandle_BottomLeft;
    public readonly Handle SizingHandle_Bottom;
    public readonly Handle SizingHandle_BottomRight;

    public readonly Handle RotationHandle_TopLeft;
    public readonly Handle RotationHandle_TopRight;
    public readonly Handle RotationHandle_BottomLeft;
    public readonly Handle RotationHandle_BottomRight;

    /// <summary>
    /// Written on DragStart and read by every later event of the same drag. They are shared by all
    /// handles of each kind.
    /// </summary>
    Rect DragStart_AdornedElement_BoundsRect;
    double DragStart_AdornedElement_RotationAngle;
    double DragStart_RotationHandle_StartAngle;

    public enum Mode { Sizing, Rotating }

    public SizingHandleAdorner(T adornedElement) : base(adornedElement)
    {
        // The modes are listed as Sizing then Rotating.
        ModeManager = new ModeManager<Mode>(this, new[] { Mode.Sizing, Mode.Rotating });

        // Corner handles track both axes. Top and bottom handles track only Y and left and right
        // handles only X, so an edge handle can't change the other dimension.
        Children.Add(SizingHandle_TopLeft = new RectHandle(adornedElement, Alignment.TopLeft, trackingMode: HandleTrackingMode.HorizontalAndVertical));
        Children.Add(SizingHandle_Top = new RectHandle(adornedElement, Alignment.Top, trackingMode: HandleTrackingMode.Vertical));
        Children.Add(SizingHandle_TopRight = new RectHandle(adornedElement, Alignment.TopRight, trackingMode: HandleTrackingMode.HorizontalAndVertical));
        Children.Add(SizingHandle_Left = new RectHandle(adornedElement, Alignment.Left, trackingMode: HandleTrackingMode.Horizontal));
        Children.Add(SizingHandle_Right = new RectHandle(adornedElement, Alignment.Right, trackingMode: HandleTrackingMode.Horizontal));
        Children.Add(SizingHandle_BottomLeft = new RectHandle(adornedElement, Alignment.BottomLeft, trackingMode: HandleTrackingMode.HorizontalAndVertical));
        Children.Add(SizingHandle_Bottom = new RectHandle(adornedElement, Alignment.Bottom, trackingMode: HandleTrackingMode.Vertical));
        Children.Add(SizingHandle_BottomRight = new RectHandle(adornedElement, Alignment.BottomRight, trackingMode: HandleTrackingMode.HorizontalAndVertical));

        SizingHandle_TopLeft.Drag += SizingHandle_Drag;
        SizingHandle_Top.Drag += SizingHandle_Drag;
        SizingHandle_TopRight.Drag += SizingHandle_Drag;
        SizingHandle_Left.Drag += SizingHandle_Drag;
        SizingHandle_Right.Drag += SizingHandle_Drag;
        SizingHandle_BottomLeft.Drag += SizingHandle_Drag;
        SizingHandle_Bottom.Drag += SizingHandle_Drag;
        SizingHandle_BottomRight.Drag += SizingHandle_Drag;

        // These sit at the same corners as the corner sizing handles. Each gets the angle its
        // arrow faces, and ModeChanged shows only one set at a time.
        Children.Add(RotationHandle_TopLeft = new RotationHandle(adornedElement, -135));
        Children.Add(RotationHandle_TopRight = new RotationHandle(adornedElement, -45));
        Children.Add(RotationHandle_BottomLeft = new RotationHandle(adornedElement, 135));
        Children.Add(RotationHandle_BottomRight = new RotationHandle(adornedElement, 45));

        RotationHandle_TopLeft.Drag += RotationHandle_Drag;
        RotationHandle_TopRight.Drag += RotationHandle_Drag;
        RotationHandle_BottomLeft.Drag += RotationHandle_Drag;
        RotationHandle_BottomRight.Drag += RotationHandle_Drag;

        // The starting handle visibility comes from ModeChanged, which is passed to Globals.Post
        // here instead of being called inline.
        Globals.Post(ModeChanged);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Arrange the handles relative to the target's local coordinates.
        // The target content may not be displayed at its original size due to transforms.
        // ⚠️ We use the target's local width/height, NOT its ActualWidth/ActualHeight.

        double left = 0;
        // The handles are laid out in the adorned element's own box, so the corners are (0,0) and
        // (ActualWidth, ActualHeight).
        double top = 0;

        double right = AdornedElement.ActualWidth;
        double bottom = AdornedElement.ActualHeight;

        double centerX = (left + right) / 2d;
        double centerY = (top + bottom) / 2d;

        SizingHandle_TopLeft.Arrange(left, top);
        SizingHandle_Top.Arrange(centerX, top);
        SizingHandle_TopRight.Arrange(right, top);
        SizingHandle_Left.Arrange(left, centerY);
        SizingHandle_Right.Arrange(right, centerY);
        SizingHandle_BottomLeft.Arrange(left, bottom);
        SizingHandle_Bottom.Arrange(centerX, bottom);
        SizingHandle_BottomRight.Arrange(right, bottom);

        RotationHandle_TopLeft.Arrange(left, top);
        RotationHandle_TopRight.Arrange(right, top);
        RotationHandle_BottomLeft.Arrange(left, bottom);
        RotationHandle_BottomRight.Arrange(right, bottom);

        return finalSize;
    }

    protected virtual void SizingHandle_Drag(object sender, Handle.DragEventArgs e)
    {
        // NOTE:
        // Two things:
        // (1) This is pretty generic logic, it might be worth generalizing and putting in Shape. That would require a RotationAngle property though.
        // (2) We could have, or maybe should have, used Matrix instead of Transform to do this math. It's less efficient, but maybe more accurate.
        //     If you have any issues, it may be worth switching.

        Handle handle = (Handle) sender;

        // DragStart only saves the starting origin and actual size. No resizing is done until the
        // first Dragging event.
        if (e.DragMode == Handle.DragModeEnum.DragStart)
        {
            Point startOrigin = AnnotationPanel.GetOrigin(AdornedElement);
            DragStart_AdornedElement_BoundsRect = new Rect(startOrigin.X, startOrigin.Y, AdornedElement.ActualWidth, AdornedElement.ActualHeight);
            return;
        }

        // A DragComplete after movement leaves the last Dragging result as it is. A click with no
        // movement goes on with zero deltas, so the starting size is written back as an explicit
        // Width and Height.
        if (e.DragMode == Handle.DragModeEnum.DragComplete && e.DidMove)
            return;

        // ('Left', 'Top' form a Point, 'Width', 'Height' form a Size)
        Bounds sizeDelta = new Bounds();

        // 1) Calculate new size, accounting for the axes we're tracking

        if (ReferenceEquals(sender, SizingHandle_TopLeft))      sizeDelta.TopLeft += e.LocalMouseDelta;
        else if (ReferenceEquals(sender, SizingHandle_Top))     sizeDelta.Top += e.LocalMouseDelta.Y;
        else if (ReferenceEquals(sender, SizingHandle_TopRight))sizeDelta.TopRight += e.LocalMouseDelta;
        else if (ReferenceEquals(sender, SizingHandle_Left))    sizeDelta.Left += e.LocalMouseDelta.X;
        else if (ReferenceEquals(sender, SizingHandle_Right))   sizeDelta.Right += e.LocalMouseDelta.X;
        else if (ReferenceEquals(sender, SizingHandle_BottomLeft))  sizeDelta.BottomLeft += e.LocalMouseDelta;
        else if (ReferenceEquals(sender, SizingHandle_Bottom))  sizeDelta.Bottom += e.LocalMouseDelta.Y;
        else if (ReferenceEquals(sender, SizingHandle_BottomRight)) sizeDelta.BottomRight += e.LocalMouseDelta;

        // These can go negative when a handle is dragged past the opposite edge. Only the values
        // given to the element are clamped to 0, and the unclamped width and height are kept for
        // the diffs below.
        double width = DragStart_AdornedElement_BoundsRect.Width + sizeDelta.Width;
        double height = DragStart_AdornedElement_BoundsRect.Height + sizeDelta.Height;

        AdornedElement.Width = Math.Max(width, 0);
        AdornedElement.Height = Math.Max(height, 0);
        // The Measure call must come before reading DesiredSize below, or that size would not
        // reflect the Width and Height just set.
        AdornedElement.Measure(Constants.InfiniteSize);

        // 2) Ensure new size is valid, and compensate for anything that happened.

        // NOTE: We use DesiredSize here, which takes margins into account. It ensures something sizeable still shows.
        // Important! DesiredSize only gives us correct values after a Measure() call has been made.
        Size desiredSize = AdornedElement.GetDesiredSizeWithoutMargins();
        // widthDiff is the part of the requested width the element did not take. For example, a
        // request of -30 clamped to 0 gives -30. It is applied to the edge on the dragged handle's
        // side, so sizeDelta matches the size actually used and the origin math below stays
        // consistent. Handles without the Left flag, including the top and bottom ones, adjust
        // Right.
        double widthDiff = width - desiredSize.Width;
        if (widthDiff != 0)
        {
            if (handle.Alignment.HasFlag(Alignment.Left))
                sizeDelta.Left += widthDiff;
            else
                sizeDelta.Right -= widthDiff;
        }

        // Same correction for height. Handles without the Top flag adjust Bottom.
        double heightDiff = height - desiredSize.Height;
        if (heightDiff != 0)
        {
            if (handle.Alignment.HasFlag(Alignment.Top))
                sizeDelta.Top += heightDiff;
            else
                sizeDelta.Bottom -= heightDiff;
        }

        // 3) Calculate new origin
        Point originOffset = AnnotationPanel.GetOriginOffset(AdornedElement);
        // The origin offset places the origin as a fraction of the box. With an offset of 0.5,
        // growing the width by 20 from the right moves the origin X by +10, and growing it from
        // the left moves it by -20 * (1 - 0.5) = -10. Either way the opposite edge stays still.
        // With an offset of 0, a right-side resize doesn't move the origin, and a left-side one
        // moves it by the full -20.
        Vector originMove = new Vector()
        {
            X = handle.Alignment.HasFlag(Alignment.Left) ? -sizeDelta.Width * (1 - originOffset.X) : sizeDelta.Width * originOffset.X,
            Y = handle.Alignment.HasFlag(Alignment.Top) ? -sizeDelta.Height * (1 - originOffset.Y) : sizeDelta.Height * originOffset.Y,
        };
        // The move is worked out on the element's own axes and then converted to parent space, so
        // it follows the element's rotation. It is added to the starting origin because sizeDelta
        // holds the total change since DragStart.
        Vector originMoveRef = handle.ConvertLocalToReference(originMove);
        Point newOrigin = Point.Add(DragStart_AdornedElement_BoundsRect.TopLeft, originMoveRef);
        AnnotationPanel.SetOrigin(AdornedElement, newOrigin);
    }

    /// <summary>
    /// Keeps the element's starting angle and the pointer's starting angle around the origin. Each
    /// later event adds only the change in the pointer's angle, so grabbing a handle doesn't snap
    /// the element. For example, a start angle of 10 with the pointer moving from 45 to 60 sets 25.
    /// </summary>
    protected virtual void RotationHandle_Drag(object sender, Handle.DragEventArgs e)
    {
        Handle handle = (Handle) sender;
        Point origin = AnnotationPanel.GetOrigin(AdornedElement);

        if (e.DragMode == Handle.DragModeEnum.DragStart)
        {
            DragStart_AdornedElement_RotationAngle = AnnotationPanel.GetRotationAngle(AdornedElement);
            DragStart_RotationHandle_StartAngle = origin.AngleTo(e.CurrentMousePosition);
            return;
        }

        // Note: Early out above returns on DragStart. Below is always DragMode.Dragging, or DragMode.DragComplete
        double handleAngle = origin.AngleTo(e.CurrentMousePosition);
        double angleDelta = handleAngle - DragStart_RotationHandle_StartAngle;
        double newAngle = DragStart_AdornedElement_RotationAngle + angleDelta;
        AnnotationPanel.SetRotationAngle(AdornedElement, newAngle);
    }

    #region ISupportsModeManager
    public ModeManager<Mode> ModeManager { get; }
    ModeManager ISupportsMultiMode.ModeManager => ModeManager;
    /// <summary>
    /// Runs whenever the mode changes. Each corner set is shown for its own mode and collapsed
    /// otherwise, and a collapsed handle takes no mouse input.
    /// </summary>
    public virtual void ModeChanged()
    {
        Visibility sizingHandleVisibility = ModeManager.CurrentMode == Mode.Sizing ? Visibility.Visible : Visibility.Collapsed;
        SizingHandle_TopLeft.Visibility = SizingHandle_TopRight.Visibility = SizingHandle_BottomLeft.Visibility = SizingHandle_BottomRight.Visibility = sizingHandleVisibility;

        Visibility rotatingHandleVisibility = ModeManager.CurrentMode == Mode.Rotating ? Visibility.Visible : Visibility.Collapsed;
        RotationHandle_TopLeft.Visibility = RotationHandle_TopRight.Visibility = RotationHandle_BottomLeft.Visibility = RotationHandle_BottomRight.Visibility = rotatingHandleVisibility;
    }
    #endregion
}
