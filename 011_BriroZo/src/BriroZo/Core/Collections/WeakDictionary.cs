/*
 * Maps keys to values held only through weak references, so an entry does not keep its value
 * alive. Each value gets a KeySet through a ConditionalWeakTable that records every key it was
 * stored under. Once the value is collected, that KeySet's finalizer drops those keys whose
 * reference has died. A lock on the storage dictionary guards access, including from the
 * finalizer, and reads can build missing values with a factory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BriroZo.Core.Exceptions;
using NotSupportedException = BriroZo.Core.Exceptions.NotSupportedException;

namespace BriroZo.Core.Collections;

public class WeakDictionary<TKey, TItem> : IDictionary<TKey, TItem> where TItem : class
{
    private readonly Dictionary<TKey, WeakReference<TItem>> _itemStorage = [];
    private readonly ConditionalWeakTable<TItem, KeySet> _keySetManager = [];
    /// <summary>
    /// Optional factory the indexer uses when there is no live value and no per-call factory.
    /// </summary>
    private readonly Func<TKey, TItem>? DefaultCreateItem;

    public WeakDictionary() { }
    public WeakDictionary(Func<TKey, TItem> defaultCreateItem) => DefaultCreateItem = defaultCreateItem;

    /// <summary>
    /// Assigning null removes the key; any other value goes through Add.
    /// </summary>
    public TItem? this[TKey key] { get => this[key, null]; set { if (value is not null) Add(key, value); else lock (_itemStorage) _itemStorage.Remove(key); } }
    public TItem? this[TKey key, Func<TKey, TItem>? createItem]
    {
        get
        {
            TItem? item;
            lock (_itemStorage) item = _itemStorage.GetValue(key)?.GetTarget();
            // A missing or collected value is rebuilt with the per-call factory, falling back to
            // the default one; with neither, null is returned.
            if (item is null && (createItem?? DefaultCreateItem) is {} spinUpItem)
            {
                item = spinUpItem(key);
                // Only a weak reference is stored, so the value stays alive through the reference
                // returned to the caller.
                this[key] = item;
            }
            return item;
        }
    }

    public void Add(TKey key, TItem value)
    {
        if (value is null) throw new ArgumentNullException("This dictionary cannot store null values");
        lock (_itemStorage) _itemStorage[key] = new(value);
        // A value stored under several keys shares one KeySet, which stays reachable while the
        // value is.
        KeySet keys = _keySetManager.GetValue(value, itemAsKey => new KeySet(this));
        keys.Add(key);
    }

    public void Clear() { lock (_itemStorage) _itemStorage.Clear(); }
    public bool IsReadOnly => false;

    public bool Remove(TKey key) { lock (_itemStorage) return _itemStorage.Remove(key); }

    public bool TryGetValue(TKey key, out TItem? value)
    {
#pragma warning disable IDE0046 // Convert to conditional expression
        // A key whose value has been collected reports false, even while its entry is still
        // stored.
        lock (_itemStorage) if (_itemStorage.TryGetValue(key, out WeakReference<TItem>? wr)) return wr.TryGetTarget(out value);
        else
        {
            value = default;
            return false;
        }
#pragma warning restore IDE0046 // Convert to conditional expression
    }

    private class KeySet : HashSet<TKey>
    {
        public KeySet(WeakDictionary<TKey, TItem> owner) => Owner = owner;
        public WeakDictionary<TKey, TItem> Owner { get; }

        /// <summary>
        /// Runs on the finalizer thread once the value is unreachable, removing every key recorded
        /// for it that does not now hold a live value.
        /// </summary>
        ~KeySet()
        {
            // A key that now points to another live value is kept, because only entries whose
            // target is gone are removed.
            lock (Owner._itemStorage)
                foreach (TKey key in this)
                    if (Owner._itemStorage.TryGetValue(key, out WeakReference<TItem>? wr) && !wr.TryGetTarget(out _))
                        Owner._itemStorage.Remove(key);
        }
    }

    #region These methods and properties are not supported

    /// <summary>
    /// Pair-based members, ContainsKey, and members that would count or enumerate entries all throw
    /// this library's NotSupportedException.
    /// </summary>
    public void Add(KeyValuePair<TKey, TItem> item)
        => throw new NotSupportedException(nameof(Add));
    public bool Contains(KeyValuePair<TKey, TItem> item)
        => throw new NotSupportedException(nameof(Contains));
    public bool ContainsKey(TKey key)
        => throw new NotSupportedException(nameof(ContainsKey));
    public void CopyTo(KeyValuePair<TKey, TItem>[] array, int arrayIndex)
        => throw new NotSupportedException(nameof(CopyTo));
    public int Count
        => throw new NotSupportedException(nameof(Count));
    public IEnumerator<KeyValuePair<TKey, TItem>> GetEnumerator()
        => throw new NotSupportedException(nameof(GetEnumerator));
    IEnumerator IEnumerable.GetEnumerator()
        => throw new NotSupportedException(nameof(GetEnumerator));
    public ICollection<TKey> Keys
        => throw new NotSupportedException(nameof(Keys));
    public bool Remove(KeyValuePair<TKey, TItem> item)
        => throw new NotSupportedException(nameof(Remove));
    public ICollection<TItem> Values
        => throw new NotSupportedException(nameof(Values));

    #endregion
}

/// <summary>
/// A dictionary that allows the caller to provide a weak reference to the key for the <see cref="WeakKeyLookup{TWeakKey, TItem}.CreateItemDelegate"/> method, which is stored using <see cref="ConditionalWeakTable{TKey, TValue}"/>.
/// </summary>
public class WeakKeyLookup<TWeakKey, TItem> where TWeakKey : class where TItem : class
{
    private readonly CreateItemDelegate? CreateItem = null;
    private readonly ConditionalWeakTable<TWeakKey, TItem> _storage = [];

    public WeakKeyLookup() { }

    public WeakKeyLookup(CreateItemDelegate createItem)
    {
        CreateItem = createItem;
    }

    public TItem? this[TWeakKey weakKey]
    {
        get
        {
            // A null key returns null without touching the table.
            if (weakKey is null) return default;
            TItem? value = _storage.GetValueIfExists(weakKey);
            if (value is null && CreateItem is not null)
            {
                // A missing value is created from the key and cached when it is not null, so the
                // next read finds it.
                value = CreateItem(weakKey);
                if (value is not null) this[weakKey] = value;
            }
            return value;
        }
        set
        {
            // Removing first lets the setter replace an existing entry, since
            // ConditionalWeakTable.Add throws for a key already present; a null value only
            // removes.
            _storage.Remove(weakKey);
            if (value is not null) _storage.Add(weakKey, value!);
        }
    }

    public delegate TItem CreateItemDelegate(TWeakKey key);
}
