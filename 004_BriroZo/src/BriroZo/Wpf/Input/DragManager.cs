using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf.Input;

/// <summary>
/// Manages the information that controls have when mouse-dragging, and provides mouse-drag state with
/// respect to many different coordinate systems.
/// </summary>
public class DragManager
{
    /// <summary>
    /// Represents a delegate that is invoked when a drag is in progress.
    /// </summary>
    /// <param name="dragManager">The drag manager associated with the drag.</param>
    public delegate void DraggingDelegate(DragManager dragManager);
    /// <summary>
    /// Represents a delegate that is invoked when a drag is complete.
    /// </summary>
    /// <param name="dragManager">The drag manager associated with the drag.</param>
    /// <param name="wasInterrupted">True if the drag completed because the DraggedElement lost mouse capture; false if the user released the mouse button.</param>
    public delegate void DragCompleteDelegate(DragManager dragManager, bool wasInterrupted);

    #region Private Properties
    /// <summary>
    /// Gets the DraggedElement, which is the element that is being dragged.
    /// </summary>
    public readonly FrameworkElement DraggedElement;
    /// <summary>
    /// Gets the element containing the DraggedElement, which the DraggedElement has its relative
    /// position determined by.
    /// </summary>
    private readonly FrameworkElement ParentElement;
    /// <summary>
    /// Gets the window that contains the DraggedElement, from which the absolute position is
    /// determined.
    /// </summary>
    private readonly Window Window;
    /// <summary>
    /// Gets whether or not the DraggedElement should try to recapture the mouse after it loses it.
    /// </summary>
    private readonly bool ForceRecapture;
    /// <summary>
    /// Gets the delegate that will be called when the DraggedElement is being dragged.
    /// </summary>
    private readonly DraggingDelegate? Dragging;
    /// <summary>
    /// Gets the delegate that will be called when the drag manager is completed.
    /// </summary>
    private readonly DragCompleteDelegate? DragComplete;
    #endregion

    /// <summary>
    /// Start the drag manager.
    /// </summary>
    /// <param name="clickedElement">The element that was clicked as part of the drag.</param>
    /// <param name="dragging">The delegate that will be called when dragging is in progress.</param>
    /// <param name="dragComplete">The delegate that will be called when dragging is complete.</param>
    /// <param name="forceRecapture">True if the mouse should be re-acquired if it is lost; otherwise false.</param>
    public static DragManager Begin(
        FrameworkElement clickedElement,
        DraggingDelegate? dragging = null,
        DragCompleteDelegate? dragComplete = null,
        bool forceRecapture = true)
    {
        // At least one callback is required. Without either one, the drag would report nothing to
        // the caller.
        if (dragging == null
            && dragComplete == null)
        {
            throw new InvalidOperationException(
                "You must specify either dragging or dragComplete");
        }

        return new(clickedElement, dragging, dragComplete, forceRecapture);
    }

    private DragManager(FrameworkElement draggedElement,
        DraggingDelegate? dragging,
        DragCompleteDelegate? dragComplete,
        bool forceRecapture)
    {
        DraggedElement = draggedElement;
        // The visual parent is cast directly, so it must be a FrameworkElement. Any other visual
        // type throws here.
        ParentElement = (FrameworkElement)VisualTreeHelper.GetParent(DraggedElement);
        // All positions are measured from this window, so the element must be hosted in one when
        // the drag begins.
        Window = Window.GetWindow(DraggedElement);
        Dragging = dragging;
        DragComplete = dragComplete;
        ForceRecapture = forceRecapture;

        // Start positions are recorded before capture and subscription, so they reflect the click
        // point before any move event can arrive.
        Reset();

        // Capturing routes mouse moves and the button release to this element even when the
        // pointer leaves its bounds.
        DraggedElement.CaptureMouse();
        DraggedElement.LostMouseCapture += Captured_LostMouseCapture;
        DraggedElement.MouseLeftButtonUp += RelativeTo_MouseLeftButtonUp;
        DraggedElement.MouseMove += RelativeTo_MouseMove;
    }

    private void Captured_LostMouseCapture(object sender, MouseEventArgs e)
    {
        // With recapture on, capture is taken back while the button is still held; if the button
        // is up or recapture fails, the drag ends as interrupted.
        if (ForceRecapture
            && Mouse.LeftButton == MouseButtonState.Pressed
            && DraggedElement.CaptureMouse())
        {
            return;
        }
        else
        {
            Completed(interrupted: true);
        }
    }

    /// <summary>
    /// Gets the starting absolute position of the mouse.
    /// </summary>
    public Point StartWindowPosition { get; private set; }
    /// <summary>
    /// Gets the current absolute position of the mouse.
    /// </summary>
    public Point CurrentWindowPosition { get; private set; }
    /// <summary>
    /// Gets the delta of the mouse's position.
    /// </summary>
    public Vector WindowPositionDelta { get; private set; }

    /// <summary>
    /// Gets the starting position of the mouse relative to the DraggedElement's parent element.
    /// </summary>
    public Point StartParentPosition { get; private set; }
    /// <summary>
    /// Gets the current position of the mouse relative to the DraggedElement's parent element.
    /// </summary>
    public Point CurrentParentPosition { get; private set; }
    /// <summary>
    /// Gets the delta of the mouse's position relative to the DraggedElement's parent element.
    /// </summary>
    public Vector ParentPositionDelta { get; private set; }

    /// <summary>
    /// Gets the starting position of the mouse relative to the DraggedElement.
    /// </summary>
    public Point StartLocalPosition { get; private set; }
    /// <summary>
    /// Gets the current position of the mouse relative to the DraggedElement.
    /// </summary>
    public Point CurrentLocalPosition { get; private set; }
    /// <summary>
    /// Gets the delta of the mouse's position relative to the DraggedElement.
    /// </summary>
    public Vector LocalPositionDelta { get; private set; }

    /// <summary>
    /// Gets whether or not the DraggedElement actually moved.
    /// </summary>
    public bool DidMove { get; private set; }

    /// <summary>
    /// Resets the drag manager.
    /// </summary>
    public void Reset()
    {
        // The window position must be read first, because the parent and local start positions are
        // derived from StartWindowPosition.
        CurrentWindowPosition = Mouse.GetPosition(Window);
        StartWindowPosition = CurrentWindowPosition;
        WindowPositionDelta = new();

        StartParentPosition = GetStartPositionRelativeTo(ParentElement);
        CurrentParentPosition = StartParentPosition;
        ParentPositionDelta = new();

        StartLocalPosition = GetStartPositionRelativeTo(DraggedElement);
        CurrentLocalPosition = StartLocalPosition;
        LocalPositionDelta = new();
    }

    private void UpdatePositions()
    {
        CurrentWindowPosition = Mouse.GetPosition(Window);
        // For example, a start of (100, 50) and a current position of (130, 60) give a delta of
        // (30, 10).
        WindowPositionDelta = CurrentWindowPosition - StartWindowPosition;

        // The start point is fixed in window coordinates but translated again on each update. If
        // the parent or the element moves, its start position moves with it. An element that
        // follows the mouse exactly keeps a local delta near zero while the window delta grows.
        StartParentPosition = GetStartPositionRelativeTo(ParentElement);
        CurrentParentPosition = GetCurrentPositionRelativeTo(ParentElement);
        ParentPositionDelta = CurrentParentPosition - StartParentPosition;

        StartLocalPosition = GetStartPositionRelativeTo(DraggedElement);
        CurrentLocalPosition = GetCurrentPositionRelativeTo(DraggedElement);
        LocalPositionDelta = CurrentLocalPosition - StartLocalPosition;
    }

    /// <summary>
    /// Gets the starting position of the mouse relative to the specified element.
    /// </summary>
    /// <param name="target">The target element.</param>
    /// <returns>The starting position of the mouse relative to the specified element.</returns>
    public Point GetStartPositionRelativeTo(FrameworkElement target)
    {
        // Translation goes through the window, so the target must share the window's visual tree.
        return Window.TranslatePoint(StartWindowPosition, target);
    }
    /// <summary>
    /// Gets the current position of the mouse relative to the specified element.
    /// </summary>
    /// <param name="target">The target element.</param>
    /// <returns>The current position of the mouse relative to the specified element.</returns>
    public Point GetCurrentPositionRelativeTo(FrameworkElement target)
    {
        return Window.TranslatePoint(CurrentWindowPosition, target);
    }
    /// <summary>
    /// Gets the delta of the mouse's position relative to the specified element.
    /// </summary>
    /// <param name="target">The target element.</param>
    /// <returns>The delta of the mouse's position relative to the specified element.</returns>
    public Vector GetDeltaRelativeTo(FrameworkElement target)
    {
        var originalPosition = GetStartPositionRelativeTo(target);
        return GetCurrentPositionRelativeTo(target) - originalPosition;
    }

    private void RelativeTo_MouseMove(object sender, MouseEventArgs e)
    {
        UpdatePositions();
        // DidMove is only ever set to true, on the first mouse move event, and Reset does not
        // clear it.
        DidMove = true;

        Dragging?.Invoke(this);
    }
    private void RelativeTo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        Completed(interrupted: false);
    }

    private void Completed(bool interrupted)
    {
        // Handlers are removed before capture is released. Releasing raises LostMouseCapture,
        // which would otherwise recapture the mouse or complete the drag a second time.
        DraggedElement.LostMouseCapture -= Captured_LostMouseCapture;
        DraggedElement.MouseMove -= RelativeTo_MouseMove;
        DraggedElement.MouseLeftButtonUp -= RelativeTo_MouseLeftButtonUp;
        DraggedElement.ReleaseMouseCapture();
        // Final positions are computed after release, so both callbacks see the last pointer
        // location.
        UpdatePositions();

        // Dragging fires once more before DragComplete, so callers that only track movement still
        // receive the final position.
        Dragging?.Invoke(this);
        DragComplete?.Invoke(this, interrupted);
    }
}
