namespace System.Windows;

/// <summary>
/// With clamps a supplied width or height to zero or more, because Size rejects negative
/// dimensions. Values that are not supplied pass through unchanged.
/// </summary>
public static class SizeExtensions
{
	/// <summary>   Returns a new Size with one or both sizes changed. </summary>
	/// <param name="thisSize"> The value to return or modify. </param>
	/// <param name="width">    (Optional) The width. </param>
	/// <param name="height">   (Optional) The height. </param>
	/// <returns>   A new size with the changes applied. </returns>
	public static Size With(this Size thisSize, double? width = null, double? height = null) =>
		new Size(
			width?.Clamp(0, double.PositiveInfinity) ?? thisSize.Width,
			height?.Clamp(0, double.PositiveInfinity) ?? thisSize.Height);

	public static double GetArea(this Size thisSize) => thisSize.Width * thisSize.Height;
	public static Size Scale(this Size thisSize, double scaleX, double scaleY) => new Size(thisSize.Width * scaleX, thisSize.Height * scaleY);
	public static Point Scale(this Size thisSize, Point scale) => new Point(thisSize.Width * scale.X, thisSize.Height * scale.Y);
	/// <summary>
	/// This returns a Point rather than a Size, so negative differences can be held.
	/// </summary>
	public static Point Subtract(this Size thisSize, Size size) => new Point(thisSize.Width - size.Width, thisSize.Height - size.Height);
}
