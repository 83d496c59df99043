/*
 * Draws a shape as a thick band whose width the user can drag. A subclass supplies the centre line
 * through CreateOutlineGeometry. OutlineGeometry builds that line lazily from the control's rect,
 * inset by half the width, and CreateDefiningGeometry widens it into the filled band.
 * InvalidateGeometry drops the cached line whenever the width or size changes. The width is read
 * from and written back to Preferences.Shared, and an adorner handle changes it by dragging.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Extensions;


namespace BriroZo.Wpf.Controls.Annotations;

public abstract class OutlinedAnnotation : ShapeAnnotation, IAdornerProvider
{
	protected OutlinedAnnotation()
	{
		OutlineWidth = Preferences.Shared.OutlineWidth;
	}


	public double OutlineWidth
	{
		get => (double) GetValue(OutlineWidthProperty);
		set =>   SetValue(OutlineWidthProperty, value);
	}
	public static readonly DependencyProperty OutlineWidthProperty =
		DependencyProperty.Register(nameof(OutlineWidth), typeof(double), typeof(OutlinedAnnotation),
		                            new FrameworkPropertyMetadata(10.0,
		                                                          (s, e) => ((OutlinedAnnotation) s)
		                                                                   .OutlineWidth_PropertyChanged(e),
		                                                          Coerce_OutlineWidth));
	/// <summary>
	/// Caps the width relative to the shape's size. The upper bound is a third of the shorter side,
	/// but never below 4. For a 90×60 shape Clamp gets 4 and 20; for a 9×9 shape both bounds are 4.
	/// </summary>
	private static object Coerce_OutlineWidth(DependencyObject d, object baseValue)
	{
		var self = (OutlinedAnnotation) d;
		var current = (double) baseValue;
		var availableWidth = Math.Max(Math.Min(self.ActualWidth, self.ActualHeight) / 3.0, 4);
		return current.Clamp(4, availableWidth);
	}
	protected virtual void OutlineWidth_PropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		InvalidateGeometry(); // need to trigger creation of new outline geometry
		// The new width is saved as the next default only once IsInitComplete is set, so earlier
		// assignments are not written back.
		if (IsInitComplete) Preferences.Shared.OutlineWidth = OutlineWidth;
	}


	#region DefiningGeometry and OutlineGeometry construction

	/// <summary>
	///		This expands the actual shape geometry by widening the outline.
	/// </summary>
	protected sealed override Geometry CreateDefiningGeometry()
	{
		// The centre line was inset by half the width, so widening it by the full width puts the
		// band's outer edge on the control's bounds. For example, a 100×80 control with width 10
		// gets a 90×70 line whose band spans 0 to 100 by 0 to 80.
		var shapeOutlineGeometry = OutlineGeometry.GetWidenedPathGeometry(new Pen(null, OutlineWidth)
		                                                                  {
			                                                                  LineJoin = PenLineJoin.Round
		                                                                  });
		shapeOutlineGeometry.Freeze();
		return shapeOutlineGeometry.GetOutlinedPathGeometry();
	}
	protected Geometry? OutlineGeometry
	{
		get {
			if (_outlineGeometry is null)
			{
				// Coerce again first, because the bound depends on ActualWidth and ActualHeight,
				// which may have changed since the width was last set.
				CoerceValue(OutlineWidthProperty);
				var halfOutlineWidth = OutlineWidth / 2;
				var rect = Rect.Inflate(this.GetActualRect(), -halfOutlineWidth, -halfOutlineWidth);
				_outlineGeometry = CreateOutlineGeometry(rect);
			}
			return _outlineGeometry;
		}
	}
	private Geometry? _outlineGeometry;
	public override void InvalidateGeometry()
	{
		// This needs to be called when something has modified OutlineGeometry
		_outlineGeometry = null; // this triggers lazy evaluation when the geometry is needed
		base.InvalidateGeometry();
	}
	protected abstract Geometry CreateOutlineGeometry(Rect availableRect);

	protected override void OnRender(DrawingContext drawingContext)
	{
		// Draw the outline to make sure the shape is hit-testable even for
		// clicks into its middle.
		drawingContext.DrawGeometry(Brushes.Transparent, null, OutlineGeometry);

		// This is the actual shape.
		base.OnRender(drawingContext);
	}
	#endregion DefiningGeometry and OutlineGeometry construction


	#region IAdornerProvider
	public Adorner ProvideAdorner() => new Adorner<OutlinedAnnotation>(this);

	public class Adorner<T> :  SizingHandleAdorner<T> where T : OutlinedAnnotation
	{
		public readonly Handle SizingHandle_OutlineThickness;

		public Adorner(T adornedElement) : base(adornedElement)
		{
			var ellipse = new EllipseHandle(adornedElement, HandleTrackingMode.HorizontalAndVertical);
			Children.Add(SizingHandle_OutlineThickness = ellipse);
			SizingHandle_OutlineThickness.Drag += SizingHandle_OutlineThickness_Drag;
		}

		private double startOutlineWidth;
		private void SizingHandle_OutlineThickness_Drag(object sender, Handle.DragEventArgs e)
		{
			if (e.DragMode == Handle.DragModeEnum.DragStart)
			{
				// Remember the width at drag start, because later events compute from it rather
				// than from the current width. From width 10, a LocalMouseDelta.X of -50 asks for
				// 15 and +50 asks for 5, before coercion applies.
				startOutlineWidth = AdornedElement.OutlineWidth;
			}
			else
			{
				AdornedElement.OutlineWidth = startOutlineWidth - e.LocalMouseDelta.X / 10;
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// Puts the handle's centre on the shape's right edge, halfway down.
			var x = AdornedElement.ActualWidth  - SizingHandle_OutlineThickness.ActualWidth / 2;
			var y = AdornedElement.ActualHeight / 2;
			SizingHandle_OutlineThickness.Arrange(x, y, bounded: false);
			return base.ArrangeOverride(finalSize);
		}
	}
	#endregion IAdornerProvider


}
