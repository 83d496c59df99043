/*
 * Shorthands over DrawingContext that pass null for the brush or pen, so a shape is only filled or
 * only outlined. They also expand a single radius into equal X and Y radii for circles.
 */
namespace System.Windows.Media;

using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

public static class DrawingContextExtensions
{
	/// <summary>
	/// A null pen means no outline is drawn, so the rect is only filled.
	/// </summary>
	public static void FillRectangle(this DrawingContext drawingContext, Brush fillBrush, Rect rect) =>
		drawingContext.DrawRectangle(fillBrush, null, rect);
	public static void OutlineRectangle(this DrawingContext drawingContext, Pen strokePen, Rect rect) =>
		drawingContext.DrawRectangle(null, strokePen, rect);
    /// <summary>
    /// The same radius is passed for both axes, so this draws a circle with both fill and outline.
    /// </summary>
    public static void DrawEllipse(this DrawingContext drawingContext, Brush fillBrush, Pen strokePen, Point center, double radius) =>
        drawingContext.DrawEllipse(fillBrush, strokePen, center, radius, radius);
    public static void FillEllipse(this DrawingContext drawingContext, Brush fillBrush, Point center, double radiusX, double radiusY) =>
		drawingContext.DrawEllipse(fillBrush, null, center, radiusX, radiusY);
	public static void FillEllipse(this DrawingContext drawingContext, Brush fillBrush, Point center, double radius) =>
		drawingContext.DrawEllipse(fillBrush, null, center, radius, radius);
	/// <summary>
	/// A null brush leaves the interior unpainted, so only the stroke is drawn.
	/// </summary>
	public static void OutlineEllipse(this DrawingContext drawingContext, Pen strokePen, Point center, double radiusX, double radiusY) =>
		drawingContext.DrawEllipse(null, strokePen, center, radiusX, radiusY);
	public static void OutlineEllipse(this DrawingContext drawingContext, Pen strokePen, Point center, double radius) =>
		drawingContext.DrawEllipse(null, strokePen, center, radius, radius);
}
