/*
 * Builds a Pen that copies a shape's stroke settings, so code drawing into a DrawingContext can
 * reproduce the shape's outline.
 */
using System.Windows.Media;

// ReSharper disable CheckNamespace
namespace System.Windows.Shapes
{
    public static class ShapeExtensions
    {
        public static Pen CreateStrokePen(this Shape shape)
        {
            var pen = new Pen
            {
                Brush = shape.Stroke,
                Thickness = shape.StrokeThickness,
                StartLineCap = shape.StrokeStartLineCap,
                EndLineCap = shape.StrokeEndLineCap,
                DashCap = shape.StrokeDashCap,
                LineJoin = shape.StrokeLineJoin,
                MiterLimit = shape.StrokeMiterLimit
            };

            // A dash style is set only when the shape has a dash array; otherwise the pen keeps
            // its default solid style.
            if (shape.StrokeDashArray != null)
                pen.DashStyle = new DashStyle(shape.StrokeDashArray, shape.StrokeDashOffset);

            return pen;
        }
    }
}
