/*
 * Base class for shapes that change their brushes while the mouse is directly over them. Fill and
 * Stroke get coerce callbacks that substitute HoverFill and HoverStroke while
 * ShouldDisplayAsHovered holds. The coercion is re-run when the mouse-over state or either hover
 * brush changes. Subclasses supply geometry through CreateDefiningGeometry, and the result is
 * cached until InvalidateGeometry clears it.
 */
using BriroZo.Core;

namespace BriroZo.Wpf.Shapes;

public abstract class InteractiveShape : Shape
{
	public static readonly DependencyProperty IsHoverEnabledProperty =
		DependencyProperty.Register(
			nameof(IsHoverEnabled),
			typeof(bool),
			typeof(InteractiveShape),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender)
		);

	public static readonly DependencyProperty HoverFillProperty =
		DependencyProperty.Register(
			nameof(HoverFill),
			typeof(Brush),
			typeof(InteractiveShape),
			new FrameworkPropertyMetadata(null, (s, e) => s.CoerceValue(FillProperty))
		);

	public static readonly DependencyProperty HoverStrokeProperty =
		DependencyProperty.Register(nameof(HoverStroke), typeof(Brush), typeof(InteractiveShape),
			new FrameworkPropertyMetadata(null, (s, e) => s.CoerceValue(StrokeProperty)));

	/// <summary>
	/// Becomes true only when the action passed to Globals.Post runs, not during construction
	/// itself.
	/// </summary>
	protected bool IsInitComplete { get; private set; } = false;

	public InteractiveShape()
	{
		Globals.Post(() => IsInitComplete = true);
	}

	/// <summary>
	/// All three conditions must hold: the shape is enabled, hover is turned on, and the mouse is
	/// directly over it.
	/// </summary>
	protected bool ShouldDisplayAsHovered => IsEnabled && IsHoverEnabled && IsMouseDirectlyOver;

	public bool IsHoverEnabled
	{
		get => (bool)GetValue(IsHoverEnabledProperty);
		set => SetValue(IsHoverEnabledProperty, value);
	}

	public Brush HoverFill
	{
		get => (Brush)GetValue(HoverFillProperty);
		set => SetValue(HoverFillProperty, value);
	}

	public Brush HoverStroke
	{
		get => (Brush)GetValue(HoverStrokeProperty);
		set => SetValue(HoverStrokeProperty, value);
	}

	Geometry _definingGeometry;

	/// <summary>
	/// The geometry is built on first use and reused until InvalidateGeometry resets the cache.
	/// </summary>
	protected sealed override Geometry DefiningGeometry =>
		_definingGeometry ?? (_definingGeometry = CreateDefiningGeometry());

	protected abstract Geometry CreateDefiningGeometry();

	public virtual void InvalidateGeometry()
	{
		_definingGeometry = null;
		InvalidateVisual();
	}

	protected override Size MeasureOverride(Size constraint) => Size.Empty;

	protected virtual bool ResizeInvalidatesGeometry => false;

	Size lastFinalSize;

	/// <summary>
	/// Geometry is discarded only when the arranged size differs from the last one and the subclass
	/// opts in through ResizeInvalidatesGeometry.
	/// </summary>
	protected override Size ArrangeOverride(Size finalSize)
	{
		if (finalSize != lastFinalSize)
		{
			lastFinalSize = finalSize;

			if (ResizeInvalidatesGeometry)
				InvalidateGeometry();
		}

		return base.ArrangeOverride(finalSize);
	}

	protected override void OnIsMouseDirectlyOverChanged(DependencyPropertyChangedEventArgs e)
	{
		CoerceValue(FillProperty);
		CoerceValue(StrokeProperty);
		base.OnIsMouseDirectlyOverChanged(e);
	}

	static InteractiveShape()
	{
		DefaultStyleKeyProperty.OverrideMetadata(
			typeof(InteractiveShape),
			new FrameworkPropertyMetadata(typeof(InteractiveShape)));

		// When the shape is hovered without a HoverFill, the system highlight brush is used. When
		// it is not hovered, the set or styled Fill passes through.
		FillProperty.OverrideMetadata(
			typeof(InteractiveShape),
			new FrameworkPropertyMetadata(Brushes.Wheat, null,
				(d, baseValue) => ((InteractiveShape)d).ShouldDisplayAsHovered
					? ((InteractiveShape)d).HoverFill ??
					  (Brush)((InteractiveShape)d).FindResource(SystemColors.HighlightBrushKey)
					: baseValue));

		// Unlike Fill, a missing HoverStroke leaves the stroke unchanged while the shape is
		// hovered.
		StrokeProperty.OverrideMetadata(
			typeof(InteractiveShape),
			new FrameworkPropertyMetadata(null, null,
				(d, baseValue) => ((InteractiveShape)d).ShouldDisplayAsHovered
					? ((InteractiveShape)d).HoverStroke ?? baseValue
					: baseValue));
	}
}
