/*
 * Extension shortcuts that wrap a change-notifying collection in an EnhancedItemsSource. One
 * overload takes a flag for automatically creating a no-items placeholder, which defaults to true.
 * The other takes an explicit placeholder object. Both pass the arguments straight to the
 * constructor.
 */
using System.Collections.Specialized;

namespace System.Collections;

public static class EnhancedItemsSourceHelperExtensions
{
    public static BriroZo.Wpf.Collections.EnhancedItemsSource<TSourceCollection> CreateEnhancedItemsSource<TSourceCollection>(this TSourceCollection backingCollection,
        bool autoCreateNoItemsPlaceholder = true)
        where TSourceCollection : class, IEnumerable, INotifyCollectionChanged
    {
        return new(backingCollection, autoCreateNoItemsPlaceholder);
    }

    public static BriroZo.Wpf.Collections.EnhancedItemsSource<TSourceCollection> CreateEnhancedItemsSource<TSourceCollection>(this TSourceCollection backingCollection, object noItemsPlaceholder)
        where TSourceCollection : class, IEnumerable, INotifyCollectionChanged
    {
        return new(backingCollection, noItemsPlaceholder);
    }
}
