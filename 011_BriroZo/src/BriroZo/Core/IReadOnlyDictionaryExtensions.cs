/*
 * Dictionary reads that either return a default for a missing key or call an action only when the
 * key is found.
 */
namespace BriroZo.Core;

public static class IReadOnlyDictionaryExtensions
{
    public static TValue? GetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
    {
        // A missing key gives default, which looks the same as a stored default value.
        return dictionary.TryGetValue(key, out var value)
            ? value
            : default;
    }

    public static void TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, Action<TValue> action)
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            action(value);
        }
    }
}
