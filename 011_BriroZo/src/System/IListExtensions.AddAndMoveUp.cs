using System.Collections.Generic;
using System.Linq;

namespace System;

/// <summary>
/// The sequence forms of AddMany and GetIndicesAllowedToMoveUp, which the other part of this class
/// calls.
/// </summary>
public static partial class IListExtensions
{
    public static TList AddMany<TItem, TList>(this TList items, IEnumerable<TItem> newItems) where TList : IList<TItem>
    {
        foreach (var newItem in newItems)
            items.Add(newItem);

        return items;
    }

    public static int[] GetIndicesAllowedToMoveUp<TItem, TList>(this TList list, IEnumerable<TItem> items) where TList : IList<TItem>
    {
        // Mirrors GetIndicesAllowedToMoveDown: lowest index first, and an item may move only when
        // it is not part of a block already at the top. Items at 0 and 2 give only 2.
        return items.Select(list.IndexOf).Where(index => index >= 0)
            .OrderBy(index => index).Select((currIndex, offset) => (currIndex, offset))
            .Where(q => q.currIndex > q.offset).Select(q => q.currIndex).ToArray();
    }
}
