/*
 * Caches items in a dictionary, keyed by a value the caller's delegate derives from each item, so
 * storing, checking and removing need only the item. KeyedItemCache holds items strongly.
 * KeyedWeakItemCache holds WeakReference wrappers, so a cached item can still be collected.
 * Storing an item whose key is already present replaces the earlier entry.
 */
using System;
using System.Collections.Generic;

namespace BriroZo.Core.Collections;

public abstract class KeyedItemCacheBase<TKey, TItem, TItemStorage> where TItem : class
{
    protected readonly Dictionary<TKey, TItemStorage> Storage = [];
    protected readonly GetKeyForItemDelegate GetKeyForItem;

    public KeyedItemCacheBase(GetKeyForItemDelegate getKeyForItem)
    => GetKeyForItem = getKeyForItem;

    public delegate TKey GetKeyForItemDelegate(TItem item);

    public TItem this[TKey key]
    {
        get => Get(key);
        // The setter ignores the index key and files the value under the key derived from the
        // value itself.
        set => Store(value);
    }

    public bool IsCached(TItem value)
    {
        TKey key = GetKeyForItem(value);
        return Storage.Keys.Contains(key);
    }

    public void Remove(TItem value)
    {
        TKey key = GetKeyForItem(value);
        Storage.Remove(key);
    }

    public void Clear()
    {
        Storage.Clear();
    }

    public abstract TItem Store(TItem item);
    public abstract TItem Get(TKey key);
}

/// <summary>
/// Wraps a <see cref="Dictionary{TKey, TValue}"/> as a simple way to cache extremely large object values
/// and to ensure a consistent cached item of the same key by means of calling an item exists check.
/// </summary>
public class KeyedItemCache<TKey, TItem> : KeyedItemCacheBase<TKey, TItem, TItem> where TItem : class
{
    public KeyedItemCache(GetKeyForItemDelegate getKeyForItem) : base(getKeyForItem) { }

    public override TItem Store(TItem item)
    {
        if (item is null) throw new ArgumentNullException(nameof(item));

        TKey key = GetKeyForItem(item);
        Storage[key] = item;
        return item;
    }

    public override TItem Get(TKey key) => Storage.GetValue(key);

}

public class KeyedWeakItemCache<TKey, TItem> : KeyedItemCacheBase<TKey, TItem, WeakReference<TItem>>
    where TItem : class
{
    public KeyedWeakItemCache(GetKeyForItemDelegate getKeyForItem) : base(getKeyForItem) { }

    public override TItem Store(TItem item)
    {
        ArgumentNullException.ThrowIfNull(item);

        TKey key = GetKeyForItem(item);
        WeakReference<TItem> wr = new(item);
        Storage[key] = wr;
        return item;
    }

    /// <summary>
    /// The null-conditional gives null when the lookup gives null, and the result is then forced
    /// non-null to fit the signature.
    /// </summary>
    public override TItem Get(TKey key) => Storage.GetValue(key)?.GetTarget()!;
}
