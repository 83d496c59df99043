/*
 * Finds the first transform of a given type in a transform collection; First throws
 * InvalidOperationException when none matches, while FirstOrDefault returns null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class TransformCollectionExtensions
{
    public static T First<T>(this TransformCollection transformCollection) where T : Transform
    {
        return transformCollection.OfType<T>().First();
    }

    public static T FirstOrDefault<T>(this TransformCollection transformCollection) where T : Transform
    {
        return transformCollection.OfType<T>().FirstOrDefault();
    }
}
