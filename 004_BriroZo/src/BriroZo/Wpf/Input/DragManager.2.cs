using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf.Input;

/// <summary>
///     Track mouse movement while dragging inside a framework element
/// </summary>
public class DragManager
{
    /// <summary>
    ///     Represents a method that allows the dragging completed operation to be processed
    /// </summary>
    /// <param name="dragManager">
    ///     The drag manager of the completed operation
    /// </param>
    /// <param name="wasInterrupted">
    ///     A value indicating whether the dragging operation was interrupted by releasing the mouse
    ///     button outside the draggable element, or by that the mouse was captured by another element
    /// </param>
    public delegate void DragCompleteDelegate(DragManager dragManager, bool wasInterrupted);

    public delegate void DraggingDelegate(DragManager dragManager);

    public readonly FrameworkElement DraggedElement;
    private readonly FrameworkElement ParentElement;

    private readonly Window Window;

    private readonly bool ForceRecapture;
    private readonly DraggingDelegate Dragging;
    private readonly DragCompleteDelegate DragComplete;

    /// <summary>
    ///     Initialize a <see cref="DragManager" /> to track while dragging inside
    ///     <paramref name="draggedElement" />
    /// </summary>
    /// <param name="draggedElement">When dragging, all mouse movement will be recorded relative to this element</param>
    /// <param name="dragging">Called when the mouse has been moved while the primary button is down</param>
    /// <param name="dragComplete">Called when either the mouse button has been released or the mouse has been captured</param>
    /// <param name="forceRecapture">
    ///     Specified whether the mouse should be automatically recapture if the element has
    ///     lost it. All drags are ended upon the first time recapture is lost
    /// </param>
    private DragManager(FrameworkElement draggedElement,
                        DraggingDelegate dragging,
                        DragCompleteDelegate dragComplete,
                        bool forceRecapture
                       )
    {
        DraggedElement = draggedElement;
        // The cast assumes the visual parent is a FrameworkElement and throws otherwise, so the
        // dragged element must sit directly under one.
        ParentElement = (FrameworkElement)VisualTreeHelper.GetParent(DraggedElement);
        Window = Window.GetWindow(DraggedElement);
        Dragging = dragging;
        DragComplete = dragComplete;
        ForceRecapture = forceRecapture;

        // Start positions are taken from the current mouse position before capture, so every delta
        // begins at zero.
        Reset();

        // Capturing the mouse keeps move and button-up events on this element even when the
        // pointer leaves it.
        DraggedElement.CaptureMouse();

        // The capture handler is attached after CaptureMouse, so a capture change during setup is
        // not reported as lost capture.
        DraggedElement.LostMouseCapture += Captured_LostMouseCapture;

        DraggedElement.MouseLeftButtonUp += RelativeTo_MouseLeftButtonUp;
        DraggedElement.MouseMove += RelativeTo_MouseMove;
    }

    public bool DidMove { get; private set; } = false;

    public static DragManager Begin(FrameworkElement clickedElement,
                                    DraggingDelegate dragging = null,
                                    DragCompleteDelegate dragComplete = null,
                                    bool forceRecapture = true
                                   )
    {
        // With neither callback set, a drag would have no observable effect, so that case is
        // rejected.
        if (dragging == null && dragComplete == null)
            throw new InvalidOperationException("You must specify either dragging or dragComplete");

        return new(clickedElement, dragging, dragComplete, forceRecapture);
    }


    private void Captured_LostMouseCapture(object sender, MouseEventArgs e)
    {
        // With recapture on, capture is taken back while the button is still held; if the button
        // is up or recapture fails, the drag ends as interrupted.
        if (ForceRecapture && Mouse.LeftButton == MouseButtonState.Pressed && DraggedElement.CaptureMouse())
            return;
        else
            Completed(true);
    }

    #region Positioning information

    #region Window

    /// <summary>
    ///     Get the mouse position at the beginning of the drag, relative to the window
    /// </summary>
    public Point StartWindowPosition { get; private set; }

    /// <summary>
    ///     Get the latest mouse position, relative to the window
    /// </summary>
    public Point CurrentWindowPosition { get; private set; }

    /// <summary>
    ///     Get the dragging delta (<see cref="CurrentWindowPosition" />-<see cref="StartWindowPosition" />), relative to the window
    /// </summary>
    public Vector WindowPositionDelta { get; private set; }

    #endregion

    #region Parent

    /// <summary>
    ///     Get the mouse position at the beginning of the drag, relative to the parent element
    /// </summary>
    public Point StartParentPosition { get; private set; }

    /// <summary>
    ///     Get the latest mouse position, relative to the parent element
    /// </summary>
    public Point CurrentParentPosition { get; private set; }

    /// <summary>
    ///     Get the dragging delta (<see cref="CurrentParentPosition" />-<see cref="StartParentPosition" />), relative to the
    ///     parent element
    /// </summary>
    public Vector ParentPositionDelta { get; private set; }

    #endregion

    #region Dragged Element

    /// <summary>
    ///     Get the mouse position at the beginning of the drag, relative to the dragged element
    /// </summary>
    public Point StartLocalPosition { get; private set; }

    /// <summary>
    ///     Get the latest mouse position, relative to the dragged element
    /// </summary>
    public Point CurrentLocalPosition { get; private set; }

    /// <summary>
    ///     Get the dragging delta (<see cref="CurrentLocalPosition" />-<see cref="StartLocalPosition" />), relative to the
    ///     dragged element
    /// </summary>
    public Vector LocalPositionDelta { get; private set; }

    #endregion

    #endregion

    /// <summary>
    ///     Resets all positions to 0-delta
    /// </summary>
    public void Reset()
    {
        CurrentWindowPosition = Mouse.GetPosition(Window);
        StartWindowPosition = CurrentWindowPosition;
        WindowPositionDelta = default;

        // Parent and local positions come from the window start point, so every frame is measured
        // from the same screen moment.
        StartParentPosition = GetStartPositionRelativeTo(ParentElement);
        CurrentParentPosition = StartParentPosition;
        ParentPositionDelta = default;

        StartLocalPosition = GetStartPositionRelativeTo(DraggedElement);
        CurrentLocalPosition = StartLocalPosition;
        LocalPositionDelta = default;
    }

    private void UpdatePositions()
    {
        CurrentWindowPosition = Mouse.GetPosition(Window);
        WindowPositionDelta = CurrentWindowPosition - StartWindowPosition;

        // Start positions are computed again on each move, so if the element itself moves, its
        // local delta stays relative to where it is now.
        StartParentPosition = GetStartPositionRelativeTo(ParentElement);
        CurrentParentPosition = GetCurrentPositionRelativeTo(ParentElement);
        ParentPositionDelta = CurrentParentPosition - StartParentPosition;

        StartLocalPosition = GetStartPositionRelativeTo(DraggedElement);
        CurrentLocalPosition = GetCurrentPositionRelativeTo(DraggedElement);
        LocalPositionDelta = CurrentLocalPosition - StartLocalPosition;
    }

    #region Get Position Relative To...

    /// <summary>
    ///     Return the value of the start position relative to some other element
    /// </summary>
    /// <param name="target">The element by which the start position point should be transformed</param>
    /// <returns>
    ///     Start position, translated to be relative to <paramref name="target" />
    /// </returns>
    public Point GetStartPositionRelativeTo(FrameworkElement target)
    {
        // This assumes the element is still in the window that was found when the drag began.
        return Window.TranslatePoint(StartWindowPosition, target);
    }

    /// <summary>
    ///     Return the value of the current mouse position relative to some other element
    /// </summary>
    /// <param name="target">The element by which the mouse position point should be transformed</param>
    /// <returns>
    ///     Mouse position, translated to be relative to <paramref name="target" />
    /// </returns>
    public Point GetCurrentPositionRelativeTo(FrameworkElement target)
    {
        return Window.TranslatePoint(CurrentWindowPosition, target);
    }

    /// <summary>
    ///     Return the drag delta relative to some other element
    /// </summary>
    /// <param name="target">The element by which the mouse delta should be transformed</param>
    /// <returns>
    ///     The mouse delta, transformed by <paramref name="target" />
    /// </returns>
    public Vector GetDeltaRelativeTo(FrameworkElement target)
    {
        Point startPosition = GetStartPositionRelativeTo(target);
        Point currentPosition = GetCurrentPositionRelativeTo(target);

        return currentPosition - startPosition;
    }

    #endregion

    private void RelativeTo_MouseMove(object sender, MouseEventArgs e)
    {
        UpdatePositions();

        DidMove = true;

        Dragging?.Invoke(this);
    }

    private void RelativeTo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        Completed(false);
    }

    private void Completed(bool interrupted)
    {
        // Handlers are removed before the capture is released, so the release's own lost-capture
        // event cannot call Completed a second time.
        DraggedElement.LostMouseCapture -= Captured_LostMouseCapture;

        DraggedElement.MouseMove -= RelativeTo_MouseMove;
        DraggedElement.MouseLeftButtonUp -= RelativeTo_MouseLeftButtonUp;

        DraggedElement.ReleaseMouseCapture();

        // A final position update and a last Dragging call run before DragComplete, so listeners
        // see the release position.
        UpdatePositions();

        Dragging?.Invoke(this);

        DragComplete?.Invoke(this, interrupted);
    }
}
