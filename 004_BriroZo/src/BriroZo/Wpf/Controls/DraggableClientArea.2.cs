/*
 * Lets a Border-based area drag its window: a left press captures the mouse and records the window
 * position and the pointer's screen position, each move places the window at its start plus the
 * pointer's travel, and button release applies one last move and ends the drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls;

public class DraggableClientArea : Border
{
    static DraggableClientArea()
    {
        // A transparent rather than null background makes the whole area hit-testable, so presses
        // on empty parts still start a drag.
        BackgroundProperty.OverrideMetadata(typeof(DraggableClientArea), new FrameworkPropertyMetadata(Brushes.Transparent));
    }

    protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
    {
        base.OnMouseLeftButtonDown(e);

        // Capture keeps move and up events arriving here even after the pointer leaves the area
        // mid-drag.
        CaptureMouse();
        Window? window = Window.GetWindow(this);
        this.dragInfo = new WindowDragManager(window);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        dragInfo?.UpdatePosition();
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
        base.OnMouseUp(e);

        if (dragInfo is not null)
        {
            ReleaseMouseCapture();
            dragInfo.UpdatePosition();
            this.dragInfo = null;
        }
    }


    private WindowDragManager? dragInfo;

    private class WindowDragManager
    {
        private readonly Window Window;
        private readonly Point StartWindowPos;
        private readonly Point StartMousePos;

        public WindowDragManager(Window window)
        {
            var mousePos = Mouse.GetPosition(window);

            this.Window = window;
            StartWindowPos = new Point(window.Left, window.Top);
            // Kept in screen coordinates because positions relative to the window shift as the
            // window moves.
            StartMousePos = window.PointToScreen(mousePos);
        }

        public void UpdatePosition()
        {
            var mousePos = Mouse.GetPosition(Window);

            var pos = Window.PointToScreen(mousePos);

            // Example: window starting at (100, 50), pointer moving on screen from (300, 200) to
            // (320, 190) gives offset (20, -10), placing the window at (120, 40).
            var offset = pos - StartMousePos;

            Window.Left = StartWindowPos.X + offset.X;
            Window.Top = StartWindowPos.Y + offset.Y;
        }
    }
}
