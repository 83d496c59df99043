/*
 * Base for shape annotations that share their layout properties with AnnotationPanel and remember
 * the user's last fill, stroke and stroke thickness. The static constructor adopts
 * AnnotationPanel's IsSelected, Origin, OriginOffset and RotationAngle through AddOwner and
 * overrides metadata for minimum size, centring and change callbacks. The instance constructor
 * seeds Fill, Stroke and StrokeThickness from the shared Preferences. The change callbacks write
 * those values back only when IsInitComplete is set, so the constructor's own assignments are not
 * recorded.
 */
#nullable enable
using System.Windows;
using System.Windows.Media;
using BriroZo.Core.Media;
using BriroZo.Core.Settings;
using BriroZo.Wpf.Extensions;
using BriroZo.Wpf.Shapes;

namespace BriroZo.Wpf.Controls.Annotations;

public abstract class ShapeAnnotation : InteractiveShape
{
	public static readonly DependencyProperty IsSelectedProperty;

	public static readonly DependencyProperty OriginProperty;

	public static readonly DependencyProperty OriginOffsetProperty;

	public static readonly DependencyProperty RotationAngleProperty;

	// ---
	
	static ShapeAnnotation()
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(typeof(ShapeAnnotation)));
		
		// AddOwner reuses AnnotationPanel's property rather than registering a new one, so both
		// classes use the same property identifier. Only IsSelected gets a callback here, which
		// forwards to the overridable IsSelected_PropertyChanged.
		IsSelectedProperty = AnnotationPanel.IsSelectedProperty.AddOwner(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(new PropertyChangedCallback((s, e) => ((ShapeAnnotation)s).IsSelected_PropertyChanged(e))));
		
		OriginProperty = AnnotationPanel.OriginProperty.AddOwner(typeof(ShapeAnnotation));
		
		OriginOffsetProperty = AnnotationPanel.OriginOffsetProperty.AddOwner(typeof(ShapeAnnotation));
		
		RotationAngleProperty = AnnotationPanel.RotationAngleProperty.AddOwner(typeof(ShapeAnnotation));
		
		// Annotations cannot be made smaller than 20 by 20 by layout or resizing.
		MinWidthProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(20.0));

		MinHeightProperty.OverrideMetadata(typeof(ShapeAnnotation), new FrameworkPropertyMetadata(20.0));

		HorizontalAlignmentProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(HorizontalAlignment.Center));

		VerticalAlignmentProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(VerticalAlignment.Center));

		// These three overrides add a change callback so that the user's latest choice is
		// remembered in Preferences.
		FillProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(new PropertyChangedCallback((s, e) => ((ShapeAnnotation)s).Fill_Changed(e))));

		StrokeProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(new PropertyChangedCallback((s, e) => ((ShapeAnnotation)s).Stroke_Changed(e))));

		StrokeThicknessProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(new PropertyChangedCallback((s, e) => ((ShapeAnnotation)s).StrokeThickness_Changed(e))));
		
		IsHoverEnabledProperty.OverrideMetadata(typeof(ShapeAnnotation),
			new FrameworkPropertyMetadata(true));
	}

	protected ShapeAnnotation()
	{
		// Convert from the stored ColorInfo values to Color and SolidColorBrush
		var fillColor = JsonPersistedFile<Preferences>.Shared.FillColor.ConvertTo<Color>();
		// Each instance gets its own brush, built from the stored color.
		Fill = new SolidColorBrush(fillColor);

		var strokeColor = JsonPersistedFile<Preferences>.Shared.StrokeColor.ConvertTo<Color>();
		Stroke = new SolidColorBrush(strokeColor);
		StrokeThickness = JsonPersistedFile<Preferences>.Shared.StrokeThickness;
	}
	
	/// <summary>
	/// Returning true makes resizes rebuild the geometry. OutlinedAnnotation derives its outline
	/// from the actual size, so a stale geometry would no longer match the bounds.
	/// </summary>
	protected override bool ResizeInvalidatesGeometry => true;
	
	public bool IsSelected
	{
		get => (bool)GetValue(IsSelectedProperty);
		set => SetValue(IsSelectedProperty, value);
	}

	protected virtual void IsSelected_PropertyChanged(DependencyPropertyChangedEventArgs e)
	{
		// No default behavior
	}

	public Point Origin
	{
		get => (Point)GetValue(OriginProperty);
		set => SetValue(OriginProperty, value);
	}

	public Point OriginOffset
	{
		get => (Point)GetValue(OriginOffsetProperty);
		set => SetValue(OriginOffsetProperty, value);
	}

	public double RotationAngle
	{
		get => (double)GetValue(RotationAngleProperty);
		set => SetValue(RotationAngleProperty, value);
	}

	// Put here so all annotations can use it
	private void Fill_Changed(DependencyPropertyChangedEventArgs e)
	{
		// Only a SolidColorBrush can be stored as a ColorInfo, so gradients or other brushes are
		// never written to Preferences.
		if (IsInitComplete &&
			this.Fill is SolidColorBrush colorBrush)
		{
			JsonPersistedFile<Preferences>.Shared.FillColor = colorBrush.Color.ConvertTo<ColorInfo>();
		}
	}

	private void Stroke_Changed(DependencyPropertyChangedEventArgs e)
	{
		if (IsInitComplete &&
			this.Stroke is SolidColorBrush colorBrush)
		{
			JsonPersistedFile<Preferences>.Shared.StrokeColor = colorBrush.Color.ConvertTo<ColorInfo>();
		}
	}

	private void StrokeThickness_Changed(DependencyPropertyChangedEventArgs e)
	{
		// Without this check, the constructor's own assignment from Preferences would immediately
		// write the same value back.
		if (IsInitComplete)
		{
			JsonPersistedFile<Preferences>.Shared.StrokeThickness = this.StrokeThickness;
		}
	}
}
