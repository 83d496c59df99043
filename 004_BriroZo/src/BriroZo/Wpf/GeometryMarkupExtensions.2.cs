/*
 * Freezes a geometry and returns the same instance for inline use.
 */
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
