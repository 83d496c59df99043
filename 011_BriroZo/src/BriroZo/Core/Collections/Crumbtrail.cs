/*
 * Keeps a breadcrumb trail on a stack but presents it oldest first. Pushes add to the end and pops
 * remove from the end, while enumeration, indexing and ToString walk the stack reversed. ToString
 * joins the crumbs through Transform with Separator, so pushing "a", "b", "c" prints "a→b→c" and
 * ToString(1) prints "b→c".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.MathEx;

namespace BriroZo.Core.Collections;

public class Crumbtrail<T> : IEnumerable<T>
{
    private readonly Stack<T> stack = new();

    #region Properties

    public string Separator { get; init; } = "→";

    public Func<T, string>? Transform { get; init; } = t => t!.ToString()!;

    #endregion Properties

    #region Collection

    public Crumbtrail<T> Push(params T[] items)
        => Push((IEnumerable<T>)items);
    /// <summary>
    /// Items are pushed in sequence order, so the last one ends the trail; the instance comes back
    /// for chaining.
    /// </summary>
    public Crumbtrail<T> Push(IEnumerable<T> items)
    {
        foreach (var item in items)
            stack.Push(item);
        return this;
    }

    public Crumbtrail<T> Pop(int count = 1)
    {
        stack.Pop(count);
        return this;
    }

    public Crumbtrail<T> PopTo(T item)
    {
        stack.PopTo(item);
        return this;
    }

    public int Count => stack.Count;

    public void Clear() => stack.Clear();

    #endregion Collection

    #region IReadonlyList<T>

    public T this[int index]
    {
        get
        {
            // Index 0 is the oldest crumb, and the lookup walks the reversed stack, so the cost
            // grows with the index.
            if (index.IsInRange(0, stack.Count, RangeOptions.ExcludeUpper))
                return this.Skip(index).First();
            else
                throw new IndexOutOfRangeException();
        }
    }

    #endregion

    #region IEnumerable<T>

    public IEnumerator<T> GetEnumerator()
    {
        foreach (T item in stack.Reverse())
            yield return item;
    }
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion IEnumerable<T>

    #region Overrides

    public override string ToString() => ToString(0);
    public string ToString(int skip)
        => string.Join(Separator, this
             .Skip(skip)
             .Select(Transform!));

    #endregion
}
