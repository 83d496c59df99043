/*
 * Tracks a mouse drag of an element. Positions are measured against the element's visual parent
 * and also in the element's own coordinates. The constructor captures the start positions. Each
 * Update call recomputes the current positions and the deltas from the start. Before the first
 * Update, the current positions and deltas are zero.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf;

public class DragInfo
{
    public DragInfo(UIElement draggedUiElement, MouseEventArgs e)
    {
        DraggedUiElement = draggedUiElement;
        
        // The constructor throws if the element has no visual parent.
        MousePositionReference = (UIElement?)VisualTreeHelper.GetParent(draggedUiElement) ??
                                 throw new ArgumentException($"{nameof(draggedUiElement)} must have a visual parent");
        
        StartMousePosition = e.GetPosition(MousePositionReference);
        LocalStartMousePosition = MousePositionReference.TranslatePoint(StartMousePosition, DraggedUiElement);
    }
    
    public void Update(MouseEventArgs e)
    {
        var currentMousePosition = e.GetPosition(MousePositionReference);
        Update(currentMousePosition);
    }
    
    private void Update(Point currentMousePosition)
    {
        CurrentMousePosition = currentMousePosition;
        MouseDelta = CurrentMousePosition - StartMousePosition;
        // If the element follows the mouse exactly, LocalMouseDelta stays (0,0) while MouseDelta
        // grows.
        LocalCurrentMousePosition = MousePositionReference.TranslatePoint(CurrentMousePosition, DraggedUiElement);
        LocalMouseDelta = LocalCurrentMousePosition - LocalStartMousePosition;
    }
    
    private Point LocalStartMousePosition { get; }

    public UIElement DraggedUiElement { get; }
    public UIElement MousePositionReference { get; }
    public Point StartMousePosition { get; }
    public Point CurrentMousePosition { get; private set; }
    public Point LocalCurrentMousePosition { get; private set; }
    public Vector MouseDelta { get; private set; }
    public Vector LocalMouseDelta { get; private set; }
}
