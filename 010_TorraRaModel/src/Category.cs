/*
 * Models one node of a category tree that owns child categories and narratives. A category has no
 * parent field: its parent, context and position all come from the CategoryCollection that holds
 * it, which sets Siblings on insert. Depth flows downward through HierarchyLevel, while inclusion
 * flows upward through Refresh_IsIncluded. Only members marked JsonProperty are serialized, so the
 * child collections travel with the name and text fields.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Newtonsoft.Json;
using TorraRa.Model.Interfaces;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Search;

namespace TorraRa.Model;

[JsonObject(MemberSerialization.OptIn)]
public sealed class Category : ContextItem, INamable, ISupportsNotes, INotifyPropertyChanged, IMultiTextSearchable,
    IParent<ContextItem>, IParent<Category>, IParent<Narrative>, IChild<Category>, IHierarchyItem
{
    private int _hierarchyLevel;
    private string? _templateName;
    private string? _information;
    private string? _notes;
    private string _name = "New Category";

    /// <summary>
    /// Both child collections are created owned by this category, so anything inserted into them
    /// reports this category as its parent.
    /// </summary>
    public Category()
    {
        Subcategories = new CategoryCollection(this);
        Narratives = new NarrativeCollection(this);
    }

    /// <summary>
    /// Null while the category is detached; CategoryCollection assigns it on insert and clears it
    /// on removal.
    /// </summary>
    public CategoryCollection? Siblings { get; internal set; }

    public int? CurrentIndex => Siblings?.IndexOf(this);

    public bool IsFirst => CurrentIndex == 0;

    /// <summary>
    /// Checks for null first, so a detached category is never treated as last. With three siblings,
    /// index 2 gives true.
    /// </summary>
    public bool IsLast => CurrentIndex is not null && CurrentIndex == Siblings!.Count - 1;

    /// <summary>
    /// Builds the root-to-this path by recursing through the parent categories; for A &gt; B &gt;
    /// C, calling it on C yields [A, B, C]. Returns null when there is no context.
    /// </summary>
    public override ReadOnlyCollection<ContextItem>? GetHierarchy()
    {
        if (Context is null)
            return null;

        var hierarchy = new List<ContextItem>();
        IEnumerable<ContextItem>? ancestors = ParentCategory?.GetHierarchy();
        if (ancestors is not null)
            hierarchy.AddMany(ancestors);
        hierarchy.Add(this);
        return hierarchy.AsReadOnly();
    }

    public int HierarchyLevel
    {
        get => _hierarchyLevel;
        // A level change cascades recursively, so moving a category to level 2 puts its children
        // at 3 and its grandchildren at 4. An unchanged value stops the cascade.
        internal set
        {
            if (SetProperty(value, ref _hierarchyLevel))
            {
                foreach (Category category in Subcategories)
                    category.HierarchyLevel = _hierarchyLevel + 1;
            }
        }
    }

    /// <summary>
    /// Resolved through the collection, which climbs owning categories until it reaches the root
    /// collection that stores the context.
    /// </summary>
    public override Context? Context => Siblings?.Context;

    public Category? ParentCategory => Siblings?.OwningCategory;

    Category? IChild<Category>.Parent => ParentCategory;

    public override ContextItem? Parent => ParentCategory;

    public string DisplayTypeName
    {
        get
        {
            // Only a top-level category takes its label from the library or the report's library,
            // falling back to "Category" when that label is null; nested categories are always
            // "Category".
            return ParentCategory is null
                ? (Context switch
                {
                    Library library => library.LibraryTemplateType,
                    Report { Library: { } library } => library.ReportItemType,
                    _ => null,
                } ?? "Category")
                : "Category";
        }
    }

    [JsonProperty]
    public string Name
    {
        get => _name;
        // Rejects blank input, then rejects any name a sibling already uses, compared on the
        // trimmed text case-insensitively. The category itself is excluded from that check, so a
        // casing-only rename is allowed.
        set
        {
            var trimmedValue = value.TrimToNull();
            if (trimmedValue is null)
                throw new InvalidOperationException("Name cannot be null or whitespace-only");

            if (Siblings?.NameExists(trimmedValue, this) is true)
                throw new DuplicateKeyException(nameof(Name));
            SetProperty(value, ref _name);
        }
    }

    [JsonProperty]
    public string? TemplateName
    {
        get => _templateName;
        set => SetProperty(value.TrimToNull(), ref _templateName);
    }

    [JsonProperty]
    public string? Information
    {
        get => _information;
        set => SetProperty(value.TrimToNull(), ref _information);
    }

    [JsonProperty]
    public string? Notes
    {
        get => _notes;
        set
        {
            // HasNotes is announced only when the stored, trimmed value actually changes.
            if (SetProperty(value.TrimToNull(), ref _notes))
                NotifyPropertyChanged(nameof(HasNotes));
        }
    }

    public bool HasNotes => !string.IsNullOrWhiteSpace(Notes);

    [JsonProperty]
    public CategoryCollection Subcategories { get; }

    IEnumerable<Category> IParent<Category>.Children => Subcategories;

    /// <summary>
    /// Rebuilt on every access. Direct children come first, then each child's descendants in turn:
    /// if A holds B and C, and B holds D, the result is [B, C, D].
    /// </summary>
    public List<Category> AllSubcategories
    {
        get
        {
            var allCategories = new List<Category>(Subcategories);
            foreach (Category category in Subcategories)
                allCategories.AddRange(category.AllSubcategories);
            return allCategories;
        }
    }

    [JsonProperty]
    public NarrativeCollection Narratives { get; }

    IEnumerable<Narrative> IParent<Narrative>.Children => Narratives;

    /// <summary>
    /// Own narratives come first, then those of each descendant in AllSubcategories order.
    /// </summary>
    public List<Narrative> AllNarratives
    {
        get
        {
            var allNarratives = new List<Narrative>(Narratives);
            AllSubcategories.ForEach(subcategory => allNarratives.AddRange(subcategory.Narratives));
            return allNarratives;
        }
    }

    /// <summary>
    /// Inclusion is true when forced or when any direct child is included. When the value changes,
    /// it is passed up: a true forces the parent to true, and a false makes the parent recompute
    /// from its own children. An unchanged value stops the climb.
    /// </summary>
    internal void Refresh_IsIncluded(bool forceTrue = false)
    {
        bool givenValue = forceTrue || Subcategories.Any(subcategory => subcategory.IsIncluded) || Narratives.Any(narrative => narrative.IsIncluded);
        if (!SetProperty(givenValue, ref _isIncluded, nameof(IsIncluded)))
            return;

        ParentCategory?.Refresh_IsIncluded(givenValue);
    }

    /// <summary>
    /// Walks upward from the given category's parent, so a direct parent or any higher ancestor
    /// returns true. Passing this category itself throws.
    /// </summary>
    public bool IsAncestorOf(Category category)
    {
        if (category == this)
            throw new ArgumentException("Cannot specify self");

        for (Category? ancestor = category.ParentCategory; ancestor is not null; ancestor = ancestor.ParentCategory)
        {
            if (ancestor == this)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Information and Notes may be null here, since blank values are stored as null.
    /// </summary>
    string[] IMultiTextSearchable.GetSearchableText() => [Name, Information, Notes];

    /// <summary>
    /// Yields lazily, with all subcategories before any narrative.
    /// </summary>
    IEnumerable<ContextItem> IParent<ContextItem>.Children
    {
        get
        {
            foreach (Category category in Subcategories)
                yield return category;
            foreach (Narrative narrative in Narratives)
                yield return narrative;
        }
    }

    public override string ToString() => Name;

    public override IEnumerable<ISelectable> GetSelectableChildren()
    {
        foreach (Category category in Subcategories)
            yield return category;
        foreach (Narrative narrative in Narratives)
            yield return narrative;
    }
}
