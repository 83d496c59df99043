using System.Collections.Generic;

namespace System;

/// <summary>
/// Extensions for the <see cref="HashSet{T}"/>.
/// </summary>
public static class HashSetExtensions
{
    /// <summary>
    /// Adds many values to a <see cref="HashSet{T}"/> at once, ignoring the result
    /// if <paramref name="values"/> already existed.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="HashSet{T}"/> item.</typeparam>
    /// <param name="hashSet"><see cref="HashSet{T}"/> to add to.</param>
    /// <param name="values">Values to add to the <see cref="HashSet{T}"/>.</param>
    public static void AddMany<T>(this HashSet<T> hashSet, params T[] values) => values.ForEach(value => hashSet.Add(value));

    /// <summary>
    /// Adds many values to a <see cref="HashSet{T}"/> at once, ignoring the result
    /// if <paramref name="values"/> already existed.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="HashSet{T}"/> item.</typeparam>
    /// <param name="hashSet"><see cref="HashSet{T}"/> to add to.</param>
    /// <param name="values">Values to add to the <see cref="HashSet{T}"/>.</param>
    public static void AddMany<T>(this HashSet<T> hashSet, IEnumerable<T> values) => values.ForEach(value => hashSet.Add(value));
}
