/*
 * Adds each given geometry to the collection in order; passing no items leaves it unchanged.
 */
using System.Windows.Media;

// ReSharper disable CheckNamespace
namespace System.Windows.Media
{
    public static class GeometryCollectionExtensions
    {
        public static void AddMany(this GeometryCollection geometryCollection, params Geometry[] items)
        {
            foreach (var item in items)
                geometryCollection.Add(item);
        }
    }
}
