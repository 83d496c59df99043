using System;

namespace BriroZo.Core;

/// <summary>
/// Name and usage are accepted only where the attribute is applied. The constructor keeps neither
/// value.
/// </summary>
public sealed class InUseAttribute : Attribute
{
    /* Marks a unit in use with the given name and usage. */
    public InUseAttribute(string name, string usage)
    {
    }
}
