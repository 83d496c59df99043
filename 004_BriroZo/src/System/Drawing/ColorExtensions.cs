/*
 * Converts a System.Drawing color to a WPF color, copying the alpha, red, green and blue channels.
 */
namespace System.Drawing;

public static class ColorExtensions
{
    public static System.Windows.Media.Color GetSystemWindowsMediaColor(this Color color)
    {
        return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
    }
}
