/*
 * Turns a left-button press, the moves after it and the release into a bubbling Drag routed event
 * with DragStart, Dragging and DragComplete phases. Mouse positions are read in
 * MousePositionReference, the adorned element's visual parent. DragInfo keeps the start and
 * current positions and turns them into a delta. That delta is limited to the tracked axes in the
 * adorned element's own space and then converted back. The dragInfo field is non-null only between
 * a press and a release or loss of capture. While it is set, key handlers on the window re-raise
 * Dragging.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using BriroZo.Wpf.Shapes;

namespace BriroZo.Wpf.Controls.Adorners;

[SuppressMessage("ReSharper", "ArrangeTypeModifiers")]
public abstract class Handle : InteractiveShape, IAlignable
{
    private DragInfo? dragInfo;
    /// <summary>
    /// Assigned once in the static constructor. It is bubbling, so an ancestor such as the owning
    /// adorner can also listen for drags of any handle.
    /// </summary>
    public static RoutedEvent DragEvent;

    protected override bool ResizeInvalidatesGeometry => true;

    /// <summary>
    /// Sets type-wide defaults: centred layout alignment, white fill, gray 1.5 stroke and hover
    /// enabled. Subclasses such as RectHandle add their own defaults, such as size, in their static
    /// constructors.
    /// </summary>
    static Handle()
    {
        DragEvent = EventManager.RegisterRoutedEvent("Drag", RoutingStrategy.Bubble, typeof(EventHandler<DragEventArgs>), typeof(Handle));
        DefaultStyleKeyProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(typeof(Handle)));
        HorizontalAlignmentProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
        VerticalAlignmentProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(VerticalAlignment.Center));
        FillProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(Brushes.White));
        StrokeProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(Brushes.Gray));
        StrokeThicknessProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(1.5d));
        IsHoverEnabledProperty.OverrideMetadata(typeof(Handle), new FrameworkPropertyMetadata(true));
    }

    /// <summary>
    /// The adorned element must already have a visual parent when the handle is built. The
    /// reference element is taken once here and never refreshed, and every mouse position and
    /// conversion depends on it.
    /// </summary>
    public Handle(UIElement adornedElement, Alignment alignment = Alignment.Center, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
    {
        AdornedElement = adornedElement;
        Alignment = alignment;
        TrackingMode = trackingMode;
        MousePositionReference = (UIElement) VisualTreeHelper.GetParent(adornedElement);
    }

    public Alignment Alignment { get; }
    public UIElement AdornedElement { get; }
    public HandleTrackingMode TrackingMode { get; }
    public UIElement MousePositionReference { get; }

    /// <summary>
    /// The point overloads use TranslatePoint between the parent and the adorned element, so they
    /// include every transform between the two. Drag deltas use the vector overloads.
    /// </summary>
    public Point ConvertReferenceToLocal(Point point) => MousePositionReference.TranslatePoint(point, AdornedElement);
    public Vector ConvertReferenceToLocal(Vector vector) => MousePositionReference.TranslateVector(vector, AdornedElement);
    public Point ConvertLocalToReference(Point point) => AdornedElement.TranslatePoint(point, MousePositionReference);
    public Vector ConvertLocalToReference(Vector vector) => AdornedElement.TranslateVector(vector, MousePositionReference);

    public event EventHandler<DragEventArgs> Drag
    {
        add => AddHandler(DragEvent, value);
        remove => RemoveHandler(DragEvent, value);
    }

    /// <summary>
    /// A new DragEventArgs is built on every call and copies the DragInfo values. Handlers
    /// therefore get a snapshot that later mouse moves don't change.
    /// </summary>
    protected void OnDrag(DragModeEnum dragMode, DragInfo dragInfo)
    {
        DragEventArgs dragEventArgs = new DragEventArgs(dragMode, dragInfo);
        RaiseEvent(dragEventArgs);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
        // Only a single left click starts a drag. A double click (ClickCount 2) or another button
        // falls through to the base with no drag state. Marking the event handled keeps the press
        // from bubbling on to the elements behind.
        if (e.ClickCount == 1 && e.ChangedButton == MouseButton.Left)
        {
            e.Handled = true;

            this.FocusFirst();

            // Key handlers go on the window, not the handle, so pressing or releasing a modifier
            // re-raises Dragging even while the mouse is still. OnMouseUp or OnLostMouseCapture
            // detaches them.
            UIElement window = Window.GetWindow(this)!;
            window.PreviewKeyDown += Window_PreviewKeyEvent;
            window.PreviewKeyUp += Window_PreviewKeyEvent;

            // The start point is kept in parent space, not local space, because the handlers move
            // and rotate the adorned element during the drag. Local coordinates would shift under
            // the pointer.
            Point startMousePosition = e.GetPosition(MousePositionReference);
            dragInfo = new DragInfo(this, startMousePosition);
            // Capture keeps move and up events coming to this handle after the pointer leaves it.
            // DragStart is raised with zero deltas and DidMove false, because the position setter
            // has not run yet.
            CaptureMouse();
            OnDrag(DragModeEnum.DragStart, dragInfo);
        }
        base.OnMouseDown(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (dragInfo != null)
        {
            e.Handled = true;
            // Going through the setter recomputes both deltas and sets DidMove before Dragging is
            // raised.
            dragInfo.CurrentMousePosition = e.GetPosition(MousePositionReference);
            OnDrag(DragModeEnum.Dragging, dragInfo);
        }
        base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        if (e.ChangedButton == MouseButton.Left && dragInfo != null)
        {
            e.Handled = true;

            UIElement window = Window.GetWindow(this)!;
            window.PreviewKeyDown -= Window_PreviewKeyEvent;
            window.PreviewKeyUp -= Window_PreviewKeyEvent;

            // DragComplete is raised first, then dragInfo is cleared before the capture is
            // released. ReleaseMouseCapture leads to OnLostMouseCapture, and with dragInfo already
            // null that method does nothing, so DragComplete is raised only once.
            OnDrag(DragModeEnum.DragComplete, dragInfo);
            dragInfo = null;
            ReleaseMouseCapture();
        }
        base.OnMouseUp(e);
    }

    protected override void OnLostMouseCapture(MouseEventArgs e)
    {
        // This handles capture taken away without a left release, for example by another element.
        // The drag still ends with one DragComplete, using the last known positions.
        if (dragInfo != null)
        {
            // Capture is also lost when the handle leaves the tree, and then it has no window.
            if (Window.GetWindow(this) is { } window)
            {
                window.PreviewKeyDown -= Window_PreviewKeyEvent;
                window.PreviewKeyUp -= Window_PreviewKeyEvent;
            }

            OnDrag(DragModeEnum.DragComplete, dragInfo);
            dragInfo = null;
        }
        base.OnLostMouseCapture(e);
    }

    // Re-raises the drag event if the 'modifier' keys (i.e. shift, ctrl, alt) are toggled after last mouse move.
    private void Window_PreviewKeyEvent(object sender, KeyEventArgs e)
    {
        // Any key press or release in the window gets here, not only modifiers. The same positions
        // are re-sent as Dragging so handlers can work out the result again under the new key
        // state.
        if (dragInfo != null)
        {
            OnDrag(DragModeEnum.Dragging, dragInfo);
        }
    }

    public enum DragModeEnum
    {
        DragStart,
        Dragging,
        DragComplete
    }

    /// <summary>
    /// Holds the changing state of one drag. A new instance is made on each press, so nothing
    /// carries over from an earlier drag.
    /// </summary>
    public class DragInfo
    {
        public readonly Handle Handle;
        public readonly Point StartMousePosition;
        Point _currentMousePosition;

        public DragInfo(Handle handle, Point startMousePosition)
        {
            Handle = handle;
            // The current position starts equal to the start position, so both deltas are zero
            // until the first move.
            StartMousePosition = _currentMousePosition = startMousePosition;
        }

        public Point CurrentMousePosition
        {
            get => _currentMousePosition;
            set
            {
                // DidMove is set on every assignment, even when the new position equals the old
                // one.
                DidMove = true;

                _currentMousePosition = value;
                // The delta always runs from the drag start, not from the last move. The axis
                // filter is applied after conversion to local space, so a Vertical-only handle
                // follows the element's own Y axis even when the element is rotated. If both
                // spaces share axes, a reference delta of (10,5) on a Vertical handle gives (0,5)
                // in both LocalMouseDelta and MouseDelta.
                Vector delta = Point.Subtract(CurrentMousePosition, StartMousePosition);
                Vector localDelta = Handle.ConvertReferenceToLocal(delta);

                if (!Handle.TrackingMode.HasFlag(HandleTrackingMode.Horizontal)) localDelta.X = 0;
                if (!Handle.TrackingMode.HasFlag(HandleTrackingMode.Vertical)) localDelta.Y = 0;

                LocalMouseDelta = localDelta;
                MouseDelta = Handle.ConvertLocalToReference(localDelta);
            }
        }
        public bool DidMove { get; private set; }
        public Vector MouseDelta { get; private set; }
        public Vector LocalMouseDelta { get; private set; }
    }

    /// <summary>
    /// Every field is copied from DragInfo in the constructor, so the args stay fixed after they
    /// are raised.
    /// </summary>
    public class DragEventArgs : RoutedEventArgs
    {
        public readonly DragModeEnum DragMode;

        public readonly Vector MouseDelta;
        public readonly Vector LocalMouseDelta;
        public readonly bool DidMove;
        public readonly Point StartMousePosition;
        public readonly Point CurrentMousePosition;

        public DragEventArgs(DragModeEnum dragMode, DragInfo dragInfo) : base(DragEvent)
        {
            DragMode = dragMode;

            MouseDelta = dragInfo.MouseDelta;
            LocalMouseDelta = dragInfo.LocalMouseDelta;
            DidMove = dragInfo.DidMove;
            StartMousePosition = dragInfo.StartMousePosition;
            CurrentMousePosition = dragInfo.CurrentMousePosition;
        }
    }
}
