using System.Runtime.CompilerServices;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>
/// Only members marked JsonProperty are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract class ContextItem : ObservableObject, ISelectable
{
    private bool _isSelected;
    
    // Represents the root context for an item.  E.G.: the parent library, a report, or a document
    public abstract Context Context { get; }

    // Returns the ancestors of the item all the way to the root context.  The returned list is an ordered ancestor hierarchy, starting with the root.
    public abstract IReadOnlyList<ContextItem> GetHierarchy();

    public abstract ContextItem? Parent { get; }

    public abstract IEnumerable<ISelectable>? GetSelectableChildren();

    protected bool _isIncluded = false;

    public bool IsIncluded => _isIncluded;

    /// <summary>
    /// A report item resolves to the report's library, and a library item to its own library.
    /// </summary>
    public Library? Library => Context as Library ?? (Context as Report)?.Library;
    
    public bool IsReportItem => Context is Report;
    public bool IsLibraryItem => Context is Library;
    public Library? SourceLibrary => (Context as Report)?.Library;
    
    [JsonProperty]
    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(value, ref _isSelected);
    }
    
    // Clears the current selection on this item and, recursively, on its selectable children.
    public void ResetSelection()
    {
        IsSelected = false;
        GetSelectableChildren()?.ForEach(child => child.ResetSelection());
    }
    public ContextItem? FindSourceItem(bool createIfMissing) => FindSourceItem(createIfMissing, null);

    /// <summary>
    /// Maps this item to its source item in the Report's own <see cref="Library"/> by walking down
    /// the path from the Report's resolved <see cref="SourceLibrary"/> to this item, level by level,
    /// matching each level by name as defined by the Library itself.
    /// </summary>
    /// <param name="createIfMissing">
    /// When true, any level not already present in the Library is created (and added) so the
    /// returned item always exists in the Library afterwards.
    /// </param>
    /// <param name="leafMatchKey">
    /// When provided, the final level of the walk is matched against this instead of
    /// <c>this</c>'s own name. Useful when <c>this</c> was created or renamed in the Report
    /// before the Library is updated, so the normal name-based match would fail.
    /// <para/>
    /// Intermediate levels are always matched by their current name, since they are typically
    /// in sync when a leaf is mutated in place.
    /// </param>
    /// <exception cref="NotAReportItemException">This item's Context is not a Report.</exception>
    /// <exception cref="ReportLibraryUnresolvedException">The Report's <see cref="Report.LibraryName"/> does not match any known library, leaving <see cref="SourceLibrary"/> null.</exception>
    public ContextItem? FindSourceItem(bool createIfMissing, ContextItem? leafMatchKey)
    {
        // Both checks run before the hierarchy is read, so a non-report item or an unresolved
        // library always throws, even when the hierarchy is empty.
        if (Context is not Report report) throw new NotAReportItemException(this);
        if (SourceLibrary is not { } library) throw new ReportLibraryUnresolvedException(report);

        var chain = GetHierarchy();
        if (chain is not {Count: > 0}) return null;

        // The last level is replaced with the key and all other levels are kept. With a chain of
        // 3, the first 2 items are kept and the key is appended.
        if (leafMatchKey is not null)
            chain = chain.Take(chain.Count - 1).Append(leafMatchKey).ToList();

        // Four layouts follow. Neither flat: the chain is walked from the library root. Flat
        // report only: the first level is dropped. Flat report and flat library: the first level's
        // TemplateName picks the root. Flat library only: the report's TemplateName picks the
        // root.
        bool reportIsFlat = library.ReportFormat == ReportFormat.MultiItem;
        bool libraryIsFlat = library.LibraryFormat == LibraryFormat.MultiTemplate;

        if (!reportIsFlat && !libraryIsFlat)
            return library.WalkChain(null, chain, createIfMissing);

        if (reportIsFlat && !libraryIsFlat)
            return library.WalkChain(null, chain.Skip(1).ToList(), createIfMissing);

        // Both formats: the first level's template name selects the Library's template root.
        if (reportIsFlat)
        {
            // A flat report whose first level is not a Category cannot name a template root, so no
            // match is returned.
            if (chain[0] is not Category topCategory) return null;
            return library.FindMatchUnderTemplateRoot(topCategory.TemplateName, chain.Skip(1).ToList(), createIfMissing);
        }

        // The Report's template name selects the Library's template root.
        return library.FindMatchUnderTemplateRoot(report.TemplateName, chain, createIfMissing);
    }
}

/// <summary>
/// Thrown when <see cref="ContextItem.FindSourceItem(bool)"/> or <see cref="ContextItem.FindSourceItem(bool, ContextItem?)"/> is called on an item whose Context is not a Report.
/// </summary>
public sealed class NotAReportItemException(ContextItem item) : InvalidOperationException(
    $"'{item}' does not belong to a Report — {nameof(ContextItem.FindSourceItem)} only resolves a Report item's counterpart in that Report's own Library.")
{
    public ContextItem Item { get; } = item;
}

/// <summary>
/// Thrown when a Report's <see cref="Report.LibraryName"/> does not match any known library, leaving <see cref="ContextItem.SourceLibrary"/> unresolved.
/// </summary>
public sealed class ReportLibraryUnresolvedException(Report report) : InvalidOperationException(
    $"'{report}' has no resolvable Library (LibraryName does not match any known library) — cannot find a source item for it.")
{
    public Report Report { get; } = report;
}

// ---------------------------------------------------------------------------
// Helper extension-methods for source-system mapping.
// ---------------------------------------------------------------------------
internal static class SourceMatchingExtensions
{
    /// <summary>
    /// Walks each item in <paramref name="remaining"/> down from <paramref name="cursor"/>
    /// (or from the <paramref name="library"/> root when <paramref name="cursor"/> is null),
    /// matching by name, and creating one that is missing when
    /// <paramref name="createIfMissing"/> is true.
    /// </summary>
    internal static ContextItem? WalkChain(this Library library, ContextItem? cursor, IReadOnlyList<ContextItem> remaining, bool createIfMissing)
    {
        foreach (var sourceItem in remaining)
        {
            // At the library root only categories can match. A narrative as the first level finds
            // nothing and also cannot be created.
            var next = cursor is null
                ? library.FindMatchChild(sourceItem)
                : cursor.FindMatchChild(sourceItem);

            if (next is null)
            {
                if (!createIfMissing) return null;
                next = cursor is null
                    ? library.CreateMatchChild(sourceItem)
                    : cursor.CreateMatchChild(sourceItem);
                // Returning null here stops the walk, so a partial path is never returned as if it
                // were a match.
                if (next is null) return null;
            }

            // When createIfMissing is true, levels created earlier stay in the library even if a
            // later level fails.
            cursor = next;
        }

        return cursor;
    }

    /// <summary>
    /// Finds the Library category whose name matches
    /// <paramref name="templateName"/>, then walks <paramref name="remaining"/> down under it.
    /// </summary>
    internal static ContextItem? FindMatchUnderTemplateRoot(this Library library, string? templateName, IReadOnlyList<ContextItem> remaining, bool createIfMissing)
    {
        // An empty remaining list returns null and does not return the template root itself.
        if (templateName is null) return null;
        if (remaining.Count == 0) return null;

        // The template root is matched without trimming, unlike MatchesKey, which trims both
        // names.
        var templateRoot = library.Categories.FirstOrDefault(c => c.Name.Equals(templateName, StringComparison.CurrentCultureIgnoreCase));
        return templateRoot is null ? null : library.WalkChain(templateRoot, remaining, createIfMissing);
    }

    /// <summary>
    /// Whether two ContextItems represent the same tree node, by name.  Both must be of the same kind
    /// (Category or Narrative), otherwise false.  Trims any white-space, and does a case insensitive comparison.
    /// </summary>
    private static bool MatchesKey(this ContextItem item, ContextItem other) => item switch
    {
        Category category      => other is Category otherCategory && category.Name.Trim().Equals(otherCategory.Name.Trim(), StringComparison.CurrentCultureIgnoreCase),
        Narrative narrative => other is Narrative otherNarrative && narrative.Summary.Trim().Equals(otherNarrative.Summary.Trim(), StringComparison.CurrentCultureIgnoreCase),
        _ => false
    };

    /// <summary>
    /// Finds a direct child of a parent matching the given source item by name, or null if the
    /// parent (however it was derived) has no such child.
    /// </summary>
    private static ContextItem? FindMatchChild(this ContextItem parent, ContextItem sourceItem) => (parent, sourceItem) switch
    {
        (Category parentCategory, Category sourceCategory) => parentCategory.Subcategories.FirstOrDefault(c => c.MatchesKey(sourceItem)),
        (Category parentCategory, Narrative sourceNarrative) => parentCategory.Narratives.FirstOrDefault(n => n.MatchesKey(sourceItem)),
        _ => null
    };
    
    /// <summary>
    /// Finds a top-level category of the library matching the given source item by name, or null if the
    /// library has no such category.
    /// </summary>
    private static ContextItem? FindMatchChild(this Library library, ContextItem sourceItem) => sourceItem switch
    {
        Category sourceCategory => library.Categories.FirstOrDefault(c => c.MatchesKey(sourceItem)),
        _ => null
    };

    private static ContextItem CreateMatchChild(this ContextItem parent, ContextItem sourceItem)
    {
        // Only a category can take children. Any other parent type throws instead of returning
        // null.
        if (parent is not Category parentCategory) throw new InvalidOperationException("A " + parent.GetType().Name + " cannot have children.");

        return sourceItem switch
        {
            Category sourceCategory => CreateCategory(parentCategory.Subcategories, sourceCategory),
            Narrative sourceNarrative => CreateNarrative(parentCategory, sourceNarrative),
            _ => throw new InvalidOperationException("Unsupported item type '" + sourceItem.GetType().Name + "'.")
        };
    }

    private static ContextItem? CreateMatchChild(this Library library, ContextItem sourceItem) => sourceItem switch
    {
        Category sourceCategory => CreateCategory(library.Categories, sourceCategory),
        _ => null
    };

    private static Category CreateCategory(CategoryCollection collection, Category sourceCategory)
    {
        // Only the name is copied to the new category, not its content or settings.
        var copy = new Category {Name = sourceCategory.Name};
        collection.Add(copy);
        return copy;
    }

    private static Narrative CreateNarrative(Category owningCategory, Narrative sourceNarrative)
    {
        var copy = new Narrative {Summary = sourceNarrative.Summary};
        owningCategory.Narratives.Add(copy);

        // The "[Not Set]" marker is not turned into a narrative type. A copy whose category has no
        // context is left with no type at all.
        if (owningCategory.Context is { } ctx && sourceNarrative.NarrativeTypeName is { } typeName and not "[Not Set]")
        {
            // GetOrCreate reuses an existing type with this name in the target context, so copying
            // a narrative never duplicates the type.
            copy.NarrativeType = ctx.NarrativeTypes.GetOrCreate(typeName);
        }

        return copy;
    }
}
