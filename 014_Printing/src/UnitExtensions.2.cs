/*
 * Converts a MigraDoc length to whole pixels at a given pixel density.
 */
using MigraDoc.DocumentObjectModel;

public static class UnitExtensions
{
    public static int InPixels(this Unit unit, int ppi)
    {
        return (int)(unit.Point / Unit.FromInch(1).Point * ppi);
    }
}
