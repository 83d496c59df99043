/*
 * Copies a Shape's stroke settings into a new Pen for drawing the shape by hand.
 */
namespace System.Windows.Shapes;

using System.Windows;
using System.Windows.Media;

public static class ShapeExtensions
{
	public static Pen CreateStrokePen(this Shape shape)
	{
		Pen pen = new Pen
		{
			Brush = shape.Stroke,
			Thickness = shape.StrokeThickness,
			StartLineCap = shape.StrokeStartLineCap,
			EndLineCap = shape.StrokeEndLineCap,
			DashCap = shape.StrokeDashCap,
			LineJoin = shape.StrokeLineJoin,
			MiterLimit = shape.StrokeMiterLimit
		};

		// Without a dash array the pen keeps its default solid style, and the dash offset is used
		// only together with the array.
		if (shape.StrokeDashArray != null)
		{
			pen.DashStyle = new DashStyle(shape.StrokeDashArray, shape.StrokeDashOffset);
		}
		return pen;
	}
}
