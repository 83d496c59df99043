/*
 * Returns the first transform of a given type. First throws when there is none, while
 * FirstOrDefault returns null.
 */
using System.Linq;
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class TransformCollectionExtensions
{
	public static T First<T>(this TransformCollection transformCollection) where T : Transform =>
		transformCollection.OfType<T>().First();

	public static T? FirstOrDefault<T>(this TransformCollection transformCollection) where T : Transform =>
		transformCollection.OfType<T>().FirstOrDefault();
}
