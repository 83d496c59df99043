/*
 * Holds the default colors, stroke thickness, outline width and sizes that annotation shapes take
 * when created, and that they write back when the user changes them. The shared instance is kept
 * through the JsonPersistedFile base, under the file name passed in the constructor.
 */
using System.Windows;
using BriroZo.Core.Media;
using BriroZo.Core.Settings;


namespace BriroZo.Wpf.Controls.Annotations;

public sealed class Preferences : JsonPersistedFile<Preferences>
{
	// ShapeAnnotations
	public ColorInfo FillColor   { get; set; } = ColorInfo.White;
	public ColorInfo StrokeColor { get; set; } = ColorInfo.Black;
	public double    StrokeThickness { get; set; } = 3;

	// TextAnnotation (Wpf.Controls.Annotations)
	public ColorInfo TextForegroundColor { get; set; } = ColorInfo.White;
	public ColorInfo TextBackgroundColor { get; set; } = ColorInfo.Transparent;

	// Arrow (Wpf.Controls.Annotations)
	public Size ArrowSize { get; set; } = new Size(160, 60);

	// OutlinedAnnotation (Wpf.Controls.Annotations)
	public double OutlineWidth { get; set; }   = 10;

	// OutlinedRect (Wpf.Controls.Annotations)
	public Size RectangleSize { get; set; } = new Size(160, 120);

	// OutlinedEllipse (Wpf.Controls.Annotations)
	public Size EllipseSize { get; set; } = new Size(160, 120);


	public bool ExpandSmallImages { get; set; } = true;


	public Preferences() : base("AnnotationPreferences.settings", false) { }
}
