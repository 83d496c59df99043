/*
 * Tracks a mouse drag of an element. Positions are measured in the element's visual parent and
 * also translated into the element's own coordinates. Create it at drag start, then call Update on
 * each move to get the delta since the start.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace BriroZo.Wpf
{
	public class DragInfo
	{
		public DragInfo(UIElement draggedUiElement, MouseEventArgs e)
		{
			DraggedUiElement     = draggedUiElement;
			// The parent is the reference frame for every position, so an element that isn't in a
			// visual tree is rejected.
			MousePositionReference = (UIElement)VisualTreeHelper.GetParent(draggedUiElement);
			if (MousePositionReference == null)
				throw new ArgumentException("draggedUiElement must have a visual parent");
			StartMousePosition     = e.GetPosition(MousePositionReference);
			LocalStartMousePosition = MousePositionReference.TranslatePoint(StartMousePosition, DraggedUiElement);
		}

		public void Update(MouseEventArgs e)
		{
			Update(e.GetPosition(MousePositionReference));
		}
		/// <summary>
		/// Updates the current position and the delta and local properties derived from it.
		/// </summary>
		private void Update(Point currentMousePosition)
		{
			CurrentMousePosition = currentMousePosition;
			MouseDelta = CurrentMousePosition - StartMousePosition;
			// The local position is translated again on each update because the element may move.
			// If the element follows the mouse exactly, MouseDelta grows while LocalMouseDelta
			// stays about zero.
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
}
