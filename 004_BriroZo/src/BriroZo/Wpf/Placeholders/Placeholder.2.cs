using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BriroZo.Wpf.Placeholders;

/// <summary>
/// A placeholder item that is meant to be assigned and interpreted externally, while having optional display text.
/// This can be used within a <see cref="IList"/> bound to a <see cref="Controls.Selector"/> as a non-selectable item.
/// </summary>
public class Placeholder(string displayText, object associatedObject = null)
{
    public string DisplayText { get; set; } = displayText;
    public object AssociatedObject { get; set; } = associatedObject;

    /// <summary>
    /// ToString and the implicit conversion both yield DisplayText, so the item shows as text in a
    /// list without a template.
    /// </summary>
    public override string ToString() => DisplayText;

    /// <summary>
    /// Converting a null placeholder throws NullReferenceException.
    /// </summary>
    public static implicit operator string(Placeholder placeholder) => placeholder.DisplayText;
}

/// <summary>
/// The placeholder identifying no selection was made
/// </summary>
public class NoSelectionPlaceholder(string displayText = "No Selection", object associatedObject = null)
    : Placeholder(displayText, associatedObject);

/// <summary>
/// These subclasses differ only in default text. Because DisplayText is settable, the type is what
/// tells them apart.
/// </summary>
public class NoItemsPlaceholder(string displayText = "No Items", object associatedObject = null)
    : Placeholder(displayText, associatedObject);

public class EmptyPlaceholder(string displayText = "Empty", object associatedObject = null)
    : Placeholder(displayText, associatedObject);

public class NullPlaceholder(string displayText = "None", object associatedObject = null)
    : Placeholder(displayText, associatedObject);
