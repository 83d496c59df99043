/*
 * Rectangle helpers for area, intersection, overlap area and conversion to a WPF Rect.
 */
namespace System.Drawing
{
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
		/// <summary>
		/// Rectangles that don't overlap intersect to an empty rectangle, so the overlap area is 0.
		/// </summary>
		public static int GetIntersectedArea(this Rectangle sourceRectangle, Rectangle rectangle)
		{
			return GetIntersection(sourceRectangle, rectangle).GetArea();
		}
		public static Windows.Rect MakeRect(this Rectangle sourceRectangle)
		{
			return new Windows.Rect(sourceRectangle.Left, sourceRectangle.Top, sourceRectangle.Width, sourceRectangle.Height);
		}
	}
}
