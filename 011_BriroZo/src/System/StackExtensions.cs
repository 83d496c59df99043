using System.Collections.Generic;

namespace System;

/// <summary>
/// Pop helpers for Stack&lt;T&gt; that return the same stack, so calls can chain.
/// </summary>
public static class StackExtensions
{
    /// <summary>
    /// Pops items in a <see cref="Stack{T}"/> off while a predicate returns true against the item at the head of the stack.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="Stack{T}" />.</typeparam>
    /// <param name="stack">A list of items to work on.</param>
    /// <param name="condition">Condition to use while popping items.</param>
    /// <returns><paramref name="stack" />.</returns>
    public static Stack<T> PopWhile<T>(this Stack<T> stack, Predicate<T> condition)
    {
        // Count is checked first, so an empty stack ends the loop before Peek would throw, and
        // condition never runs on an empty stack.
        while (stack.Count > 0 && condition(stack.Peek()))
            stack.Pop();

        return stack;
    }

    /// <summary>
    /// Pops items in a <see cref="Stack{T}"/> off until reaching the specified <paramref name="item" />.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="Stack{T}" />.</typeparam>
    /// <param name="stack">A list of items to work on.</param>
    /// <param name="item">Item to stop at while popping. Must exist in <see cref="Stack{T}"/>.</param>
    /// <returns><paramref name="stack" />.</returns>
    /// <exception cref="ArgumentException">Thrown when <paramref name="item"/> is not a member of <paramref name="stack"/>.</exception>
    public static Stack<T> PopTo<T>(this Stack<T> stack, T item)
    {
        // This check comes first so the loop below always reaches item before the stack empties.
        // Matching uses default equality.
        if (!stack.Contains(item))
            throw new ArgumentException("Item is not in stack", nameof(item));

        // item itself stays on top. With c, b, a from the top, PopTo(b) leaves b, a.
        while (stack.Peek() is { } v && !v.Equals(item))
            stack.Pop();

        return stack;
    }

    /// <summary>
    /// Pops items in a <see cref="Stack{T}"/> off until reaching the specified <paramref name="depth" />.
    /// For example, a stack with a depth of <c>0</c> will be completely emptied, while a stack with depth of <c>1</c>
    /// will contain 1 element.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="Stack{T}" />.</typeparam>
    /// <param name="stack">A list of items to work on.</param>
    /// <param name="depth">The desired depth to stop popping at.</param>
    /// <returns><paramref name="stack" />.</returns>
    /// <exception cref="ArgumentException">Thrown when <paramref name="depth"/> is deeper than the stack's present size.</exception>
    public static Stack<T> PopToDepth<T>(this Stack<T> stack, int depth)
    {
        // A depth equal to Count is allowed and pops nothing.
        if (stack.Count < depth)
            throw new ArgumentException($"Stack is not as deep as {depth}", nameof(depth));

        // Pops exactly Count - depth items. For example, a depth of 1 on 4 items pops 3.
        while (stack.Count > depth)
            stack.Pop();

        return stack;
    }

    /// <summary>
    /// Pops the given <paramref name="count" /> elements off the <see cref="Stack{T}" />.
    /// </summary>
    /// <typeparam name="T">Item type within <see cref="Stack{T}" />.</typeparam>
    /// <param name="stack">A stack to work on.</param>
    /// <param name="count">The number of items to pop off the stack.</param>
    /// <returns><paramref name="stack" />.</returns>
    public static Stack<T> Pop<T>(this Stack<T> stack, int count)
    {
        // A count above Count just empties the stack without throwing. Zero or a negative count
        // pops nothing.
        for (var i = 0; i < count; i++)
        {
            if (stack.Count == 0)
                break;

            stack.Pop();
        }

        return stack;
    }

    /// <summary>
    /// An empty stack gives default(T), which looks the same as a stored default value at the top.
    /// </summary>
    public static T PeekOrDefault<T>(this Stack<T> stack) =>
        stack.Count <= 0 ? default : stack.Peek();
}
