using BriroZo.Core;
using BriroZo.Core.Interfaces;
using Newtonsoft.Json;

namespace TorraRa.Model;

/// <summary>
/// Only members marked JsonProperty, such as IsSelected, are serialized.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public abstract class ContextItem : ObservableObject, ISelectable
{
    public abstract Context Context { get; }
    public abstract IReadOnlyList<ContextItem> GetHierarchy();

    public abstract ContextItem? Parent { get; }

    /// <summary>
    /// Only derived types set inclusion; other code reads it through IsIncluded.
    /// </summary>
    protected bool _isIncluded;
    public bool IsIncluded => _isIncluded;

    /// <summary>This item's Library: the context itself if it is a Library,
    /// its <see cref="Report.Library"/> for a report item, or null otherwise.</summary>
    public Library? Library => Context switch
    {
        Library library => library,
        Report report => report.Library,
        _ => null
    };

    /// <summary>Whether this item belongs to a Report rather than to a Library
    /// directly — see <see cref="Library"/> for where it resolves to.</summary>
    public bool IsReportItem => Context is Report;

    /// <summary>Whether this item belongs to a Library directly.</summary>
    public bool IsLibraryItem => Context is Library;

    /// <summary>This report item's owning Library (<see cref="Report.Library"/>), or
    /// null for anything that isn't a report item — the source-match target for
    /// <see cref="FindSourceItem(bool)"/>.</summary>
    public Library? SourceLibrary => Context is Report report ? report.Library : null;

    private bool _isSelected;
    [JsonProperty]
    public bool IsSelected { get => _isSelected; set => SetProperty(value, ref _isSelected); }

    /// <summary>Deselects this item and every selectable descendant.</summary>
    public void ResetSelection()
    {
        IsSelected = false;
        // A null result marks a leaf; the recursion goes as deep as the tree.
        GetSelectableChildren()?.ForEach(child => child.ResetSelection());
    }

    /// <summary>The selectable children of this item, if any.</summary>
    public abstract IEnumerable<ISelectable>? GetSelectableChildren();

    /// <summary>Resolves this <em>report</em> item's counterpart item in this report's
    /// own <see cref="Report.Library"/> by walking the hierarchy path. Throws
    /// <see cref="NotAReportItemException"/> if this item doesn't belong to a
    /// Report at all, or <see cref="ReportLibraryUnresolvedException"/> if the
    /// report has no Library.</summary>
    public ContextItem? FindSourceItem(bool createIfMissing) => FindSourceItem(createIfMissing, null);

    /// <summary>
    /// Resolves this <em>report</em> item's match-or-create target in this report's
    /// own <see cref="Report.Library"/>, optionally substituting
    /// <paramref name="leafMatchKey"/> for the last element of the hierarchy.
    /// </summary>
    public ContextItem? FindSourceItem(bool createIfMissing, ContextItem? leafMatchKey)
    {
        // A non-report item fails here before any library is looked at.
        if (Context is not Report report)
        {
            throw new NotAReportItemException(this);
        }

        if (SourceLibrary is not { } library)
        {
            throw new ReportLibraryUnresolvedException(report);
        }

        var hierarchy = GetHierarchy();

        // An empty or null hierarchy yields null and creates nothing.
        if (hierarchy is not { Count: > 0 })
        {
            return null;
        }

        if (leafMatchKey is not null)
        {
            // For example, hierarchy [A, B, C] with key K becomes [A, B, K]; a one-item hierarchy
            // leaves only K.
            hierarchy = [.. hierarchy.Take(hierarchy.Count - 1), leafMatchKey];
        }

        // The two format flags choose the path below, in this order: neither set, MultiItem only,
        // both, MultiTemplate only.
        var libraryMultiItem = library.ReportFormat == ReportFormat.MultiItem;
        var libraryMultiTemplate = library.LibraryFormat == LibraryFormat.MultiTemplate;

        if (!libraryMultiItem && !libraryMultiTemplate)
        {
            // The whole chain is matched from the library's own collection.
            return library.WalkChain(null, hierarchy, createIfMissing);
        }

        // A one-item hierarchy leaves nothing to walk after the skip, so this returns null.
        if (libraryMultiItem && !libraryMultiTemplate)
        {
            // The root item is skipped; the rest of the chain is matched from the
            // library's own collection.
            return library.WalkChain(null, [.. hierarchy.Skip(1)], createIfMissing);
        }

        // Reached only when both flags are set; a root that isn't a Category yields null.
        if (libraryMultiItem)
        {
            // The root category's template name selects the library's root category;
            // the rest of the chain is matched under it.
            var rootCategory = hierarchy[0] as Category;

            return rootCategory is null ? null : library.FindMatchUnderTemplateRoot(rootCategory.TemplateName, [.. hierarchy.Skip(1)], createIfMissing);
        }

        // MultiTemplate, not MultiItem: the whole path is matched under the library's
        // root category named after this report's TemplateName.
        return library.FindMatchUnderTemplateRoot(report.TemplateName, hierarchy, createIfMissing);
    }
}

public sealed class NotAReportItemException(ContextItem item)
    : InvalidOperationException($"'{item}' does not belong to a Report — FindSourceItem only resolves a Report item's counterpart in that Report's own Library.")
{
    public ContextItem Item { get; } = item;
}

public sealed class ReportLibraryUnresolvedException(Report report)
    : InvalidOperationException($"'{report}' has no resolvable Library (LibraryName does not match any known library) — cannot find a source item for it.")
{
    public Report Report { get; } = report;
}

internal static class SourceItemCorrespondence
{
    /// <summary>Walks the full <paramref name="remaining"/> chain from a concrete,
    /// already-known <paramref name="cursor"/> (or, when null, from this library's own
    /// top-level collection) — each element matched-or-created against <em>this</em>
    /// library.</summary>
    extension(Library library)
    {
        // Without a cursor only categories can match, so a top-level narrative returns null. Items
        // created before a later failure stay in the library. An empty chain returns the cursor
        // unchanged.
        public ContextItem? WalkChain(ContextItem? cursor, IReadOnlyList<ContextItem> remaining, bool createIfMissing)
        {
            foreach (var item in remaining)
            {
                var child = cursor is null ? library.FindMatchChild(item) : cursor.FindMatchChild(item);

                if (child is null)
                {
                    if (!createIfMissing)
                    {
                        return null;
                    }

                    // A cursor that isn't a Category throws here rather than returning null.
                    child = cursor is null ? library.CreateMatchChild(item) : cursor.CreateMatchChild(item);

                    if (child is null)
                    {
                        return null;
                    }
                }

                cursor = child;
            }

            return cursor;
        }

        /// <summary>Finds this library's root category named <paramref name="templateName"/>
        /// and walks <paramref name="remaining"/> from it; returns null when there is no
        /// template name, nothing to walk, or no such root category.</summary>
        public ContextItem? FindMatchUnderTemplateRoot(string? templateName, IReadOnlyList<ContextItem> remaining, bool createIfMissing)
        {
            if (templateName is null)
            {
                return null;
            }

            // An empty chain returns null rather than the template root itself.
            if (remaining.Count == 0)
            {
                return null;
            }

            // Unlike MatchesKey, the name isn't trimmed here; the first case-insensitive match
            // wins.
            if (library.Categories.FirstOrDefault(c => c.Name.Equals(templateName, StringComparison.CurrentCultureIgnoreCase)) is { } rootCategory)
            {
                return library.WalkChain(rootCategory, remaining, createIfMissing);
            }

            return null;
        }
    }

    /// <summary>Whether <paramref name="other"/> matches this item's matching key:
    /// case-insensitive trimmed name for a category, case-insensitive trimmed summary
    /// for a narrative.</summary>
    private static bool MatchesKey(this ContextItem item, ContextItem other) => item switch
    {
        Category sourceCategory => other is Category targetCategory
            && string.Equals(sourceCategory.Name.Trim(), targetCategory.Name.Trim(), StringComparison.CurrentCultureIgnoreCase),
        Narrative sourceNarrative => other is Narrative targetNarrative
            && string.Equals(sourceNarrative.Summary.Trim(), targetNarrative.Summary.Trim(), StringComparison.CurrentCultureIgnoreCase),
        _ => false,
    };

    /// <summary>
    /// Only a Category has children to search. Names compare under the current culture, so matching
    /// can vary with the user's culture settings, and the first matching child wins.
    /// </summary>
    private static ContextItem? FindMatchChild(this ContextItem parent, ContextItem sourceItem) => parent switch
    {
        Category category => sourceItem switch
        {
            Category => category.Subcategories.FirstOrDefault(c => MatchesKey(c, sourceItem)),
            Narrative => category.Narratives.FirstOrDefault(n => MatchesKey(n, sourceItem)),
            _ => null,
        },
        _ => null,
    };

    /// <summary>
    /// At library level only categories are matched; a narrative gives null.
    /// </summary>
    private static ContextItem? FindMatchChild(this Library library, ContextItem sourceItem) => sourceItem switch
    {
        Category => library.Categories.FirstOrDefault(c => MatchesKey(c, sourceItem)),
        _ => null,
    };

    private static ContextItem? CreateMatchChild(this ContextItem parent, ContextItem sourceItem)
    {
        if (parent is not Category category)
        {
            // Reached when a chain continues below a narrative.
            throw new InvalidOperationException($"A {parent.GetType().Name} cannot have children.");
        }

        return sourceItem switch
        {
            Category sourceCategory => CreateCategory(category.Subcategories, sourceCategory),
            Narrative sourceNarrative => CreateNarrative(category, sourceNarrative),
            _ => throw new InvalidOperationException($"Unsupported item type '{sourceItem.GetType().Name}'.")
        };
    }

    private static ContextItem? CreateMatchChild(this Library library, ContextItem sourceItem) =>
        sourceItem is Category sourceCategory ? CreateCategory(library.Categories, sourceCategory) : null;

    private static Category CreateCategory(CategoryCollection collection, Category sourceCategory)
    {
        // Only the name is copied, untrimmed; nothing else comes from the source category.
        var category = new Category { Name = sourceCategory.Name };

        collection.Add(category);

        return category;
    }

    private static Narrative CreateNarrative(Category owningCategory, Narrative sourceNarrative)
    {
        var narrative = new Narrative { Summary = sourceNarrative.Summary };

        owningCategory.Narratives.Add(narrative);

        // The literal "[Not Set]" counts as no type. GetOrCreate may add a new type to the
        // context's NarrativeTypes.
        if (owningCategory.Context is { } library && sourceNarrative.NarrativeTypeName is { } typeName and not "[Not Set]")
        {
            narrative.NarrativeType = library.NarrativeTypes.GetOrCreate(typeName);
        }

        return narrative;
    }
}
