using System.Collections.Generic;
using System.Diagnostics;

namespace System;

/// <summary>
/// Extensions for the <see cref="ICollection{T}"/> interface.
/// </summary>
public static class ICollectionExtensions
{
    /// <summary>
    /// Adds several items to a destination collection at once.
    /// </summary>
    /// <typeparam name="TItem">Type of item to add.</typeparam>
    /// <param name="target">A collection onto which to add the <paramref name="items"/>.</param>
    /// <param name="items">Items to add to <paramref name="target"/>.</param>
    [DebuggerHidden]
    public static void AddMany<TItem>(this ICollection<TItem> target, params TItem[] items) => target.AddMany((IEnumerable<TItem>) items);

    /// <summary>
    /// Adds several items to a destination collection at once.
    /// </summary>
    /// <typeparam name="TItem">Type of item to add.</typeparam>
    /// <param name="target">A collection onto which to add the <paramref name="items"/>.</param>
    /// <param name="items">Items to add to <paramref name="target"/>.</param>
    [DebuggerHidden]
    public static void AddMany<TItem>(this ICollection<TItem> target, IEnumerable<TItem> items)
    {
        // items is enumerated once. If items is a view over target and target is a List<T>, adding
        // during enumeration throws InvalidOperationException.
        foreach (var item in items)
        {
            // Duplicate handling depends on target: a HashSet ignores an existing value, while a
            // list appends it again.
            target.Add(item);
        }
    }
}
