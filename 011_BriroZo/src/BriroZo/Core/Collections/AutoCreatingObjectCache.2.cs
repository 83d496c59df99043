using System.Collections;
using System.Collections.Generic;

namespace BriroZo.Core.Collections;

/// <summary>
/// Provides a class that caches instances of a class created using a delegate (callback method) for each key. 
/// </summary>
/// <typeparam name="T">Type of objects to create and cache for the keys supplied. This
/// type explicitly must be a class.</typeparam>
public class AutoCreatingObjectCache<T> : IReadOnlyDictionary<Enum, T> where T : class {
    /// <summary>
    /// Keys are boxed enums. Equal numbers from different enum types are still distinct keys.
    /// </summary>
    private readonly Dictionary<Enum, T> _cacheBackingDictionary = new Dictionary<Enum, T>();
    public AutoCreatingObjectCache(CreateInstanceForCacheDelegate createInstanceForCache) {
        // The factory is required up front because the indexer relies on it to fill misses.
        this.CreateInstanceForCache = createInstanceForCache ?? throw new ArgumentNullException(nameof(createInstanceForCache));
    }
    public int Count {
        get {
            return _cacheBackingDictionary.Count;
        }
    }
    /// <summary>
    /// The first read of a key creates and stores the instance. Later reads return that same stored
    /// instance.
    /// </summary>
    public T this[Enum key] {
        get {
            if (key == null)
                throw new ArgumentNullException(nameof(key));
            // Check if instance already cached
            T instanceToReturn = this._cacheBackingDictionary.GetValue(key);
            if (instanceToReturn == null) {
                // Not present - create instance for cache and add
                instanceToReturn = this.CreateInstanceForCache(key);
                // A null from the factory throws, so null is never stored.
                if (instanceToReturn == null) {
                    string message = string.Format("Failed to create instance of type {0} for key {1}.",
                                                   typeof(T).FullName,
                                                   key);
                    throw new InvalidOperationException(message);
                }
                // Add new instance to cache
                this._cacheBackingDictionary.Add(key, instanceToReturn);
            }
            return instanceToReturn!;
        }
    }
     
    public IEnumerable<Enum> Keys {
        get {
            return this._cacheBackingDictionary.Keys;
        }
    }
     
    public IEnumerable<T> Values {
        get {
            return this._cacheBackingDictionary.Values;
        }
    }
     
    public void Clear() {
        this._cacheBackingDictionary.Clear();
    }
     
    public bool ContainsKey(Enum key) {
        return this._cacheBackingDictionary.ContainsKey(key);
    }
     
    public IEnumerator<KeyValuePair<Enum, T>> GetEnumerator() {
        return this._cacheBackingDictionary.GetEnumerator();
    }
     
    /// <summary>
    /// After removal, the next indexer read creates a fresh instance for that key.
    /// </summary>
    public bool Remove(Enum cacheKey) {
        return this._cacheBackingDictionary.Remove(cacheKey);
    }
     
    /// <summary>
    /// Unlike the indexer, this never calls the factory, so a missing key simply returns false.
    /// </summary>
    public bool TryGetValue(Enum key, out T value) {
        return this._cacheBackingDictionary.TryGetValue(key, out value);
    }
     
    private CreateInstanceForCacheDelegate CreateInstanceForCache {
        get;
        set;
    }
    IEnumerator IEnumerable.GetEnumerator() {
        return this._cacheBackingDictionary.GetEnumerator();
    }

    /// <summary>
    /// Called once per key, on the first indexer read. It must not return null.
    /// </summary>
    public delegate T CreateInstanceForCacheDelegate(Enum key);
}
