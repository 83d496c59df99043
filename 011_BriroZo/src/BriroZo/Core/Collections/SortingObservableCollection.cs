/*
 * ObservableCollection that writes each item's position back through a delegate the caller
 * supplies. Before every change notification the items are numbered from 0 in order, so with A, B,
 * C the delegate gets (A, 0), (B, 1), (C, 2). Inserting an item already present throws, unless it
 * already sits at the requested index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BriroZo.Core.Collections;

/// <summary>
/// Provides a <see cref="ObservableCollection{T}"/> that maintains the sort order of the collection.
/// </summary>
public class SortingObservableCollection<T> : ObservableCollection<T>
{
    public delegate void SetSortOrderDelegate(T item, int sortOrder);

    private SetSortOrderDelegate SetSortOrder;

    public SortingObservableCollection(SetSortOrderDelegate setSortOrder, params T[] items) : this(setSortOrder, (IEnumerable<T>)items) { }

    private bool suppressSortOrderUpdates = false;

    public SortingObservableCollection(SetSortOrderDelegate setSortOrder, IEnumerable<T> items) : base(items)
    {
        SetSortOrder = setSortOrder ?? throw new ArgumentNullException(nameof(setSortOrder));

        NotifyCollectionChangedEventArgs e = new(NotifyCollectionChangedAction.Add, items);
        // The base constructor copies the items without raising events, so this event triggers the
        // first numbering.
        OnCollectionChanged(e);             // raise ObservableCollection event
    }

    protected override void InsertItem(int index, T item)
    {
        int existingIndex = IndexOf(item);
        if (existingIndex >= 0)
        {
            if (existingIndex == index) return; // no change, existing item found in the desired index

            throw new InvalidOperationException("SortingObservableCollection does not allow duplicate items");
        }
        base.InsertItem(index, item);
    }

    protected override void ClearItems()
    {
        // Items are removed one at a time with numbering switched off, so each removal still
        // raises its own event without renumbering the shrinking list.
        suppressSortOrderUpdates = true;

        var items = this.ToList();
        items.ForEach(item => Remove(item));

        suppressSortOrderUpdates = false;
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        if (!suppressSortOrderUpdates)
        {
            int newSortOrder = 0;
            this.ForEach(item => SetSortOrder(item, newSortOrder++));
        }
        base.OnCollectionChanged(e);
    }
}
