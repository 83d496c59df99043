/*
 * Wraps a SortedSet so that it raises collection-changed events. Add and Remove report the item
 * with its position in sort order, and Clear reports a Reset. Add ignores an item that CompareTo
 * ranks equal to one already held, and raises no event for it. Positions come from counting the
 * lower-ranked items, so each change scans the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace BriroZo.Core.Collections;

public class ObservableSortedSet<T> : IEnumerable<T>, INotifyCollectionChanged
    where T : IComparable<T>
{
    private readonly SortedSet<T> _items = [];

    public ObservableSortedSet() { }

    public ObservableSortedSet(IEnumerable<T> items)
    {
        foreach (T item in items) _items.Add(item);
    }

    public event NotifyCollectionChangedEventHandler? CollectionChanged;

    #region Collection

    public bool Add(T item)
    {
        if (_items.Add(item))  // SortedSet<T>.Add returns false if duplicate
        {
            // calculate the insertion index to pass to the event
            int index = _items.TakeWhile(i => i.CompareTo(item) < 0).Count();
            NotifyCollectionChangedEventArgs e = new(NotifyCollectionChangedAction.Add, item, index);
            CollectionChanged?.Invoke(this, e);
            return true;
        }
        return false;
    }

    public bool Remove(T item)
    {
        int index = _items.TakeWhile(i => i.CompareTo(item) < 0).Count();
        // The element at that index is the first one not ranked below item. Removal goes ahead
        // only if that element also Equals item; otherwise the method returns false with no event.
        if (index < _items.Count && _items.ElementAt(index).Equals(item))
        {
            _items.Remove(item);
            NotifyCollectionChangedEventArgs e = new(NotifyCollectionChangedAction.Remove, item, index);
            CollectionChanged?.Invoke(this, e);
            return true;
        }
        return false;
    }

    public void Clear()
    {
        // An empty set raises no Reset.
        if (_items.Count > 0)
        {
            _items.Clear();
            NotifyCollectionChangedEventArgs e = new(NotifyCollectionChangedAction.Reset);
            CollectionChanged?.Invoke(this, e);
        }
    }

    public int Count => _items.Count;

    public bool Contains(T item) => _items.Contains(item);

    #endregion Collection

    #region IEnumerable<T>

    public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion IEnumerable<T>

    public SortedSet<T> ToSortedSet()
    {
        SortedSet<T> result = [];
        foreach (T item in _items) result.Add(item);
        return result;
    }
}
