/*
 * Attribute holding a required description for any target. The text passes through TrimToNull, and
 * if that gives null the constructor throws ArgumentException, so Description is never null.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace BriroZo.Core.Attributes;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
public class TypeDescriptionAttribute : Attribute
{
    [DebuggerHidden]
    public TypeDescriptionAttribute(string description) => Description = description.TrimToNull()
                                                                         ?? throw new ArgumentException(nameof(description) + " can't be null or whitespace-only");
    public string Description { get; }
}
