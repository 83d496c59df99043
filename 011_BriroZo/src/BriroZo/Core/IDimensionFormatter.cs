/*
 * Formats numeric lengths, areas and aspect ratios as text, and exposes the unit name as a
 * pluralizable string.
 */
namespace BriroZo.Core;

public interface IDimensionFormatter
{
    string Dimension(double value);
    string Area(double value);
    string AspectRatio(double value);

    PluralizableString Units { get; }
}
