/*
 * Adds each given collection to a CompositeCollection wrapped in its own CollectionContainer, so
 * their items appear together in the composite, then returns the composite for chaining.
 */
using System.Collections;
using System.Windows.Data;

namespace BriroZo.Wpf.Extensions;

public static class CompositeCollectionExtensions
{
    public static CompositeCollection AddCollections(this CompositeCollection compositeCollection,
        params IEnumerable[] collections)
    {
        foreach (var collection in collections)
        {
            compositeCollection.Add(new CollectionContainer
            {
                Collection = collection
            });
        }
        return compositeCollection;
    }
}
