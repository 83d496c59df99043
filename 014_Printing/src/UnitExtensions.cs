/*
 * Converts a length to whole pixels with truncation, so 36 pt at 300 ppi gives 150.
 */
using MigraDoc.DocumentObjectModel;

public static class UnitExtensions
{
    public static int InPixels(this Unit unit, int ppi)
    {
        return (int)((unit.Point / Unit.FromInch(1).Point) * ppi); // Convert to Pixels
    }
}
