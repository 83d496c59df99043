namespace System.Windows.Media;

using System.Drawing;

using BriroZo.Core;

/// <summary>   An extensions on Windows Media colors. </summary>
public static class ColorExtensions
{
	/// <summary>   Converts a Windows Media color into a System Drawing color with the same
	/// 		alpha, red, green and blue components. </summary>
	/// <param name="color">    The color. </param>
	/// <returns>   A Drawing.Color. </returns>
	public static Drawing.Color GetSystemDrawingColor(this Media.Color color) => Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);

	/// <summary>   Returns a color of a different shade.  This will only be effective with an otherwise
	/// 		dull color. </summary>
	/// <param name="color">    The color. </param>
	/// <param name="shading">  The shading. </param>
	/// <returns>   The shaded color. </returns>
	public static Media.Color GetShaded(this Media.Color color, Shading shading)
	{
		// Normal returns the input unchanged, without converting it through System.Drawing.
		if (shading == Shading.Normal)
		{
			return color;
		}

		// ControlPaint only works on System.Drawing colours, so the colour is converted there and
		// back.
		Drawing.Color systemColor = color.GetSystemDrawingColor();
		// Any Shading value not listed here throws ArgumentOutOfRangeException.
		return shading switch
		{
			Shading.LightLight => Forms.ControlPaint.LightLight(systemColor).GetSystemWindowsMediaColor(),
			Shading.Light => Forms.ControlPaint.Light(systemColor).GetSystemWindowsMediaColor(),
			Shading.Dark => Forms.ControlPaint.Dark(systemColor).GetSystemWindowsMediaColor(),
			Shading.DarkDark => Forms.ControlPaint.DarkDark(systemColor).GetSystemWindowsMediaColor(),
			_ => throw new ArgumentOutOfRangeException(nameof(shading))
		};
	}
}
