/*
 * Creates a view from the factory and yields only the items of type T, skipping all other items
 * and nulls.
 */
using System.Collections.Generic;
using System.Linq;

namespace System.ComponentModel;

public static class ICollectionViewFactoryExtensions
{
    public static IEnumerable<T> CreateView<T>(this ICollectionViewFactory collectionViewFactory)
    {
        return collectionViewFactory.CreateView().OfType<T>();
    }
}
