/*
 * Merges a geometry group into one combined geometry and fills a group fluently. AddMany returns
 * the group so calls can be chained.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class GeometryGroupExtensions
{
	public static Geometry CombineGeometry(this GeometryGroup geometryGroup, GeometryCombineMode mode = GeometryCombineMode.Union) =>
		new CombinedGeometry(mode, geometryGroup, geometry2: null);

	public static GeometryGroup AddMany(this GeometryGroup geometryGroup, params Geometry[] geometryItems) =>
		geometryGroup.AddMany((IEnumerable<Geometry>)geometryItems);

	public static GeometryGroup AddMany(this GeometryGroup geometryGroup, IEnumerable<Geometry> geometryItems)
	{
		foreach (Geometry geometryItem in geometryItems)
			geometryGroup.Children.Add(geometryItem);

		return geometryGroup;
	}
}
