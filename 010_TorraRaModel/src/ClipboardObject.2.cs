using System.Collections;

namespace TorraRa.Model;

/// <summary>
/// Represents an object stored on the clipboard for copy/paste operations, containing categories and narratives.
/// </summary>
public sealed class ClipboardObject
{
    public List<Category> Categories { get; } = new();
    public List<Narrative> Narratives { get; } = new();
    public ClipboardObject()
    {
    }
    public ClipboardObject(IEnumerable<ContextItem> items)
    {
        // Items that are neither categories nor narratives are dropped.
        Categories.AddMany(items.OfType<Category>());
        Narratives.AddMany(items.OfType<Narrative>());
    }
    public bool HasCategories => Categories.Any();
    public bool HasNarratives => Narratives.Any();
    /// <summary>
    /// True when at least one category or narrative was captured; an empty clipboard object has
    /// nothing to paste.
    /// </summary>
    public bool HasPasteableItems => HasCategories || HasNarratives;
}
