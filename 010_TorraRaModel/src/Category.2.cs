using System.Collections.ObjectModel;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Search;
using Newtonsoft.Json;
using TorraRa.Model.Interfaces;

namespace TorraRa.Model;

/// <summary>
/// Represents a category for organizing narratives within a report, library, or parent category.
/// </summary>
/// <remarks>
/// Categories can contain multiple subcategories and narratives. They are used as the building block for report structure.
/// </remarks>
[JsonObject(MemberSerialization.OptIn)]
public sealed class Category : ContextItem, INamable, ISupportsNotes, IMultiTextSearchable, IParent<ContextItem>, IParent<Category>, IParent<Narrative>, IChild<Category>, IHierarchyItem
{
    public Category()
    {
        // Each collection is created with this category as owner, so children find their parent,
        // context and depth through it.
        Subcategories = new CategoryCollection(this);
        Narratives = new NarrativeCollection(this);
    }

    /// <summary>
    /// Gets the collection containing this category (if owned by one).
    /// </summary>
    public CategoryCollection? Siblings { get; internal set; }

    /// <summary>
    /// Gets the current zero-based index of this category within its parent collection.
    /// </summary>
    public int? CurrentIndex => Siblings?.IndexOf(this);

    /// <summary>
    /// Gets whether this category is the first in the collection.
    /// </summary>
    public bool IsFirst => CurrentIndex == 0;

    /// <summary>
    /// Gets whether this category is the last in the collection.
    /// </summary>
    public bool IsLast => CurrentIndex.HasValue && CurrentIndex == Siblings!.Count - 1;

    /// <inheritdoc />
    public override ReadOnlyCollection<ContextItem>? GetHierarchy()
    {
        // A detached category has no hierarchy; the parent chain is only walked while the category
        // sits in a context.
        if (Context is null) return null;
        var hierarchy = new List<ContextItem>();
        if (ParentCategory?.GetHierarchy() is { } parentHierarchy)
            hierarchy.AddMany(parentHierarchy);
        hierarchy.Add(this);
        return hierarchy.AsReadOnly();
    }

    /// <summary>
    /// The depth of this category in the hierarchy.
    /// </summary>
    private int _hierarchyLevel = 0;
    public int HierarchyLevel
    {
        get => _hierarchyLevel;
        internal set
        {
            // Depth propagates down only when it actually changes; for example, moving a category
            // to level 2 sets its children to 3 and grandchildren to 4.
            if (SetProperty(value, ref _hierarchyLevel))
            {
                foreach (var subcategory in Subcategories)
                    subcategory.HierarchyLevel = _hierarchyLevel + 1;
            }
        }
    }

    /// <inheritdoc />
    public override Context? Context => Siblings?.Context;

    /// <summary>
    /// Gets the parent category if nested within another category.
    /// </summary>
    public Category? ParentCategory => Siblings?.OwningCategory;

    Category? IChild<Category>.Parent => ParentCategory;

    /// <inheritdoc />
    public override ContextItem? Parent => ParentCategory;

    /// <summary>
    /// Gets a user-friendly display name for this category's type.
    /// </summary>
    public string DisplayTypeName
    {
        get
        {
            if (ParentCategory is not null) return "Category";

            // Top-level categories show the library or report type, falling back to "Category"
            // when none is available.
            return (Context switch
            {
                // When this is a top-level category, display the library type name, i.e. Residential, Health Care, etc.
                Library library => library.LibraryTemplateType,
                // When this is a top-level category, display the report (library) type name, i.e. Residential, Health Care, etc.
                Report report => report.Library?.ReportItemType,
                _ => null
            }) ??
            // Otherwise, display "Category"
            "Category";
        }

    }

    private string _name = "New Category";
    /// <summary>
    /// Gets or sets the name of the category. Must be unique among sibling categories.
    /// </summary>
    /// <exception cref="DuplicateKeyException">Thrown if name already exists among siblings</exception>
    /// <exception cref="InvalidOperationException">Thrown if name is null or whitespace</exception>
    [JsonProperty]
    public string Name
    {
        get => _name;
        set
        {
            // The trimmed value is used for the emptiness and duplicate checks, but the untrimmed
            // value is stored.
            if (value.TrimToNull() is not { } name)
                throw new InvalidOperationException("Name cannot be null or whitespace-only");

            // Excludes this category from the search so renaming to its own name, or changing only
            // letter case, is allowed.
            if (Siblings?.NameExists(name, this) ?? false)
                throw new DuplicateKeyException("Name");

            SetProperty(value, ref _name);
        }
    }

    private string? _templateName;
    /// <summary>
    /// A human-friendly name for the template.
    /// Templates do not have names, rather, they are the report type (i.e. Residential, Health Care, etc.)
    /// </summary>
    [JsonProperty]
    public string? TemplateName
    {
        get => _templateName;
        set => SetProperty(value.TrimToNull(), ref _templateName);
    }

    private string? _information = null;
    /// <summary>
    /// Gets or sets informational text for this category.
    /// </summary>
    [JsonProperty]
    public string? Information
    {
        get => _information;
        set => SetProperty(value.TrimToNull(), ref _information);
    }

    private string? _notes = null;
    /// <summary>
    /// Gets or sets notes for this category.
    /// </summary>
    [JsonProperty]
    public string? Notes
    {
        get => _notes;
        set
        {
            // HasNotes depends on Notes, so its change is raised only when Notes actually changed.
            var notesChanged = SetProperty(value.TrimToNull(), ref _notes);
            if (notesChanged) NotifyPropertyChanged(nameof(HasNotes));
        }
    }

    /// <summary>
    /// Gets whether notes are present and not whitespace-only.
    /// </summary>
    public bool HasNotes => !string.IsNullOrWhiteSpace(Notes);

    /// <summary>
    /// Gets the collection of subcategories nested within this category.
    /// </summary>
    [JsonProperty]
    public CategoryCollection Subcategories { get; }

    IEnumerable<Category> IParent<Category>.Children => Subcategories;

    /// <summary>
    /// Gets a flattened list of all subcategories including nested subcategories.
    /// </summary>
    public List<Category> AllSubcategories
    {
        get
        {
            // Direct children first, then each child's full descendant list appended in turn.
            var allSubcategories = new List<Category>(Subcategories);
            foreach (var subcategory in Subcategories)
                allSubcategories.AddRange(subcategory.AllSubcategories);
            return allSubcategories;
        }
    }

    /// <summary>
    /// Gets the collection of narratives in this category.
    /// </summary>
    [JsonProperty]
    public NarrativeCollection Narratives { get; }

    IEnumerable<Narrative> IParent<Narrative>.Children => Narratives;
        
    /// <summary>
    /// Gets a flattened list of all narratives including those from nested subcategories.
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
    /// A category counts as included if forced, or if any child category or narrative is included;
    /// a change bubbles up through parents, passing the new state as forceTrue so an included child
    /// includes every ancestor.
    /// </summary>
    internal void Refresh_IsIncluded(bool forceTrue = false)
    {
        var isIncluded = forceTrue || 
                         Subcategories.Any(subcategory => subcategory.IsIncluded) ||
                         Narratives.Any(narrative => narrative.IsIncluded);
        // Sets the backing field directly and raises IsIncluded, stopping the upward walk as soon
        // as a level is unchanged.
        if (SetProperty(isIncluded, ref _isIncluded, null, nameof(IsIncluded)))
            ParentCategory?.Refresh_IsIncluded(isIncluded);
    }

    /// <summary>
    /// Determines whether this category is an ancestor of the specified category.
    /// </summary>
    /// <param name="category">The category to test against.</param>
    /// <returns>True if this category is an ancestor; otherwise, false.</returns>
    public bool IsAncestorOf(Category category)
    {
        // Asking whether a category is its own ancestor is rejected rather than answered false.
        if (category == this)
            throw new ArgumentException("Cannot specify self");
        for (var parent = category.ParentCategory; parent is not null; parent = parent.ParentCategory)
        {
            if (parent == this)
                return true;
        }
        return false;
    }
    string[] IMultiTextSearchable.GetSearchableText() => [Name, Information, Notes];

    IEnumerable<ContextItem> IParent<ContextItem>.Children
    {
        get
        {
            foreach (var subcategory in Subcategories)
                yield return subcategory;
            foreach (var narrative in Narratives)
                yield return narrative;
        }
    }
    public override string ToString() => Name;
    public override IEnumerable<ISelectable> GetSelectableChildren()
    {
        foreach (var subcategory in Subcategories)
            yield return subcategory;
        foreach (var narrative in Narratives)
            yield return narrative;
    }
}

public static class EnumerableCategoryExtensions
{
    /// <summary>
    /// Deep copy via a JSON round trip; only JsonProperty members survive, so copies come back
    /// detached with no Siblings and depth 0.
    /// </summary>
    public static Category[] Clone(this IEnumerable<Category> target)
    {
        var json = JsonConvert.SerializeObject(target);
        return JsonConvert.DeserializeObject<Category[]>(json) ?? throw new InvalidOperationException("Failed to clone categories");
    }
}

/// <summary>
/// An ObservableCollection specifically for storing Category objects.
/// </summary>
/// <remarks>
/// This collection tracks the parent context of the collected items, meaning that the item can get information from its context, such as, number of parents, etc.
/// </remarks>
public sealed class CategoryCollection : ObservableCollection<Category>
{
    public CategoryCollection(Context context) => _context = context;
    public CategoryCollection(Category parentCategory) => OwningCategory = parentCategory;

    private Context? _context { get; }
    internal Context? Context => _context ?? OwningCategory?.Context;

    /// <summary>
    /// Gets the parent category that owns this collection (if any).
    /// </summary>
    public Category? OwningCategory { get; }

    protected override void InsertItem(int index, Category category)
    {
        // Inserting a category beneath itself or one of its descendants would create a cycle in
        // the tree.
        for (var ancestor = OwningCategory; ancestor is not null; ancestor = ancestor.ParentCategory)
        {
            if (ancestor == category)
                throw new DescendantOfSelfException();
        }
        // A category may belong to at most one collection; it must be removed before being added
        // elsewhere.
        if (category.Siblings == this)
            throw new ItemAlreadyExistsException();
        if (category.Siblings is not null)
            throw new MemberOfAnotherCollectionException();
        // Name uniqueness is case-insensitive under the current culture, as NameExists compares.
        if (NameExists(category.Name))
            throw new DuplicateKeyException("Name");
        // Ownership is set before the base insert so collection-change handlers already see the
        // new parent and depth.
        category.Siblings = this;
        category.HierarchyLevel = OwningCategory is null ? 0 : OwningCategory.HierarchyLevel + 1;
        base.InsertItem(index, category);
    }

    protected override void RemoveItem(int index)
    {
        var item = Items[index];
        // Detaches the item so it can be inserted into another collection afterwards.
        item.Siblings = null;
        item.HierarchyLevel = 0;
        base.RemoveItem(index);
    }
        
    protected override void ClearItems()
    {
        // Clear only detaches items; unlike RemoveItem it leaves HierarchyLevel as it was.
        foreach (var item in Items)
            item.Siblings = null;
        base.ClearItems();
    }

    protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);
        // Adding or removing subcategories can change whether the owning category is included.
        OwningCategory?.Refresh_IsIncluded();
    }

    /// <summary>
    /// Determines whether the collection has an item with the given name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="ignoredCategory">An optional category to be ignored. This is useful when seeing if a candidate name matches an existing name.</param>
    /// <returns>True if a category in the collection has an item with the same name; otherwise, false.</returns>
    public bool NameExists(string name, Category? ignoredCategory = null) => Items.Where(category => category != ignoredCategory).Any(category => category.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
}
