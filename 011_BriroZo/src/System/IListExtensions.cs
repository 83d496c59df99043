using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace System;

/// <summary>
/// Extensions for <see cref="IList{TItem}"/> instances.
/// </summary>
public static partial class IListExtensions
{
    #region Add Many

    public static TList AddMany<TItem, TList>(this TList items, params TItem[] newItems) where TList : IList<TItem> =>
        AddMany<TItem, TList>(items, (IEnumerable<TItem>) newItems);

    public static TList InsertMany<TItem, TList>(this TList items, int index, params TItem[] newItems) where TList : IList<TItem> =>
        InsertMany<TItem, TList>(items, index, (IEnumerable<TItem>) newItems);

    public static TList InsertMany<TItem, TList>(this TList items, int index, IEnumerable<TItem> newItems) where TList : IList<TItem>
    {
        // index++ advances the captured parameter, so the new items keep their order. Inserting
        // [x, y] at 1 into [a, b] gives [a, x, y, b].
        newItems.ForEach(newItem => items.Insert(index++, newItem));
        return items;
    }

    #endregion

    #region Remove many

    /// <summary>
    /// Removes one or more items from a <see cref="IList{T}"/> instance, returning a reference to the parent list.
    /// </summary>
    /// <typeparam name="TItem">Implied type of the each added item</typeparam>
    /// <typeparam name="TList">Implied type of the container.</typeparam>
    /// <param name="items">The target <see cref="IList{T}"/> to work on.</param>
    /// <param name="itemsToRemove">Items to remove.</param>
    /// <returns><paramref name="items"/>.</returns>
    public static TList RemoveMany<TItem, TList>(this TList items, params TItem[] itemsToRemove) where TList : IList<TItem> =>
        items.RemoveMany((IEnumerable<TItem>) itemsToRemove);

    /// <summary>
    /// Removes one or more items from a <see cref="IList{T}"/> instance, returning a reference to the parent list.
    /// </summary>
    /// <typeparam name="TItem">Implied type of the each added item</typeparam>
    /// <typeparam name="TList">Implied type of the container.</typeparam>
    /// <param name="items">The target <see cref="IList{T}"/> to work on.</param>
    /// <param name="itemsToRemove">Items to remove.</param>
    /// <returns><paramref name="items"/>.</returns>
    public static TList RemoveMany<TItem, TList>(this TList items, IEnumerable<TItem> itemsToRemove) where TList : IList<TItem>
    {
        // ToList takes a snapshot first, so passing the list itself as itemsToRemove does not
        // change it mid-enumeration. Each entry removes only the first equal element, and absent
        // entries are ignored.
        itemsToRemove.ToList().ForEach(itemToRemove => items.Remove(itemToRemove));

        return items;
    }

    #endregion

    #region Pop

    /// <summary>
    /// Pops an item off of a <see cref="IList{T}"/> (or anything derived from it, such as <see cref="List{T}"/>)
    /// and returns the value, since <see cref="IList{T}"/> does not ship with a Push/Pop method out of the box.
    /// </summary>
    /// <param name="items">A list of items to work on.</param>
    /// <param name="position">Indicates the stack position; head treats the item at the 0th position, otherwise the item at the farthest Count - 1 position.</param>
    /// <returns>The (popped) item at the given position.</returns>
    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, StackPosition position)
    {
        // On an empty list Tail gives -1 and Head gives 0, and the indexer below throws for
        // either.
        var index = position == StackPosition.First ? 0 : items.Count - 1;
        return items.Pop(index);
    }

    /// <summary>
    /// Pops an item off of a <see cref="IList{T}"/> (or anything derived from it, such as <see cref="List{T}"/>)
    /// and returns the value, since <see cref="IList{T}"/> does not ship with a Push/Pop method out of the box.
    /// </summary>
    /// <param name="items">A list of items to work on.</param>
    /// <param name="index">Index to pop from.</param>
    /// <returns>The (popped) item at the given index.</returns>
    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, int index)
    {
        // Read before RemoveAt so the value survives the removal.
        var item = items[index];

        items.RemoveAt(index);

        return item;
    }

    /// <summary>
    /// Pops an item off of a <see cref="IList{T}"/> (or anything derived from it, such as <see cref="List{T}"/>)
    /// and returns the value, since <see cref="IList{T}"/> does not ship with a Push/Pop method out of the box.
    /// Allows specifying a default value to return in the event that items is empty, or doesn't contain the specified index.
    /// </summary>
    /// <param name="items">A list of items to work on.</param>
    /// <param name="position">Indicates the stack position; head treats the item at the 0th position, otherwise the item at the farthest Count - 1 position.</param>
    /// <param name="defaultValue">Value to return if item does not exist in container.</param>
    /// <returns>The (popped) item at the given index.</returns>
    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, StackPosition position, TItem defaultValue)
    {
        // On an empty list both positions fall outside the range check, so defaultValue is
        // returned.
        var index = position == StackPosition.First ? 0 : items.Count - 1;
        return items.Pop(index, defaultValue);
    }

    /// <summary>
    /// Pops an item off of a <see cref="IList{T}"/> (or anything derived from it, such as <see cref="List{T}"/>)
    /// and returns the value, since <see cref="IList{T}"/> does not ship with a Push/Pop method out of the box.
    /// Allows specifying a default value to return in the event that items is empty, or doesn't contain the specified index.
    /// </summary>
    /// <param name="items">A list of items to work on.</param>
    /// <param name="index">An index to pop off.</param>
    /// <param name="defaultValue">Value to return if item does not exist in container.</param>
    /// <returns>The (popped) item at the given index.</returns>
    [DebuggerHidden]
    public static TItem Pop<TItem>(this IList<TItem> items, int index, TItem defaultValue)
    {
        // When the range check fails, the list is left untouched and defaultValue is returned.
        if (!index.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper))
            return defaultValue;

        var item = items[index];

        items.RemoveAt(index);

        return item;
    }

    #endregion

    #region Move Item

    /// <summary>
    /// Returns a value indicating if an item can be moved to a target position in a <see cref="IList{T}"/>.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="IList"/>.</typeparam>
    /// <param name="items">A list of items.</param>
    /// <param name="item">An item to move.</param>
    /// <param name="index">Index to move to.</param>
    /// <returns>A boolean indicating if the move operation is permitted.</returns>
    [DebuggerHidden]
    public static bool CanMoveItemTo<T>(this IList<T> items, T item, int index) =>
        MoveItem_Worker(items, item, index, false, true);

    /// <summary>
    /// Lets an item to move to a target position in a <see cref="IList{T}"/>.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="IList"/>.</typeparam>
    /// <param name="items">A list of items.</param>
    /// <param name="item">An item to move.</param>
    /// <param name="index">Index to move to.</param>
    [DebuggerHidden]
    public static void MoveItemTo<T>(this IList<T> items, T item, int index) =>
        MoveItem_Worker(items, item, index, false, false);

    /// <summary>
    /// Returns a value indicating if an item can be moved to a target position in relation to the current item's position
    /// in a <see cref="IList{T}"/>.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="IList"/>.</typeparam>
    /// <param name="items">A list of items.</param>
    /// <param name="item">An item to move.</param>
    /// <param name="offset">Offset to move to.</param>
    /// <returns>A boolean indicating if the move operation is permitted.</returns>
    [DebuggerHidden]
    public static bool CanMoveItemBy<T>(this IList<T> items, T item, int offset) =>
        MoveItem_Worker(items, item, offset, true, true);

    /// <summary>
    /// Moves an item to a target position in relation to the current item's position in a <see cref="IList{T}"/>.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="IList"/>.</typeparam>
    /// <param name="items">A list of items.</param>
    /// <param name="item">An item to move.</param>
    /// <param name="offset">Offset to move to.</param>
    [DebuggerHidden]
    public static void MoveItemBy<T>(this IList<T> items, T item, int offset) =>
        MoveItem_Worker(items, item, offset, true, false);

    /// <summary>
    /// Shared by the four MoveItem methods. value is a target index, or an offset when moveRelative
    /// is set. testOnly only reports the answer and never changes the list.
    /// </summary>
    private static bool MoveItem_Worker<T>(IList<T> items, T item, int value, bool moveRelative, bool testOnly)
    {
        // IndexOf finds the first equal element, so with duplicates the earliest one is the one
        // moved.
        var oldIndex = items.IndexOf(item);

        // This throws even when testOnly is set, so CanMoveItemTo and CanMoveItemBy throw for a
        // non-member instead of returning false.
        if (oldIndex == -1)
            throw new InvalidOperationException("The given item is not a member of the list");

        // An item at 2 with offset -1 gets newIndex 1.
        var newIndex = moveRelative ? oldIndex + value : value;

        // A zero-distance move reports true before any range check and changes nothing.
        if (oldIndex == newIndex)
            return true;

        if (!newIndex.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper))
        {
            if (testOnly)
                return false;

            throw new ArgumentOutOfRangeException(string.Empty, "Operation would move item out of range");
        }

        if (!testOnly)
        {
            // ObservableCollection.Move raises a single Move notification instead of a Remove
            // followed by an Add.
            if (items is ObservableCollection<T> oc)
            {
                oc.Move(oldIndex, newIndex);
            }
            else
            {
                // After RemoveAt, newIndex addresses the shortened list, so the item ends up at
                // newIndex. [a, b, c] moving a to 2 gives [b, c] and then [b, c, a].
                items.RemoveAt(oldIndex);
                items.Insert(newIndex, item);
            }
        }

        return true;
    }

    #endregion

    #region MoveUp

    public static bool CanMoveUp<TItem>(this IList<TItem> list, params TItem[] items) => list.CanMoveUp((IEnumerable<TItem>) items);

    public static bool CanMoveUp<TItem>(this IList<TItem> list, IEnumerable<TItem> items) => !GetIndicesAllowedToMoveUp<TItem, IList<TItem>>(list, items).IsEmpty();

    public static bool MoveUp<TItem>(this IList<TItem> list, params TItem[] items) => list.MoveUp((IEnumerable<TItem>) items);

    public static bool MoveUp<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        // Indices are computed once before any move, and each one shifts by one place.
        var indices = GetIndicesAllowedToMoveUp<TItem, IList<TItem>>(list, items);

        if (list is ObservableCollection<TItem> oc)
        {
            foreach (var index in indices)
                oc.Move(index, index - 1);
        }
        else
        {
            foreach (var index in indices)
            {
                var item = list[index];

                // Removing and reinserting at index - 1 swaps the item with its upper neighbour.
                list.RemoveAt(index);
                list.Insert(index - 1, item);
            }
        }

        // True only when at least one item actually moved.
        return indices.Length != 0;
    }

    public static int[] GetIndicesAllowedToMoveUp<TItem>(this IList<TItem> list, params TItem[] items) => GetIndicesAllowedToMoveUp<TItem, IList<TItem>>(list, (IEnumerable<TItem>) items);

    #endregion

    #region MoveDown

    public static bool CanMoveDown<TItem>(this IList<TItem> list, params TItem[] items) => list.CanMoveDown((IEnumerable<TItem>) items);

    public static bool CanMoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items) => !list.GetIndicesAllowedToMoveDown(items).IsEmpty();

    public static bool MoveDown<TItem>(this IList<TItem> list, params TItem[] items) => list.MoveDown((IEnumerable<TItem>) items);

    public static bool MoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        // Indices come from highest to lowest, so moving a lower item never shifts an index still
        // waiting to move.
        var indices = list.GetIndicesAllowedToMoveDown(items);

        if (list is ObservableCollection<TItem> oc)
        {
            // Each index swaps with the element just below it.
            foreach (var index in indices)
                oc.Move(index, index + 1);
        }
        else
        {
            foreach (var index in indices)
            {
                var item = list[index];
                // This goes through MoveItemTo, which finds the item again by IndexOf before
                // moving it.
                list.MoveItemTo(item, index + 1);
            }
        }

        return indices.Length != 0;
    }

    public static int[] GetIndicesAllowedToMoveDown<TItem>(this IList<TItem> list, params TItem[] items) => list.GetIndicesAllowedToMoveDown((IEnumerable<TItem>) items);

    public static int[] GetIndicesAllowedToMoveDown<TItem>(this IList<TItem> list, IEnumerable<TItem> items)
    {
        // Calculate what indices are OK to be moved accounting for no overlaps -- non-allowed indices will be ignored

        var lastIndex = list.Count - 1;

        // Items not in the list (IndexOf -1) are dropped. With Count 5 and items at 4 and 2, the
        // pairs are (4,4) and (2,3), so only 2 may move. Items at 3 and 4 give none, because a
        // block already at the bottom cannot move down.
        return items.Select(list.IndexOf).Where(index => index >= 0)
            .OrderByDescending(index => index).Select((currIndex, offset) => (currIndex, lastIndex - offset))
            .Where(q => q.currIndex < q.Item2).Select(q => q.currIndex).ToArray();
    }

    #endregion

    #region Other

    /// <summary>
    /// Takes the non-generic IList so any list type can be checked, with the upper bound excluded
    /// as passed.
    /// </summary>
    public static bool ContainsIndex(this IList items, int index) => index.IsInRange(0, items.Count, MathEx.RangeOptions.ExcludeUpper);

    [DebuggerHidden]
    public static int ValidateIndex(this IList items, int index)
    {
        // Returns the index unchanged so the check can sit inline in an expression.
        if (items.ContainsIndex(index))
            return index;

        // Throws IndexOutOfRangeException, not ArgumentOutOfRangeException, so callers catching
        // one will miss the other.
        throw new IndexOutOfRangeException();
    }

    /// <summary>
    /// Removes one or more items from a <see cref="IList"/> instance.
    /// </summary>
    /// <param name="items">The target <see cref="IList{T}"/> to work on.</param>
    /// <param name="itemsToRemove">Items to remove.</param>
    public static void RemoveMany(this IList items, params object[] itemsToRemove) => items.RemoveMany((IEnumerable) itemsToRemove);

    /// <summary>
    /// Removes one or more items from a <see cref="IList"/> instance.
    /// </summary>
    /// <param name="items">The target <see cref="IList{T}"/> to work on.</param>
    /// <param name="itemsToRemove">Items to remove.</param>
    public static void RemoveMany(this IList items, IEnumerable itemsToRemove) =>
        itemsToRemove.OfType<object>().ToList().ForEach(items.Remove);

    #endregion
}
