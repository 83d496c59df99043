using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System;

/// <summary>
/// Extensions for <see cref="KeyValuePair{TKey, TValue}"/>.
/// </summary>
public static class EnumerableKeyValuePairExtensions
{
    /// <summary>
    /// Converts a collection of <see cref="KeyValuePair{TKey, TValue}"/>s into a <see cref="Dictionary{TKey, TValue}"/>.
    /// </summary>
    /// <typeparam name="TKey">Type of <see cref="Dictionary{TKey, TValue}"/> key.</typeparam>
    /// <typeparam name="TValue">Type of <see cref="Dictionary{TKey, TValue}"/> value.</typeparam>
    /// <param name="keyValuePairs">An enumerable collection of <see cref="KeyValuePair{TKey, TValue}"/>s.</param>
    /// <param name="comparer">An optional <see cref="IEqualityComparer{T}"/> to use the dictionary.</param>
    /// <returns>An operable <see cref="Dictionary{TKey, TValue}"/> to lookup entities from.</returns>
    public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, IEqualityComparer<TKey> comparer = null) =>
        new Dictionary<TKey, TValue>(keyValuePairs, comparer);

    /// <summary>
    /// Converts a collection of <see cref="KeyValuePair{TKey, TValue}"/>s into an immutable <see cref="ReadOnlyDictionary{TKey, TValue}"/>.
    /// </summary>
    /// <typeparam name="TKey">Type of <see cref="ReadOnlyDictionary{TKey, TValue}"/> key.</typeparam>
    /// <typeparam name="TValue">Type of <see cref="ReadOnlyDictionary{TKey, TValue}"/> value.</typeparam>
    /// <param name="keyValuePairs">An enumerable collection of <see cref="KeyValuePair{TKey, TValue}"/>s.</param>
    /// <param name="comparer">An optional <see cref="IEqualityComparer{T}"/> to use the dictionary.</param>
    /// <returns>An indestructible <see cref="ReadOnlyDictionary{TKey, TValue}"/> to lookup entities from.</returns>
    public static ReadOnlyDictionary<TKey, TValue> ToReadOnlyDictionary<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs, IEqualityComparer<TKey> comparer = null) =>
        new ReadOnlyDictionary<TKey, TValue>(keyValuePairs.ToDictionary(comparer));
}
