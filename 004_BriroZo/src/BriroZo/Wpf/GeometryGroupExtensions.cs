/*
 * Builds geometry groups by appending items in sequence, returning the group so calls chain, and
 * turns a group into one combined geometry.
 */
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class GeometryGroupExtensions
{
    public static Geometry CombineGeometry(this GeometryGroup geometryGroup, GeometryCombineMode mode = GeometryCombineMode.Union)
    {
        return new CombinedGeometry(mode, geometryGroup, null);
    }

    public static GeometryGroup AddMany(this GeometryGroup geometryGroup, params Geometry[] geometryItems)
    {
        // The cast selects the IEnumerable overload, so the params array is not routed back into
        // this method.
        return geometryGroup.AddMany(geometryItems as IEnumerable<Geometry>);
    }

    public static GeometryGroup AddMany(this GeometryGroup geometryGroup, IEnumerable<Geometry> geometryItems)
    {
        foreach (var geometryItem in geometryItems)
        {
            geometryGroup.Children.Add(geometryItem);
        }
        return geometryGroup;
    }
}
