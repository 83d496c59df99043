/*
 * An InvalidOperationException for a failed rename that can wrap the underlying cause as its inner
 * exception.
 */
using System;

namespace BriroZo.Core.Exceptions;

public class RenameException : InvalidOperationException
{
    public RenameException(string message, Exception? ex = null) : base(message, ex)
    {
    }
}
