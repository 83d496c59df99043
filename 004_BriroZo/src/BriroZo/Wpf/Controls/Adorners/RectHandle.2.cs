/*
 * Draws a handle as a rectangle taken from FrameworkElementExtensions.GetActualRect of the handle.
 * It is 10 by 10 unless Width or Height is set, and all drag behaviour comes from Handle.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// A handle that creates a simple rectangle geometry.
/// </summary>
public class RectHandle : Handle
{
	static RectHandle()
	{
		FrameworkElement.WidthProperty.OverrideMetadata(typeof(RectHandle), new FrameworkPropertyMetadata(10.0));
		FrameworkElement.HeightProperty.OverrideMetadata(typeof(RectHandle), new FrameworkPropertyMetadata(10.0));
	}

	public RectHandle(UIElement adornedElement, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
		: base(adornedElement, trackingMode: trackingMode)
	{ }
	public RectHandle(UIElement adornedElement, Alignment alignment, HandleTrackingMode trackingMode = HandleTrackingMode.HorizontalAndVertical)
		: base(adornedElement, alignment, trackingMode)
	{ }

	/// <summary>
	/// The rectangle comes from the handle's current actual rect, so the drawn shape follows the
	/// handle's size.
	/// </summary>
	protected override Geometry CreateDefiningGeometry()
	{
		var rect = FrameworkElementExtensions.GetActualRect(this);
		return new RectangleGeometry(rect);
	}
}
