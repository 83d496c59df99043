/*
 * Stack helpers that pop until a condition, an item or a depth is reached. Each returns the same
 * stack for chaining.
 */
namespace BriroZo.Core;

public static class StackExtensions
{
    public static Stack<T> PopWhile<T>(this Stack<T> stack, Predicate<T> condition)
    {
        // Stops at an empty stack, so a condition that always holds clears the stack without
        // throwing.
        while (stack.Count > 0 && condition(stack.Peek()))
        {
            stack.Pop();
        }
        return stack;
    }

    /// <summary>
    /// Pops until the given item is on top. The item itself stays, and the method throws if the
    /// stack does not contain it.
    /// </summary>
    public static Stack<T> PopTo<T>(this Stack<T> stack, T? item)
    {
        if(!stack.Contains(item))
        {
            throw new ArgumentException("Item is not in stack", nameof(item));
        }
        while(stack.Peek() is T top && !top.Equals(item))
        {
            stack.Pop();
        }
        return stack;
    }

    /// <summary>
    /// depth is the number of items left. It throws if the stack already holds fewer than that.
    /// </summary>
    public static Stack<T> PopToDepth<T>(this Stack<T> stack, int depth)
    {
        if(stack.Count < depth)
        {
            throw new ArgumentException($"Stack is not as deep as {depth}", nameof(depth));
        }
        while(stack.Count > depth)
        {
            stack.Pop();
        }
        return stack;
    }
    public static Stack<T> Pop<T>(this Stack<T> stack, int count)
    {
        // Stops early once the stack is empty, so asking to pop more than Count does not throw.
        for (int i = 0; i < count; ++i)
        {
            if (stack.Count == 0)
            {
                break;
            }
            stack.Pop();
        }
        return stack;
    }

    public static T? PeekOrDefault<T>(this Stack<T> stack)
    {
        // An empty stack gives default instead of throwing.
        return stack.Count > 0 ? stack.Peek() : default;
    }
}
