/*
 * Resizes and rotates a FrameworkElement placed through AnnotationPanel, using grips laid over it.
 * Eight rectangle grips sit at its corners and edge midpoints, and four rotation grips sit at its
 * corners. ModeManager switches between Sizing and Rotating, and ModeChanged shows either the
 * corner sizing grips or the rotation grips. Each DragStart stores the starting bounds or angle in
 * private fields. Later Drag events recompute size, origin or angle from that start plus the total
 * mouse offset, so errors do not build up over a drag.
 */
using System;
using System.Windows;
using BriroZo.Core;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Adorns its <see cref="CompositeAdorner.AdornedElement"/> with resizing grips arranged in a rectangle.
/// </summary>
public class SizingHandleAdorner<T> : CompositeAdorner<T>, ISupportsMultiMode
	where T : FrameworkElement
{
	public SizingHandleAdorner(T adornedElement)
		: base(adornedElement)
	{
		this.ModeManager = new ModeManager<Mode>(this,
			Mode.Sizing, Mode.Rotating
		);

		// Edge grips track only the axis they can change, so a Top grip ignores sideways motion
		// and a Left grip ignores vertical motion.
		this.Children.Add(this.SizingHandle_TopLeft = new RectHandle(adornedElement, Alignment.TopLeft, HandleTrackingMode.HorizontalAndVertical));
		this.Children.Add(this.SizingHandle_Top = new RectHandle(adornedElement, Alignment.Top, HandleTrackingMode.Vertical));
		this.Children.Add(this.SizingHandle_TopRight = new RectHandle(adornedElement, Alignment.TopRight, HandleTrackingMode.HorizontalAndVertical));
		this.Children.Add(this.SizingHandle_Left = new RectHandle(adornedElement, Alignment.Left, HandleTrackingMode.Horizontal));
		this.Children.Add(this.SizingHandle_Right = new RectHandle(adornedElement, Alignment.Right, HandleTrackingMode.Horizontal));
		this.Children.Add(this.SizingHandle_BottomLeft = new RectHandle(adornedElement, Alignment.BottomLeft, HandleTrackingMode.HorizontalAndVertical));
		this.Children.Add(this.SizingHandle_Bottom = new RectHandle(adornedElement, Alignment.Bottom, HandleTrackingMode.Vertical));
		this.Children.Add(this.SizingHandle_BottomRight = new RectHandle(adornedElement, Alignment.BottomRight, HandleTrackingMode.HorizontalAndVertical));
		this.SizingHandle_TopLeft.Drag += this.SizingHandle_Drag;
		this.SizingHandle_Top.Drag += this.SizingHandle_Drag;
		this.SizingHandle_TopRight.Drag += this.SizingHandle_Drag;
		this.SizingHandle_Left.Drag += this.SizingHandle_Drag;
		this.SizingHandle_Right.Drag += this.SizingHandle_Drag;
		this.SizingHandle_BottomLeft.Drag += this.SizingHandle_Drag;
		this.SizingHandle_Bottom.Drag += this.SizingHandle_Drag;
		this.SizingHandle_BottomRight.Drag += this.SizingHandle_Drag;


		this.Children.Add(this.RotationHandle_TopLeft = new RotationHandle(adornedElement, -135));
		this.Children.Add(this.RotationHandle_TopRight = new RotationHandle(adornedElement, -45));
		this.Children.Add(this.RotationHandle_BottomLeft = new RotationHandle(adornedElement, 135));
		this.Children.Add(this.RotationHandle_BottomRight = new RotationHandle(adornedElement, 45));

		this.RotationHandle_TopLeft.Drag += this.RotationHandle_Drag;
		this.RotationHandle_TopRight.Drag += this.RotationHandle_Drag;
		this.RotationHandle_BottomLeft.Drag += this.RotationHandle_Drag;
		this.RotationHandle_BottomRight.Drag += this.RotationHandle_Drag;
		Globals.Post(this.ModeChanged);
	}

	public ModeManager<Mode> ModeManager { get; }
	ModeManager ISupportsMultiMode.ModeManager => this.ModeManager;
	public virtual void ModeChanged()
	{
		var sizingHandleVisibility = this.ModeManager.CurrentMode == Mode.Sizing
			? Visibility.Visible
			: Visibility.Collapsed;
		// Only the corner sizing grips are switched; the four edge grips keep whatever visibility
		// they already have in either mode.
		this.SizingHandle_TopLeft.Visibility =
		this.SizingHandle_TopRight.Visibility =
		this.SizingHandle_BottomLeft.Visibility =
		this.SizingHandle_BottomRight.Visibility = sizingHandleVisibility;

		var rotationHandleVisibility = this.ModeManager.CurrentMode == Mode.Rotating
			? Visibility.Visible
			: Visibility.Collapsed;
		this.RotationHandle_TopLeft.Visibility =
		this.RotationHandle_TopRight.Visibility =
		this.RotationHandle_BottomLeft.Visibility =
		this.RotationHandle_BottomRight.Visibility = rotationHandleVisibility;
	}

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
	/// Positions are in the adorned element's local frame. For a 200 by 100 element, the Top grip
	/// goes to (100, 0), Right to (200, 50) and BottomRight to (200, 100). Rotation grips share the
	/// corner points with the corner sizing grips, and ModeChanged shows only one of the two sets.
	/// </summary>
	protected override Size ArrangeOverride(Size finalSize)
	{
		var topY = 0;
		var rightX = this.AdornedElement.ActualWidth;
		var middleX = (topY + rightX) / 2;
		var leftX = 0;
		var bottomY = this.AdornedElement.ActualHeight;
		var middleY = (leftX + bottomY) / 2;

		this.SizingHandle_TopLeft.Arrange(leftX, topY);
		this.SizingHandle_Top.Arrange(middleX, topY);
		this.SizingHandle_TopRight.Arrange(rightX, topY);
		this.SizingHandle_Left.Arrange(leftX, middleY);
		this.SizingHandle_Right.Arrange(rightX, middleY);
		this.SizingHandle_BottomLeft.Arrange(leftX, bottomY);
		this.SizingHandle_Bottom.Arrange(middleX, bottomY);
		this.SizingHandle_BottomRight.Arrange(rightX, bottomY);

		this.RotationHandle_TopLeft.Arrange(leftX, topY);
		this.RotationHandle_TopRight.Arrange(rightX, topY);
		this.RotationHandle_BottomLeft.Arrange(leftX, bottomY);
		this.RotationHandle_BottomRight.Arrange(rightX, bottomY);

		return finalSize;
	}

	protected virtual void SizingHandle_Drag(object sender, Handle.DragEventArgs e)
	{
		var handle = (Handle)sender;
		// The stored rectangle's top-left is the element's AnnotationPanel origin. Later events
		// add a shift to this stored point rather than to the current origin.
		if (e.DragMode == Handle.DragModeEnum.DragStart)
		{
			var origin = AnnotationPanel.GetOrigin(this.AdornedElement);
			this.DragStart_AdornedElement_BoundsRect = new Rect(origin.X, origin.Y, this.AdornedElement.ActualWidth, this.AdornedElement.ActualHeight);
		}
		else if (e.DragMode == Handle.DragModeEnum.DragComplete && e.DidMove)
			return;
		else
		{

			// This branch runs for Dragging and for a DragComplete without movement. A drag that
			// moved returns above on completion and keeps the size set by its last Dragging event.
			var delta = default(Bounds);
			// Only the edges owned by the dragged grip take the local delta. The grip's tracking
			// mode has already zeroed that delta on axes the grip does not follow.
			if (sender == this.SizingHandle_TopLeft)
				delta.TopLeft += e.LocalMouseDelta;
			else if (sender == this.SizingHandle_Top)
				delta.Top += e.LocalMouseDelta.Y;
			else if (sender == this.SizingHandle_TopRight)
				delta.TopRight += e.LocalMouseDelta;
			else if (sender == this.SizingHandle_Left)
				delta.Left += e.LocalMouseDelta.X;
			else if (sender == this.SizingHandle_Right)
				delta.Right += e.LocalMouseDelta.X;
			else if (sender == this.SizingHandle_BottomLeft)
				delta.BottomLeft += e.LocalMouseDelta;
			else if (sender == this.SizingHandle_Bottom)
				delta.Bottom += e.LocalMouseDelta.Y;
			else if (sender == this.SizingHandle_BottomRight)
				delta.BottomRight += e.LocalMouseDelta;

			var desiredWidth = this.DragStart_AdornedElement_BoundsRect.Width + delta.Width;
			var desiredHeight = this.DragStart_AdornedElement_BoundsRect.Height + delta.Height;

			// Negative requests are clamped to 0, and the element may still come out at another
			// size, which the measure below detects.
			this.AdornedElement.Width = Math.Max(desiredWidth, 0);
			this.AdornedElement.Height = Math.Max(desiredHeight, 0);

			this.AdornedElement.Measure(Constants.InfiniteSize);
			var actual = this.AdornedElement.GetDesiredSizeWithoutMargins();
			// When the measured size differs from the request, the difference is pushed back onto
			// the dragged grip's own edge. This makes the origin shift below match the size the
			// element really took.
			var diffX = desiredWidth - actual.Width;
			if (diffX != 0)
			{
				if (handle.Alignment.HasFlag(Alignment.Left))
					delta.Left += diffX;
				else
					delta.Right -= diffX;
			}
			var diffY = desiredHeight - actual.Height;
			if (diffY != 0)
			{
				if (handle.Alignment.HasFlag(Alignment.Top))
					delta.Top += diffY;
				else
					delta.Bottom -= diffY;
			}

			var originOffset = AnnotationPanel.GetOriginOffset(this.AdornedElement);
			// The origin moves by the part of the size change that lies on the origin's side of
			// the dragged edge. With originOffset.X at 0 and delta.Width 40, a left-side grip
			// shifts the origin by -40 and a right-side grip by 0. With originOffset.X at 0.5,
			// they shift it by -20 and 20.
			var shift = new Vector()
			{
				X = handle.Alignment.HasFlag(Alignment.Left) ? -delta.Width * (1 - originOffset.X) : (delta.Width * originOffset.X),
				Y = handle.Alignment.HasFlag(Alignment.Top) ? -delta.Height * (1 - originOffset.Y) : (delta.Height * originOffset.Y)
			};

			// The shift is worked out in the element's local frame and converted into parent
			// coordinates, so it follows the element's rotation.
			var shiftInReferenceGeometry = handle.ConvertLocalToReference(shift);
			var origin = Point.Add(this.DragStart_AdornedElement_BoundsRect.TopLeft, shiftInReferenceGeometry);
			AnnotationPanel.SetOrigin(this.AdornedElement, origin);
		}
	}
	protected virtual void RotationHandle_Drag(object sender, Handle.DragEventArgs e)
	{
		var handle = (Handle)sender;
		var origin = AnnotationPanel.GetOrigin(this.AdornedElement);
		// The start stores the element's angle and the angle from its origin to the pointer. Later
		// events add the pointer's change in angle to the stored element angle. For example, a
		// stored element angle of 10, with the pointer going from 45 to 60, gives 25.
		if (e.DragMode == Handle.DragModeEnum.DragStart)
		{
			this.DragStart_AdornedElement_RotationAngle = AnnotationPanel.GetRotationAngle(this.AdornedElement);
			this.DragStart_RotationHandle_StartAngle = origin.AngleTo(e.CurrentMousePosition);
		}
		else
		{
			var currentAngle = origin.AngleTo(e.CurrentMousePosition);
			var delta = currentAngle - this.DragStart_RotationHandle_StartAngle;
			var newAngle = this.DragStart_AdornedElement_RotationAngle + delta;
			AnnotationPanel.SetRotationAngle(this.AdornedElement, newAngle);
		}
	}

	private Rect DragStart_AdornedElement_BoundsRect;
	private double DragStart_AdornedElement_RotationAngle;
	private double DragStart_RotationHandle_StartAngle;

	public enum Mode { Sizing, Rotating, }
}
