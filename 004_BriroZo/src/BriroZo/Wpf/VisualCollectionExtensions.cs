/*
 * Adds each given visual to a visual collection through a single params call.
 */
using System.Windows.Media;

namespace BriroZo.Wpf;

public static class VisualCollectionExtensions
{
    public static void Add(this VisualCollection visualCollection, params Visual[] visuals) => visuals.ForEach(visual => visualCollection.Add(visual));
}
