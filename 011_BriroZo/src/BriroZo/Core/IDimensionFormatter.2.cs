/*
 * Declares a formatter for dimensions, areas and aspect ratios with unit names, plus right-angle
 * rotations whose values are their degrees.
 */
namespace BriroZo.Core
{
    public interface IDimensionFormatter
    {
        string Dimension(double value);
        string Area(double value);
        string AspectRatio(double value);
        PluralizableString Units { get; }
    }
}

public enum Rotation
{
    Rotate_0 = 0,
    Rotate_90 = 90,
    Rotate_180 = 180,
    Rotate_270 = 270,
}
