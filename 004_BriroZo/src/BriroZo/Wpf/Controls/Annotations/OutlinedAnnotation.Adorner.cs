/*
 * Adds a draggable outline-thickness handle on top of the sizing handles of an outlined
 * annotation. The handle sits on the right edge at mid-height. Dragging it horizontally sets
 * OutlineWidth relative to the width recorded when the drag began.
 */
#nullable enable
using System.Windows;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls.Annotations;

partial class OutlinedAnnotation
{
	public new class Adorner<T> : SizingHandleAdorner<T>
		where T : OutlinedAnnotation
	{
		public readonly Handle SizingHandle_OutlineThickness;

		private double startOutlineWidth;

		// ---

		public Adorner(T adornedElement)
			: base(adornedElement)
		{
			// Note that these are not private
			Children.Add(
				SizingHandle_OutlineThickness = new EllipseHandle(adornedElement, HandleTrackingMode.HorizontalAndVertical)
				);

			SizingHandle_OutlineThickness.Drag += SizingHandle_OutlineThickness_Drag;
		}

		private void SizingHandle_OutlineThickness_Drag(object? sender, Handle.DragEventArgs e)
		{
			if (e.DragMode is Handle.DragModeEnum.DragStart)
			{
				startOutlineWidth = AdornedElement.OutlineWidth;
			}
			else
			{
				// Ten pixels of horizontal drag change the width by one, and dragging right makes
				// the outline thinner: starting at 10 and moving 20 pixels right gives 10 - 2 = 8.
				// OutlineWidth's coercion then clamps the result to at least 4.
				AdornedElement.OutlineWidth = startOutlineWidth - (e.LocalMouseDelta.X / 10);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Subtracting half the handle's width centres the handle horizontally on the
			// annotation's right edge.
			double x = AdornedElement.ActualWidth - (SizingHandle_OutlineThickness.ActualWidth / 2);
			double y = AdornedElement.ActualHeight / 2;

			SizingHandle_OutlineThickness.Arrange(x, y);

			return base.ArrangeOverride(finalSize);
		}
	}
}
