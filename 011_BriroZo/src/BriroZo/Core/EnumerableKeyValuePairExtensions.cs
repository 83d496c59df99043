using System.Collections;
using System.Collections.ObjectModel;

namespace BriroZo.Core;

/// <summary>
/// Extension methods for System.Collections.Generic.IEnumerable when the interface is applied to
/// items of type System.Collections.Generic.KeyValuePair&lt;,&gt;
/// </summary>
public static class EnumerableKeyValuePairExtensions
{
    #region ToDictionary
    /// <summary>
    /// Creates a dictionary from a collection of key value pairs
    /// </summary>
    /// <typeparam name="TKey">The type used for dictionary keys</typeparam>
    /// <typeparam name="TValue">The type used for dictionary values</typeparam>
    /// <param name="keyValuePairs">The collection of key value pairs used to construct the dictionary</param>
    /// <param name="comparer">The type which can be used as an equality comparer</param>
    /// <returns></returns>
    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, IEqualityComparer<TKey> comparer = null)
    {
        // Throws ArgumentException on duplicate keys. A null comparer uses the default equality
        // for TKey.
        return new Dictionary<TKey, TValue>(keyValuePairs, comparer);
    }
    #endregion

    #region ToReadOnlyDictionary
    /// <summary>
    /// Creates a read-only dictionary from a collection of key value pairs
    /// </summary>
    /// <typeparam name="TKey">The type used for dictionary keys</typeparam>
    /// <typeparam name="TValue">The type used for dictionary values</typeparam>
    /// <param name="keyValuePairs">The collection of key value pairs used to construct the read-only dictionary</param>
    /// <param name="comparer">The type which can be used as an equality comparer</param>
    /// <returns></returns>
    public static ReadOnlyDictionary<TKey, TValue> ToReadOnlyDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, IEqualityComparer<TKey> comparer = null)
    {
        // Wraps a fresh dictionary, so later changes to the source pairs do not show through.
        return new ReadOnlyDictionary<TKey, TValue>(keyValuePairs.ToDictionary<TKey, TValue>(comparer));
    }
    #endregion
}
