/*
 * Adds each item of a sequence to a collection, in order, through Add.
 */
using System.Diagnostics;

namespace BriroZo.Core;

public static class ICollectionExtensions
{
    #region AddMany methods
    [DebuggerHidden]
    public static void AddMany<TItem>(this ICollection<TItem> target, params TItem[] items)
    {
        // Casting to IEnumerable routes to the other overload, so this method does not call
        // itself.
        target.AddMany(items as IEnumerable<TItem>);
    }

    [DebuggerHidden]
    public static void AddMany<TItem>(this ICollection<TItem> target, IEnumerable<TItem> items)
    {
        foreach (TItem item in items)
        {
            target.Add(item);
        }
    }
    #endregion
}
