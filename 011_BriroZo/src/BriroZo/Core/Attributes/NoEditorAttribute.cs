/*
 * Attribute for any target holding an optional settable text.
 */
using System;

namespace BriroZo.Core.Attributes;

[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
public class NoEditorAttribute : Attribute
{
    public string? Text { get; set; }
}
