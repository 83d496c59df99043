#nullable enable
using System;
using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Controls.Adorners;
using BriroZo.Wpf.Extensions;
using BriroZo.Wpf.Shapes;

namespace BriroZo.Wpf.Controls.Annotations;

public abstract partial class OutlinedAnnotation : ShapeAnnotation, IAdornerProvider
{
	// This is a DependencyProperty so we can use CoerceValueCallback to limit its maximum value.
	// It might not be the best approach, but it is a lot easier than doing things manually.

	// Do not name this property "Thickness" because Microsoft decided that this value cannot be negative.
	public static readonly DependencyProperty OutlineWidthProperty =
		DependencyProperty.Register(nameof(OutlineWidth), typeof(double),
			typeof(OutlinedAnnotation),
			new FrameworkPropertyMetadata(10.0,
				(s, e) => ((OutlinedAnnotation)s).OutlineWidth_PropertyChanged(e),
				Coerce_OutlineWidth)
		);

	private Geometry? _outlineGeometry;

	// ---

	protected OutlinedAnnotation()
	{
		// Starts from the last saved width; saving back happens only once IsInitComplete is true.
		OutlineWidth = JsonPersistedFile<Preferences>.Shared.OutlineWidth;
	}

	public double OutlineWidth
	{
		get => (double)GetValue(OutlineWidthProperty);
		set => SetValue(OutlineWidthProperty, value);
	}

	private static object Coerce_OutlineWidth(DependencyObject d, object baseValue)
	{
		var that = (OutlinedAnnotation)d;
		var value = (double)baseValue;

		// The upper bound is a third of the shorter side but never below 4, so the range can't
		// invert. E.g. 60×30 → max 10; 9×9 → max 4.
		double max = Math.Max(Math.Min(that.ActualWidth, that.ActualHeight) / 3, 4);
		return value.Clamp(4, max);
	}

	protected virtual void OutlineWidth_PropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		// Drops the cached outline so the next geometry uses the new width.
		InvalidateGeometry();
		if (IsInitComplete)
			JsonPersistedFile<Preferences>.Shared.OutlineWidth = OutlineWidth;
	}
	
	protected sealed override Geometry CreateDefiningGeometry()
	{
		// Widening by a pen of OutlineWidth spreads the border half its width to each side of the
		// outline path.
		PathGeometry pathGeometry = OutlineGeometry.GetWidenedPathGeometry(new Pen(null, OutlineWidth) { LineJoin = PenLineJoin.Round });
		pathGeometry.Freeze();
			
		// Merges the overlapping widened segments into one filled area.
		return pathGeometry.GetOutlinedPathGeometry();
	}

	/// <summary>
	/// Gets a Geometry that the border outlines. Note that the origin is not taken into account.
	/// </summary>
	protected Geometry OutlineGeometry
	{
		get
		{
			if (_outlineGeometry is null)
			{
				// Coerced again here because the bound depends on ActualWidth/ActualHeight, which
				// change on resize without OutlineWidth being set.
				CoerceValue(OutlineWidthProperty);
				double halfThickness = OutlineWidth / 2;

				// Get the area available, taking off half of the border thickness because
				// it should be drawn in the middle of this region.
				Rect availableRect = Rect.Inflate(this.GetActualRect(), -halfThickness, -halfThickness);
				_outlineGeometry = CreateOutlineGeometry(availableRect);
			}

			return _outlineGeometry;
		}
	}

	protected abstract Geometry CreateOutlineGeometry(Rect availableRect);

	public override void InvalidateGeometry()
	{
		// Cleared before the base call so any geometry rebuilt there reads a fresh outline.
		_outlineGeometry = null;
		base.InvalidateGeometry();
	}
	
	protected override void OnRender(DrawingContext drawingContext)
	{
		// This is for hit testing - it is transparent anyway.
		drawingContext.DrawGeometry(Brushes.Transparent, null, OutlineGeometry);

		base.OnRender(drawingContext);
	}

	public System.Windows.Documents.Adorner ProvideAdorner()
	{
		return new Adorner<OutlinedAnnotation>(this);
	}
}
