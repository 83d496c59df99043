using System.Windows;
using System.Windows.Media;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// A user interface element
/// </summary>
public abstract class GeometryBasedElement : UIElement
{
	public GeometryBasedElement()
	{
	}

	public GeometryBasedElement(Geometry geometry)
	{
		Geometry = geometry;
	}

	public GeometryBasedElement(Geometry geometry, Brush fill, Pen strokePen)
	{
		Geometry = geometry;
		Fill = fill;
		StrokePen = strokePen;
	}

	/// <summary>
	/// The fill defaults to white when none is set.
	/// </summary>
	public static readonly DependencyProperty FillProperty =
		DependencyProperty.Register(nameof(Fill), typeof(Brush), typeof(GeometryBasedElement),
			new VisualPropertyMetadata(Brushes.White, VisualPropertyMetadataOptions.AffectsRender));

	/// <summary>
	/// Gets or sets a brush value with which to fill the resulting geometry
	/// </summary>
	public Brush Fill
	{
		get => (Brush)GetValue(FillProperty);
		set => SetValue(FillProperty, value);
	}

	/// <summary>
	/// Identifies the <see cref="StrokePen"/> dependency property.
	/// </summary>
	public static readonly DependencyProperty StrokePenProperty =
		DependencyProperty.Register(nameof(StrokePen), typeof(Pen), typeof(GeometryBasedElement),
			new VisualPropertyMetadata(
				new Pen(Brushes.Gray, 11),
				VisualPropertyMetadataOptions.AffectsMeasure | VisualPropertyMetadataOptions.AffectsRender));

	/// <summary>
	/// Gets or sets a stroke pen with which to outline the resulting geometry. 
	/// </summary>
	public Pen StrokePen
	{
		get => (Pen)GetValue(StrokePenProperty);
		set => SetValue(StrokePenProperty, value);
	}

	public static readonly DependencyProperty GeometryProperty =
		DependencyProperty.Register(nameof(Geometry), typeof(Geometry), typeof(GeometryBasedElement),
			new VisualPropertyMetadata(null, VisualPropertyMetadataOptions.All));

	/// <summary>
	/// Gets or sets a geometry object, which defines the shape of the element rendered to the user interface (UI)
	/// </summary>
	public Geometry Geometry
	{
		get => (Geometry)GetValue(GeometryProperty);
		set => SetValue(GeometryProperty, value);
	}

	/// <summary>
	/// Read-only: only this class can set it, through the key.
	/// </summary>
	private static readonly DependencyPropertyKey RenderBoundsPropertyKey
		= DependencyProperty.RegisterReadOnly(nameof(RenderBounds),
			typeof(Rect), typeof(GeometryBasedElement),
			new FrameworkPropertyMetadata(new Rect()));

	public static readonly DependencyProperty RenderBoundsProperty
		= RenderBoundsPropertyKey.DependencyProperty;

	/// <summary>
	/// Allows the actual geometry bounds, including stroke, to be examined by consumers
	/// </summary>
	public Rect RenderBounds
	{
		get => (Rect)GetValue(RenderBoundsProperty);
		private set => SetValue(RenderBoundsPropertyKey, value);
	}

	/// <summary>
	/// The bounds include the stroke pen, and a null geometry gives an empty Rect. Only the size is
	/// copied into RenderSize; the origin stays in RenderBounds.
	/// </summary>
	protected override Size MeasureCore(Size availableSize)
	{
		Rect geoBounds = Geometry?.GetRenderBounds(StrokePen) ?? new Rect();
		RenderBounds = geoBounds;
		RenderSize = RenderBounds.Size;

		// The desired size is the size of the bounds, so the parent's layout reserves room for the
		// element; empty bounds ask for none.
		return RenderBounds.IsEmpty ? new Size() : RenderBounds.Size;
	}

	protected override void ArrangeCore(Rect finalRect)
	{
		base.ArrangeCore(finalRect);
	}

	protected override void OnRender(DrawingContext drawingContext)
	{
		drawingContext.DrawGeometry(Fill, StrokePen, Geometry);
	}

	public void Arrange(Point renderOrigin)
	{
	}
}
