/*
 * Freezes a geometry and returns the same instance, so it can be used inside an expression.
 */
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class GeometryMarkupExtensions
{
    public static Geometry FreezeInPlace(this Geometry geometry)
    {
        geometry.Freeze();
        return geometry;
    }
}
