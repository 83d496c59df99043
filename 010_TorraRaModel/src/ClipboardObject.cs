/*
 * Sorts a selection of context items into the categories and narratives it contains, keeping their
 * order and dropping items of any other type. It then reports which kinds are present for pasting.
 */
namespace TorraRa.Model;

public sealed class ClipboardObject
{
    public List<Category> Categories { get; } = [];

    public List<Narrative> Narratives { get; } = [];

    public ClipboardObject()
    {
    }

    public ClipboardObject(IEnumerable<ContextItem> items)
    {
        Categories.AddMany(items.OfType<Category>());
        Narratives.AddMany(items.OfType<Narrative>());
    }

    public bool HasCategories => Categories.Any();

    public bool HasNarratives => Narratives.Any();

    public bool HasPasteableItems => HasCategories || HasNarratives;
}
