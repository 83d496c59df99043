namespace System.Windows;

/// <summary>
/// Scale multiplies each side by its own factor, and DeScale divides by the same factors. For
/// nonzero factors one undoes the other. For example, Thickness(2,4,6,8).Scale(2, 0.5) gives
/// (4,2,12,4), and DeScale(2, 0.5) on that result gives (2,4,6,8) again.
/// </summary>
public static class ThicknessExtensions
{
	/// <summary>   Returns a new Thickness with any number of margin changed. </summary>
	/// <param name="thisThickness">    The value to return or modify. </param>
	/// <param name="left">             (Optional) The left. </param>
	/// <param name="top">              (Optional) The top. </param>
	/// <param name="right">            (Optional) The right. </param>
	/// <param name="bottom">           (Optional) The bottom. </param>
	/// <returns>   A new margin with the changes applied. </returns>
	public static Thickness With(this Thickness thisThickness, double? left = null, double? top = null, double? right = null, double? bottom = null) =>
		new Thickness(
			left ?? thisThickness.Left,
			top ?? thisThickness.Top,
			right ?? thisThickness.Right,
			bottom ?? thisThickness.Bottom);

	/// <summary>
	/// This is the space a margin takes out of an element's width, and GetDesiredSizeWithoutMargins
	/// relies on it. For example, Thickness(5,0,7,0) gives 12.
	/// </summary>
	public static double GetHorizontalTotal(this Thickness thickness) => thickness.Left + thickness.Right;
	public static double GetVerticalTotal(this Thickness thickness) => thickness.Top + thickness.Bottom;

	/// <summary>   Scales the Thickness by another Thickness. </summary>
	/// <param name="thickness"> The margin to act on. </param>
	/// <param name="scaleBy">   The thickness to scale by. </param>
	/// <returns>   The scaled thickness. </returns>
	public static Thickness Scale(this Thickness thickness, Thickness scaleBy) => thickness.Scale(scaleBy.Left, scaleBy.Top, scaleBy.Right, scaleBy.Bottom);
	/// <summary>   Scales the Thickness by one factor. </summary>
	/// <param name="thickness">    The margin to act on. </param>
	/// <param name="scaleFactor">  The scale factor. </param>
	/// <returns>   The scaled thickness. </returns>
	public static Thickness Scale(this Thickness thickness, double scaleFactor) => thickness.Scale(scaleFactor, scaleFactor, scaleFactor, scaleFactor);
	/// <summary>   Scales the Thickness by two factors. </summary>
	/// <param name="thickness">                The margin to act on. </param>
	/// <param name="leftRightScaleFactor">     The horizontal scale factor. </param>
	/// <param name="topBottomScaleFactor">     The vertical scale factor. </param>
	/// <returns>   The scaled thickness. </returns>
	public static Thickness Scale(this Thickness thickness, double leftRightScaleFactor, double topBottomScaleFactor) => thickness.Scale(leftRightScaleFactor, topBottomScaleFactor, leftRightScaleFactor, topBottomScaleFactor);
	/// <summary>   Scales the Thickness by four factors. </summary>
	/// <param name="thickness">        The margin to act on. </param>
	/// <param name="leftScaleFactor">  The horizontal scale factor. </param>
	/// <param name="topScaleFactor">   The vertical scale factor. </param>
	/// <param name="rightScaleFactor"> The horizontal scale factor. </param>
	/// <param name="bottomScaleFactor">The vertical scale factor. </param>
	/// <returns>   The scaled thickness. </returns>
	public static Thickness Scale(this Thickness thickness, double leftScaleFactor, double topScaleFactor, double rightScaleFactor, double bottomScaleFactor)
	{
		// Factors are not checked. A zero factor zeroes that side, and a negative factor flips its
		// sign. The overload that takes a Thickness uses each of its sides as the factor for the
		// matching side.
		return new Thickness(
			thickness.Left * leftScaleFactor,
			thickness.Top * topScaleFactor,
			thickness.Right * rightScaleFactor,
			thickness.Bottom * bottomScaleFactor);
	}

	/// <summary>   De-scales the Thickness by another Thickness. </summary>
	/// <param name="thickness"> The margin to act on. </param>
	/// <param name="scaleBy">   The scale to scale by. </param>
	/// <returns>   The de-scaled thickness. </returns>
	public static Thickness DeScale(this Thickness thickness, Thickness scaleBy) => thickness.DeScale(scaleBy.Left, scaleBy.Top, scaleBy.Right, scaleBy.Bottom);
	/// <summary>   De-scales the Thickness by one factor. </summary>
	/// <param name="thickness">    The margin to act on. </param>
	/// <param name="scaleFactor">  The scale factor. </param>
	/// <returns>   The de-scaled thickness. </returns>
	public static Thickness DeScale(this Thickness thickness, double scaleFactor) => thickness.DeScale(scaleFactor, scaleFactor, scaleFactor, scaleFactor);
	/// <summary>   De-scales the Thickness by two factors. </summary>
	/// <param name="thickness">                The margin to act on. </param>
	/// <param name="leftRightScaleFactor">     The horizontal scale factor. </param>
	/// <param name="topBottomScaleFactor">     The vertical scale factor. </param>
	/// <returns>   The de-scaled thickness. </returns>
	public static Thickness DeScale(this Thickness thickness, double leftRightScaleFactor, double topBottomScaleFactor) => thickness.DeScale(leftRightScaleFactor, topBottomScaleFactor, leftRightScaleFactor, topBottomScaleFactor);
	/// <summary>   De-scales the Thickness by four factors. </summary>
	/// <param name="thickness">        The margin to act on. </param>
	/// <param name="leftScaleFactor">  The horizontal scale factor. </param>
	/// <param name="topScaleFactor">   The vertical scale factor. </param>
	/// <param name="rightScaleFactor"> The horizontal scale factor. </param>
	/// <param name="bottomScaleFactor">The vertical scale factor. </param>
	/// <returns>   The de-scaled thickness. </returns>
	public static Thickness DeScale(this Thickness thickness, double leftScaleFactor, double topScaleFactor, double rightScaleFactor, double bottomScaleFactor)
	{
		// Dividing a double by zero does not throw; it gives infinity or NaN. This check therefore
		// turns a zero factor into an exception. Every factor is checked, even one whose side is
		// 0. The overload that takes a Thickness throws whenever any side of scaleBy is 0.
		if (leftScaleFactor == 0 || topScaleFactor == 0 || rightScaleFactor == 0 || bottomScaleFactor == 0)
		{
			// Callers must catch InvalidOperationException here, not ArgumentException.
			throw new InvalidOperationException("You cannot de-scale with a scale factor of zero");
		}

		return new Thickness(
			thickness.Left / leftScaleFactor,
			thickness.Top / topScaleFactor,
			thickness.Right / rightScaleFactor,
			thickness.Bottom / bottomScaleFactor);
	}
}
