/*
 * Converts a ColorInfo into a MigraDoc color, keeping its alpha, red, green and blue channels.
 */
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel;

public static class ColorInfoExtensions
{
    public static Color ToMigraDocColor(this ColorInfo colorInfo)
    {
        return new Color(colorInfo.A, colorInfo.R, colorInfo.G, colorInfo.B);
    }
}
