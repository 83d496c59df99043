using System.Collections.Generic;

namespace System;

/// <summary>
/// Extensions for <see cref="IReadOnlyDictionary{TKey, TValue}"/>.
/// </summary>
public static class IReadOnlyDictionaryExtensions
{
    /// <summary>
    /// Given a key, returns the value if available, or the default value if not available.
    /// </summary>
    /// <typeparam name="TKey">Type of key in dictionary; usually some sort of integer type.</typeparam>
    /// <typeparam name="TValue">Type of value in dictionary</typeparam>
    /// <param name="dictionary">The dictionary to check.</param>
    /// <param name="key">Key to check value for.</param>
    /// <returns>The value if it exists, else returns the default for the value.</returns>
    public static TValue GetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key) =>
        dictionary.TryGetValue(key, out var value) ? value : default;

    /// <summary>
    /// Given a key, attempts to retrieve its value and, if it exists, calls <paramref name="action"/> with the value.
    /// </summary>
    /// <typeparam name="TKey">Type of key in dictionary; usually some sort of integer type.</typeparam>
    /// <typeparam name="TValue">Type of value in dictionary</typeparam>
    /// <param name="dictionary">The dictionary to check.</param>
    /// <param name="key">Key to check value for.</param>
    public static void TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, Action<TValue> action)
    {
        // action runs only when the key is found. A missing key does nothing and reports nothing.
        // With a Dictionary behind it, a null key throws ArgumentNullException.
        if (dictionary.TryGetValue(key, out var value))
            action(value);
    }
}
