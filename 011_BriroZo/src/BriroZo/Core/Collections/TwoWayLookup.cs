/*
 * Keeps two dictionaries as mirror images so a value can be found from either side, with Forward
 * and Reverse as read-only live views. Each value belongs to at most one pair, because Add drops
 * any pair that used either value before storing the new one. The extensions serve lookups where
 * both sides share one type, trying Forward before Reverse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace BriroZo.Core.Collections;

public class TwoWayLookup<T1, T2> : IEnumerable
    where T1 : notnull
    where T2 : notnull
{
    private readonly Dictionary<T1, T2> _forward = [];
    private readonly Dictionary<T2, T1> _reverse = [];

    public TwoWayLookup(params (T1, T2)[] mappings)
    {
        Forward = new ReadOnlyDictionary<T1, T2>(_forward);
        Reverse = new ReadOnlyDictionary<T2, T1>(_reverse);

        foreach (var (value1, value2) in mappings) Add(value1, value2);
    }

    /// <summary>
    /// Enumeration yields the forward key/value pairs.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() => _forward.GetEnumerator();

    public ReadOnlyDictionary<T1, T2> Forward { get; }
    public ReadOnlyDictionary<T2, T1> Reverse { get; }

    [DebuggerHidden]
    public void Add(T1 value1, T2 value2)
    {
        // With pairs (1, a) and (2, b), Add(1, b) removes a from the reverse map and 2 from the
        // forward map, leaving only (1, b).
        if (_forward.TryGetValue(value1, out T2? old2))
            _reverse.Remove(old2);
        if (_reverse.TryGetValue(value2, out T1? old1))
            _forward.Remove(old1);

        _forward[value1] = value2;
        _reverse[value2] = value1;
    }

    public T2 this[T1 key] { get => Forward[key]; set => Add(key, value); }
    public T1 this[T2 key] { get => Reverse[key]; set => Add(value, key); }

    public void Clear()
    {
        _forward.Clear();
        _reverse.Clear();
    }
}

public static class TwoWayLookupExtensions
{
    public static bool TryGet<T>(this TwoWayLookup<T, T> lookup, T value, [NotNullWhen(true)] out T existingValue)
        where T : notnull
        => lookup.Forward.TryGetValue(value, out existingValue!) || lookup.Reverse.TryGetValue(value, out existingValue!);

    public static T Get<T>(this TwoWayLookup<T, T> lookup, T value)
        where T : notnull
    {
        // KeyKeyNotFoundException is thrown when the value is on neither side.
        if (lookup.Forward.TryGetValue(value, out T? existingValue) || lookup.Reverse.TryGetValue(value, out existingValue)) return existingValue!;
        throw new KeyNotFoundException($"The given value '{value}' was not present in either the forward or the reverse lookup dictionaries");
    }
}
