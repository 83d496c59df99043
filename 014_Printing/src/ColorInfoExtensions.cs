/*
 * Copies the alpha, red, green and blue channels of a ColorInfo into a MigraDoc Color.
 */
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel;

public static class ColorInfoExtensions
{
    public static Color ToMigraDocColor(this ColorInfo colorInfo)
    {
        return new Color(
            colorInfo.A,
            colorInfo.R,
            colorInfo.G,
            colorInfo.B);
    }
}
