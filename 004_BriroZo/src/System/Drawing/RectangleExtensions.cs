/*
 * Area and intersection helpers for GDI+ rectangles, plus conversion to WPF Rect. Rectangles that
 * do not overlap intersect as Rectangle.Empty, so their intersected area is 0.
 */
using System.Windows;

namespace System.Drawing;

public static class RectangleExtensions
{
    public static int GetArea(this Rectangle sourceRectangle)
    {
        return sourceRectangle.Width * sourceRectangle.Height;
    }

    public static Rectangle GetIntersection(this Rectangle sourceRectangle, Rectangle rectangle)
    {
        return Rectangle.Intersect(sourceRectangle, rectangle);
    }

    public static int GetIntersectedArea(this Rectangle sourceRectangle, Rectangle rectangle)
    {
        return sourceRectangle.GetIntersection(rectangle).GetArea();
    }

    /// <summary>
    /// Rect rejects negative sizes, so a rectangle with a negative width or height throws here.
    /// </summary>
    public static Rect MakeRect(this Rectangle sourceRectangle)
    {
        return new(sourceRectangle.Left, sourceRectangle.Top, sourceRectangle.Width, sourceRectangle.Height);
    }
}
