/*
 * Builds a frozen Geometry from markup text, or combines the geometries declared on other types'
 * GeometrySourceAttribute. One part is reused as it is, while several parts are joined into a
 * GeometryGroup and flagged as composite.
 */
using System.Windows.Media;

namespace BriroZo.Wpf.Attributes;

/// <summary>
/// Provides a <see cref="string"/> source of a <see cref="Geometry"/>.
/// </summary>
[AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = false)]
public class GeometrySourceAttribute : Attribute
{
    public readonly Geometry Geometry;
    public readonly Geometry[] GeometryParts;
    public readonly Type[] GeometryPartTypes;
    public readonly bool IsCompositeGeometry;

    /// <summary>
    /// Parses path markup and freezes the result, making this geometry the single part.
    /// </summary>
    public GeometrySourceAttribute(string source)
    {
        Geometry = Geometry
            .Parse(source)
            .FreezeInPlace();

        GeometryParts = new[] { Geometry };
        GeometryPartTypes = new[] { GetType() };
        IsCompositeGeometry = false;
    }

    public GeometrySourceAttribute(params Type[] geometryPartTypes)
    {
        // Calling the params constructor with no arguments passes an empty array, which is
        // rejected here.
        if (geometryPartTypes.Length == 0)
            throw new InvalidOperationException("You must specify at least one type");

        // Reads the GeometrySourceAttribute of each type; ToArray below runs this lookup once, in
        // argument order.
        var attributes = geometryPartTypes.Select(type => type.GetRequiredCustomAttribute<GeometrySourceAttribute>());

        GeometryParts = attributes.Select(a => a.Geometry).ToArray();
        GeometryPartTypes = geometryPartTypes;

        // We need to freeze the geometry to prevent
        // multiple threads from writing to it.

        if (GeometryParts.Length != 1)
        {
            // For example, two part types produce a frozen group of their two geometries, and
            // IsCompositeGeometry becomes true.
            Geometry = new GeometryGroup()
                .AddMany(GeometryParts)
                .FreezeInPlace();

            IsCompositeGeometry = true;
        }
        else
        {
            // A single part is reused directly rather than wrapped in a one-item group.
            Geometry = GeometryParts[0];
            IsCompositeGeometry = false;
        }
    }
}
