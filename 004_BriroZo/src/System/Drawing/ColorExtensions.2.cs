/*
 * Converts a System.Drawing color to a WPF color, keeping alpha and all three channels.
 */
namespace System.Drawing
{
	public static class ColorExtensions
	{
		public static Windows.Media.Color GetSystemWindowsMediaColor(this Color color) => Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
	}
}
