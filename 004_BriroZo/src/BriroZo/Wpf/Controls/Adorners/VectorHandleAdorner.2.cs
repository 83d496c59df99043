/*
 * Edits an element as a vector from its AnnotationPanel origin, with one ellipse grip at the
 * origin and one at the far end along its width. Dragging either grip sets Width to the distance
 * between the two ends and the rotation angle to their direction. Only the origin grip also moves
 * the origin.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Adorns its <see cref="CompositeAdorner.AdornedElement"/> with two grips at the origin and the tail of a vector.
/// </summary>
public class VectorHandleAdorner<T> : CompositeAdorner<T>
	where T : FrameworkElement
{
	public VectorHandleAdorner(T adornedElement)
		: base(adornedElement)
	{
		this.Children.Add(this.OriginHandle = new EllipseHandle(adornedElement, HandleTrackingMode.HorizontalAndVertical));
		this.Children.Add(this.TailHandle = new EllipseHandle(adornedElement, HandleTrackingMode.HorizontalAndVertical));
		this.OriginHandle.Drag += this.Handle_Drag;
		this.TailHandle.Drag += this.Handle_Drag;
	}

	private HandleDragInfo? _handleDragInfo;

	public readonly Handle OriginHandle;
	public readonly Handle TailHandle;

	/// <summary>
	/// Each event rebuilds both ends from the DragStart snapshot plus the total MouseDelta, the
	/// parent-coordinate offset, rather than LocalMouseDelta. The snapshot is dropped on
	/// DragComplete.
	/// </summary>
	private void Handle_Drag(object sender, Handle.DragEventArgs e)
	{
		if (e.DragMode == Handle.DragModeEnum.DragStart)
		{
			this._handleDragInfo = new HandleDragInfo(this.AdornedElement);
		}
		else
		{
			var origin = this._handleDragInfo.StartOrigin;
			var tail = this._handleDragInfo.StartTail;
			if (sender == this.OriginHandle)
			{
				origin = Point.Add(origin, e.MouseDelta);
				AnnotationPanel.SetOrigin(this.AdornedElement, origin);
			}
			else
			{
				tail = Point.Add(tail, e.MouseDelta);
			}
			this.AdornedElement.Width = origin.DistanceTo(tail);
			var angle = origin.AngleTo(tail);
			AnnotationPanel.SetRotationAngle(this.AdornedElement, angle);
			if (e.DragMode == Handle.DragModeEnum.DragComplete)
				this._handleDragInfo = null;
		}
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		var originOffset = AnnotationPanel.GetOriginOffset(this.AdornedElement);
		var topLeft = new Point(this.AdornedElement.ActualWidth * originOffset.X, this.AdornedElement.ActualHeight * originOffset.Y);
		var topRight = new Point(topLeft.X + this.AdornedElement.ActualWidth, topLeft.Y);
		this.OriginHandle.Arrange(topLeft);
		this.TailHandle.Arrange(topRight);
		return finalSize;
	}

	private class HandleDragInfo
	{
		/// <summary>
		/// The tail is not read from the element. It is rebuilt from the origin, the current
		/// rotation angle and the desired width.
		/// </summary>
		public HandleDragInfo(UIElement adornedElement)
		{
			var currentAngle = AnnotationPanel.GetRotationAngle(adornedElement);
			var currentWidth = adornedElement.GetDesiredSizeWithoutMargins().Width;
			this.StartOrigin = AnnotationPanel.GetOrigin(adornedElement);
			this.StartTail = this.StartOrigin.GetPointFromAngleAndDistance(currentAngle, currentWidth);
		}

		public Point StartOrigin { get; private set; }
		public Point StartTail { get; private set; }
	}
}
