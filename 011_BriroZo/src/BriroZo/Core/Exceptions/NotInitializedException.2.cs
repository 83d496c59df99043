/*
 * An InvalidOperationException naming a class; the Type overload passes the type's FullName to the
 * string constructor.
 */
using System.Diagnostics;

namespace BriroZo.Core.Exceptions;

[method: DebuggerHidden]
public class NotInitializedException(string className) : InvalidOperationException($"Class '{className}' has not yet been initialized")
{
    [DebuggerHidden]
    public NotInitializedException(Type type)
        : this(type.FullName!)
    {
    }
}
