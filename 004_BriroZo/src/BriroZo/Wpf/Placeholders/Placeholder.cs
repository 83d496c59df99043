/*
 * Pairs a display text with an optional associated object, so a list can show a labelled entry
 * that is not a real value. ToString and the implicit string conversion both return DisplayText.
 * The four subclasses differ only in their default text.
 */
namespace BriroZo.Wpf.Placeholders;

public class Placeholder(string displayText, object? associatedObject = null)
{
    public string DisplayText { get; set; } = displayText;

    public object? AssociatedObject { get; set; } = associatedObject;

    public override string ToString() => DisplayText;

    /// <summary>
    /// Lets a placeholder be passed wherever a string is expected. The string is read from
    /// DisplayText at the moment of conversion, so later edits to DisplayText do not reach strings
    /// already produced.
    /// </summary>
    public static implicit operator string(Placeholder placeholder) => placeholder.DisplayText;
}

public class NoSelectionPlaceholder(string displayText = "No Selection", object? associatedObject = null) : Placeholder(displayText, associatedObject)
{ }

public class NoItemsPlaceholder(string displayText = "No Items", object? associatedObject = null) : Placeholder(displayText, associatedObject)
{ }

public class EmptyPlaceholder(string displayText = "Empty", object? associatedObject = null) : Placeholder(displayText, associatedObject)
{ }

public class NullPlaceholder(string displayText = "None", object? associatedObject = null) : Placeholder(displayText, associatedObject)
{ }
