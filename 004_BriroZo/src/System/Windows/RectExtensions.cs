using System.Drawing;

namespace System.Windows;

/// <summary>
/// Rect.Intersect returns Rect.Empty when the rectangles do not overlap, and Empty's width and
/// height are negative infinity. GetIntersectedArea returns 0 in that case rather than multiplying
/// them. MakeRectangle casts each value to int, which truncates toward zero, so 10.9
/// becomes 10.
/// </summary>
public static class RectExtensions
{
	/// <summary>   Returns a new Rect with any of its coordinates or dimensions changed. </summary>
	/// <param name="thisRect"> The Rect to return or modify. </param>
	/// <param name="x">        (Optional) The x coordinate. </param>
	/// <param name="y">        (Optional) The y coordinate. </param>
	/// <param name="width">    (Optional) The width. </param>
	/// <param name="height">   (Optional) The height. </param>
	/// <returns>   A new rect with the changes applied. </returns>
	public static Rect With(this Rect thisRect, double? x = null, double? y = null, double? width = null, double? height = null) =>
		new Rect(
			x ?? thisRect.X,
			y ?? thisRect.Y,
			width ?? thisRect.Width,
			height ?? thisRect.Height);

	/// <summary>   Gets the area. </summary>
	/// <param name="thisRect">  The Rect to act on. </param>
	public static double GetArea(this Rect thisRect) => thisRect.Width * thisRect.Height;

	/// <summary>   Gets the intersection. </summary>
	/// <param name="thisRect">  The thisRect to act on. </param>
	/// <param name="otherRect"> The other rectangle. </param>
	/// <returns>   The intersection. </returns>
	public static Rect GetIntersection(this Rect thisRect, Rect otherRect) => Rect.Intersect(thisRect, otherRect);

	/// <summary>   Gets the intersection area. </summary>
	/// <param name="thisRect">  The thisRect to act on. </param>
	/// <param name="otherRect"> The other rectangle. </param>
	/// <returns>   The intersection area. </returns>
	public static double GetIntersectedArea(this Rect thisRect, Rect otherRect) =>
		thisRect.GetIntersection(otherRect) is var intersection && !intersection.IsEmpty ? intersection.GetArea() : 0;

	/// <summary>
	/// For example, Rect(10, 20, 100, 50) gives (60, 45).
	/// </summary>
	public static Point GetCenter(this Rect thisRect) => new Point(thisRect.Left + thisRect.Width / 2, thisRect.Top + thisRect.Height / 2);

	/// <summary>   Makes a rectangle from the provided Rect. </summary>
	/// <param name="thisRect"> The Rect to act on. </param>
	/// <returns>   The {thisRect} as a System.Drawing.Rectangle. </returns>
	public static Rectangle MakeRectangle(this Rect thisRect) => new Rectangle((int)thisRect.Left, (int)thisRect.Top, (int)thisRect.Width, (int)thisRect.Height);
}
