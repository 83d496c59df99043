/*
 * Base for annotation shapes. It shares the selection, origin, offset and rotation properties with
 * AnnotationPanel, gives every shape a 20×20 minimum and top-left alignment, and ties fill, stroke
 * and stroke thickness to Preferences.Shared. New shapes start from the stored values, and later
 * changes are written back once IsInitComplete is set, so the next shape uses the last choice.
 */
using System.Windows;
using System.Windows.Media;
using BriroZo.Core;
using BriroZo.Core.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Shapes;


namespace BriroZo.Wpf.Controls.Annotations;

public abstract class ShapeAnnotation : InteractiveShape
{
	public static readonly DependencyProperty IsSelectedProperty;
	public static readonly DependencyProperty OriginProperty;
	public static readonly DependencyProperty OriginOffsetProperty;
	public static readonly DependencyProperty RotationAngleProperty;


	static ShapeAnnotation()
	{
		// AddOwner reuses the panel's properties instead of registering new ones, so a value set
		// through the shape or through AnnotationPanel is the same property. Only IsSelected gets
		// a callback here, routed to the virtual hook.
		IsSelectedProperty = AnnotationPanel.IsSelectedProperty.AddOwner(typeof(ShapeAnnotation),
		                                                                new FrameworkPropertyMetadata(
			                                                                 (s, e) => ((ShapeAnnotation) s).IsSelected_PropertyChanged(e)));
		OriginProperty = AnnotationPanel.OriginProperty.AddOwner(typeof(ShapeAnnotation));
		OriginOffsetProperty = AnnotationPanel.OriginOffsetProperty.AddOwner(typeof(ShapeAnnotation));
		RotationAngleProperty = AnnotationPanel.RotationAngleProperty.AddOwner(typeof(ShapeAnnotation));

		DefaultStyleKeyProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                                         new FrameworkPropertyMetadata(typeof(ShapeAnnotation)));

		// Make sure that shapes are big enough to resize even when empty
		MinWidthProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(20.0));
		MinHeightProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(20.0));
		HorizontalAlignmentProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                                             new FrameworkPropertyMetadata(HorizontalAlignment.Left));
		VerticalAlignmentProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                                           new FrameworkPropertyMetadata(VerticalAlignment.Top));
		// These callbacks turn user edits to fill, stroke and thickness into new defaults.
		FillProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                              new FrameworkPropertyMetadata(
			                               (s, e) => ((ShapeAnnotation) s).Fill_Changed(e)));
		StrokeProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                                new FrameworkPropertyMetadata(
			                                 (s, e) => ((ShapeAnnotation) s).Stroke_Changed(e)));
		StrokeThicknessProperty.OverrideMetadata(typeof(ShapeAnnotation),
		                                         new FrameworkPropertyMetadata(
			                                          (s, e) => ((ShapeAnnotation) s).StrokeThickness_Changed(e)));

		IsHoverEnabledProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(true));
	}
	protected ShapeAnnotation()
	{
		// Builds solid brushes from the stored colors. These assignments also run the change
		// callbacks below, which skip saving until IsInitComplete is set.
		var fill = Preferences.Shared.FillColor.ConvertTo<Color>();
		Fill = new SolidColorBrush(fill);
		var stroke = Preferences.Shared.StrokeColor.ConvertTo<Color>();
		Stroke = new SolidColorBrush(stroke);
		StrokeThickness = Preferences.Shared.StrokeThickness;
	}
	protected override bool ResizeInvalidatesGeometry => true;



	public bool IsSelected
	{
		get => (bool) GetValue(IsSelectedProperty);
		set =>   SetValue(IsSelectedProperty, value);
	}
	/// <summary>
	/// Empty hook that subclasses override to react to selection changes.
	/// </summary>
	protected virtual void IsSelected_PropertyChanged(DependencyPropertyChangedEventArgs e)
	{
	}


	public Point Origin
	{
		get => (Point) GetValue(OriginProperty);
		set =>   SetValue(OriginProperty, value);
	}

	public Point OriginOffset
	{
		get => (Point) GetValue(OriginOffsetProperty);
		set =>   SetValue(OriginOffsetProperty, value);
	}

	public double RotationAngle
	{
		get => (double) GetValue(RotationAngleProperty);
		set =>   SetValue(RotationAngleProperty, value);
	}


	private void Fill_Changed(DependencyPropertyChangedEventArgs e)
	{
		// Only a SolidColorBrush has a single color to store; any other brush, or null, leaves the
		// stored fill unchanged.
		if (IsInitComplete && Fill is SolidColorBrush brush) Preferences.Shared.FillColor = brush.Color.ConvertTo<ColorInfo>();
	}
	private void Stroke_Changed(DependencyPropertyChangedEventArgs e)
	{
		if (IsInitComplete && Stroke is SolidColorBrush brush) Preferences.Shared.StrokeColor = brush.Color.ConvertTo<ColorInfo>();
	}
	private void StrokeThickness_Changed(DependencyPropertyChangedEventArgs e)
	{
		// Stores the thickness as the next default, guarded by IsInitComplete like the color
		// handlers.
		if (IsInitComplete) Preferences.Shared.StrokeThickness = StrokeThickness;
	}
}
