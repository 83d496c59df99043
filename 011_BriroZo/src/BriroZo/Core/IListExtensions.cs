/*
 * Adds, inserts, removes, pops and reorders list items in place. Methods that take params arrays
 * cast them to IEnumerable to reach the sequence overload. Moves go through
 * ObservableCollection.Move when the list is one, so it raises a single move notification.
 * Otherwise they use RemoveAt followed by Insert. The up and down moves first work out which
 * indices may move, then shift each by one place.
 */
using MoreLinq;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace BriroZo.Core;

public static partial class IListExtensions
{
    #region Insertion

    public static TList AddMany<TItem, TList>(this TList items, params TItem[] newItems)
        where TList : IList<TItem>
    {
        return items.AddMany((IEnumerable<TItem>)newItems);
    }

    public static TList InsertMany<TItem, TList>(this TList items, int index, params TItem[] newItems)
        where TList : IList<TItem>
    {
        return items.InsertMany(index, (IEnumerable<TItem>)newItems);
    }

    public static TList InsertMany<TItem, TList>(this TList items, int index, IEnumerable<TItem> newItems)
        where TList : IList<TItem>
    {
        // The insert position goes up after each insert, so the new items keep their order. For
        // example, [x, y] inserted at 1 into [a, b] gives [a, x, y, b].
        newItems.ForEach(newItem => items.Insert(index++, newItem));
        return items;
    }
    #endregion
    #region Removal
    public static TList RemoveMany<TItem, TList>(this TList items, params TItem[] itemsToRemove)
        where TList : IList<TItem>
    {
        return items.RemoveMany((IEnumerable<TItem>)itemsToRemove);
    }

    public static TList RemoveMany<TItem, TList>(this TList items, IEnumerable<TItem> itemsToRemove)
        where TList : IList<TItem>
    {
        // The items to remove are copied first, so passing the list itself does not change it
        // while it is being read. Remove takes out only the first match of each item.
        itemsToRemove.ToList().ForEach(itemToRemove => items.Remove(itemToRemove));
        return items;
    }
    #endregion
    #region Stack Operations

    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, StackPosition position)
    {
        // Front is index 0. Any other position is the last index.
        int index = (position == StackPosition.Front)
            ? 0
            : (items.Count - 1);

        return items.Pop(index);
    }

    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, int index)
    {
        // The list indexer decides what happens when the index is out of range.
        var item = items[index];
        items.RemoveAt(index);
        return item;
    }

    [DebuggerHidden]
    public static TItem? Pop<TItem>(this IList<TItem>? items, StackPosition position, TItem? defaultValue)
    {
        // On an empty list, the back position works out to -1, and the overload below then returns
        // defaultValue.
        int index = (position == StackPosition.Front)
            ? 0
            : (items!.Count - 1);

        return items.Pop(index, defaultValue);
    }

    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, int index, TItem defaultValue)
    {
        // Only indices from 0 up to but not including Count are popped. Any other index returns
        // defaultValue and leaves the list unchanged.
        if (!index.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper))
        {
            return defaultValue;
        }
        var item = items[index];
        items.RemoveAt(index);
        return item;
    }

    #endregion
    #region Movement

    [DebuggerHidden]
    public static bool CanMoveItemTo<T>(this IList<T> items, T item, int index)
    {
        return MoveItem_Worker(items, item, index, false, true);
    }

    [DebuggerHidden]
    public static void MoveItemTo<T>(this IList<T> items, T item, int index)
    {
        MoveItem_Worker(items, item, index, false, false);
    }

    [DebuggerHidden]
    public static bool CanMoveItemBy<T>(this IList<T> items, T item, int offset)
    {
        return MoveItem_Worker(items, item, offset, true, true);
    }

    [DebuggerHidden]
    public static void MoveItemBy<T>(this IList<T> items, T item, int offset)
    {
        MoveItem_Worker(items, item, offset, true, false);
    }

    /// <summary>
    /// Shared by the four move methods. value is an absolute index, or an offset when moveRelative
    /// is set. testOnly only checks the move and does not make it.
    /// </summary>
    private static bool MoveItem_Worker<T>(
        IList<T> items,
        T item,
        int value,
        bool moveRelative,
        bool testOnly)
    {
        int currIndex = items.IndexOf(item);
        // An item missing from the list throws even in test mode, so CanMoveItemTo and
        // CanMoveItemBy throw in that case too.
        if (currIndex == -1)
        {
            throw new InvalidOperationException("The given item is not a member of the list");
        }

        int newIndex = moveRelative
            ? currIndex + value
            : value;

        // A move to the item's own position counts as allowed before any range check.
        if (currIndex == newIndex)
        {
            return true;
        }

        // For example, in [a, b, c], MoveItemBy(c, 1) gives newIndex 3, which is outside 0..2. It
        // returns false in test mode and throws otherwise.
        if (!newIndex.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper))
        {
            if (testOnly)
            {
                return false;
            }
            throw new ArgumentOutOfRangeException(string.Empty, "Operation would move item out of range");
        }

        if (!testOnly)
        {
            if (items is ObservableCollection<T> col)
            {
                col.Move(currIndex, newIndex);
            }
            else
            {
                // For example, MoveItemBy(c, -2) on [a, b, c] gives currIndex 2 and newIndex 0.
                // Removing c and inserting it at 0 leaves [c, a, b].
                items.RemoveAt(currIndex);
                items.Insert(newIndex, item);
            }
        }

        return true;
    }


    #endregion
    #region Move Up
    public static bool CanMoveUp<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.CanMoveUp((IEnumerable<TItem>)items);
    }

    public static bool CanMoveUp<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        return !list.GetIndicesAllowedToMoveUp(items).IsEmpty();
    }

    public static bool MoveUp<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.MoveUp((IEnumerable<TItem>)items);
    }

    public static bool MoveUp<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        // Each index found is swapped with the one before it, in the order the array gives. The
        // method returns true when at least one item moved.
        var indices = list.GetIndicesAllowedToMoveUp(items);
        if (list is ObservableCollection<TItem> col)
        {
            // Move the allow items up
            foreach (int index in indices)
            {
                col.Move(index, index - 1);
            }
        }
        else
        {
            foreach (int index in indices)
            {
                TItem itemToMove = list[index];
                list.RemoveAt(index);
                list.Insert(index - 1, itemToMove);
            }
        }
        return indices.Length > 0;
    }

    public static int[] GetIndicesAllowedToMoveUp<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.GetIndicesAllowedToMoveUp((IEnumerable<TItem>)items);
    }
    #endregion
    #region Move Down
    public static bool CanMoveDown<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.CanMoveDown((IEnumerable<TItem>)items);
    }

    public static bool CanMoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        return !list.GetIndicesAllowedToMoveDown(items).IsEmpty();
    }

    public static bool MoveDown<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.MoveDown((IEnumerable<TItem>)items);
    }

    public static bool MoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        var indices = list.GetIndicesAllowedToMoveDown(items);
        list.Move(0, 1, 1);
        if (list is ObservableCollection<TItem> col)
        {
            // Move the allow items down
            foreach (var index in indices)
            {
                col.Move(index, index + 1);
            }
        }
        else
        {
            foreach (var index in indices)
            {
                TItem item = list[index];
                // For a plain list, this goes through MoveItemTo, which finds the item again by
                // IndexOf.
                list.MoveItemTo(item, index + 1);
            }
        }
        return indices.Length > 0;
    }

    public static int[] GetIndicesAllowedToMoveDown<TItem>(this IList<TItem> list, params TItem[] items)
    {
        return list.GetIndicesAllowedToMoveDown((IEnumerable<TItem>)items);
    }

    public static int[] GetIndicesAllowedToMoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        // The bottom n slots form the limits for the n lowest selected items. An item at or below
        // its limit has no free slot beneath it.
        int lastIndex = list.Count - 1;

        // Convert given items to indices and filter against an item not in the list, pair the real index with an offset, where the
        // offset gives the index of a position in the list where an item shouldn't be allowed to move
        var result = items
                .Select(list.IndexOf)
                .Where(index => index >= 0)
                .OrderByDescending(index => index)
                .Select((currIndex, offset) => (currIndex, lastIndex - offset))
                .Where(q => q.currIndex < q.Item2)
                .Select(q => q.Item1)
                .ToArray();

        return result;
    }
    #endregion
    #region Index Testing
    public static bool ContainsIndex(this System.Collections.IList items, int index)
    {
        // Valid indices run from 0 up to but not including Count.
        return index.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper);
    }

    [DebuggerHidden]
    public static int ValidateIndex(this System.Collections.IList items, int index)
    {
        if (items.ContainsIndex(index))
        {
            return index;
        }
        throw new IndexOutOfRangeException();
    }
    #endregion
    #region Removal

    public static void RemoveMany(this System.Collections.IList items, params object[] itemsToRemove)
    {
        items.RemoveMany((System.Collections.IEnumerable)itemsToRemove);
    }

    public static void RemoveMany(this System.Collections.IList items, System.Collections.IEnumerable itemsToRemove)
    {
        // OfType drops null entries from itemsToRemove. The ToList copy is taken before any
        // removal.
        itemsToRemove.OfType<object>().ToList().ForEach(items.Remove);
    }
    #endregion
}
