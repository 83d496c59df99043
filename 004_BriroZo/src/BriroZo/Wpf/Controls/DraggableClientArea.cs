/*
 * Moves the whole window while the user drags this border with the left mouse button. A press
 * captures the mouse and records where the window and cursor started. Each move, and the release,
 * sets the window position to its start plus the cursor's travel on screen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

// ReSharper disable once CheckNamespace
namespace BriroZo.Wpf.Controls;

public class DraggableClientArea: Border
{
	private WindowDragManager? dragInfo; 

	static DraggableClientArea()
	{
		// A transparent background, unlike a null one, lets the whole area take hits.
		BackgroundProperty.OverrideMetadata(typeof(DraggableClientArea),
											new FrameworkPropertyMetadata(Brushes.Transparent));
	}

	protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
	{
		base.OnMouseLeftButtonDown(e);

		// Capture keeps move and up events coming here even when the cursor outruns the border.
		CaptureMouse();

		var window = Window.GetWindow(this);
		dragInfo = new WindowDragManager(window);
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
            dragInfo = null;
        }
    }

    private class WindowDragManager
	{
		// ReSharper disable InconsistentNaming
		private readonly Window Window;
		private readonly Point StartWindowPos;
		private readonly Point StartMousePos;

		public WindowDragManager(Window window)
		{
			var mousePositionInWindow = Mouse.GetPosition(window);
			Window = window;
			StartWindowPos = new Point(window.Left, window.Top);
			StartMousePos = window.PointToScreen(mousePositionInWindow);
		}

		public void UpdatePosition()
		{
			var mousePositionInWindow = Mouse.GetPosition(Window);
			// Window-relative coordinates shift as the window moves, so screen coordinates are
			// used. With window Left 100 and the cursor moving from screen x 300 to 350, Left
			// becomes 150.
			var diff = Window.PointToScreen(mousePositionInWindow) - StartMousePos;
			Window.Left = StartWindowPos.X + diff.X;
			Window.Top = StartWindowPos.Y + diff.Y;
		}
	}
}
