/*
 * Holds the annotation defaults, shared through JsonPersistedFile's Shared instance under the file
 * name given to the base constructor. Annotation constructors read these values, and the
 * annotations write them back when the user changes a loaded annotation.
 */
using BriroZo.Core.Media;
using BriroZo.Core.Settings;

namespace BriroZo.Wpf.Controls.Annotations;

public sealed class Preferences : JsonPersistedFile<Preferences>
{
	public Preferences()
		: base("AnnotationPreferences.settings")
	{
	}

	/// <summary>
	/// Colors are stored as ColorInfo. ShapeAnnotation converts them to and from WPF Color and only
	/// writes them back from solid-color brushes.
	/// </summary>
	public ColorInfo FillColor { get; set; } = ColorInfo.White;
	
	public ColorInfo StrokeColor { get; set; } = ColorInfo.Black;

	public double StrokeThickness { get; set; } = 3;
	
	/// <remarks>Text annotations</remarks>
	public ColorInfo TextForegroundColor { get; set; } = ColorInfo.White;

	/// <remarks>Text annotations</remarks>
	public ColorInfo TextBackgroundColor { get; set; } = ColorInfo.Transparent;

	/// <remarks>Arrow annotations</remarks>
	public System.Windows.Size ArrowSize { get; set; } = new(160, 60);

	/// <remarks>Outlined annotations</remarks>
	public double OutlineWidth { get; set; } = 10;

	/// <remarks>Rectangle annotations</remarks>
	public System.Windows.Size RectangleSize { get; set; } = new(160, 120);

	/// <remarks>Ellipse annotations</remarks>
	public System.Windows.Size EllipseSize { get; set; } = new(160, 120);
	
	public bool ExpandSmallImages { get; set; } = true;
}
