/*
 * Builds a Rect from its center by moving the top-left corner back half the size on each axis.
 */
namespace System.Windows;

public static class RectUtil
{
	public static Rect Make(Point center, Size size)
	{
		return new Rect(new Point(center.X - size.Width / 2, center.Y - size.Height / 2), size);
	}

	public static Rect Make(Point center, double width, double height)
	{
		return Make(center, new Size(width, height));
	}
}
