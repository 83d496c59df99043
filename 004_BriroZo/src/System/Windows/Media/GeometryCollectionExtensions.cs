/*
 * Adds several geometries to a collection in the order given.
 */
namespace System.Windows.Media;

public static class GeometryCollectionExtensions
{
	public static void AddMany(this GeometryCollection geometryCollection, params Geometry[] items)
	{
		foreach (Geometry item in items)
		{
			geometryCollection.Add(item);
		}
	}
}
