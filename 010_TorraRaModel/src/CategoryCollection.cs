/*
 * Holds one level of the tree: either the top level of a context or the subcategories of one
 * category. It keeps each member's Siblings and HierarchyLevel in step with membership. Every
 * change also asks the owning category to recompute its inclusion.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BriroZo.Core.Exceptions;

namespace TorraRa.Model;

public sealed class CategoryCollection : ObservableCollection<Category>
{
    public CategoryCollection(Context context)
    {
        _context = context;
    }

    public CategoryCollection(Category parentCategory)
    {
        OwningCategory = parentCategory;
    }

    private Context? _context { get; }

    /// <summary>
    /// A root collection stores its context; a nested one asks its owning category, which climbs to
    /// the root the same way.
    /// </summary>
    internal Context? Context => _context ?? OwningCategory?.Context;

    public Category? OwningCategory { get; }

    /// <summary>
    /// Checks run in order: a cycle (inserting an ancestor beneath itself), the same collection,
    /// another collection, then a duplicate name. Only after every check passes does the category
    /// take this collection and a level one deeper than its owner's, or 0 at the root.
    /// </summary>
    protected override void InsertItem(int index, Category category)
    {
        for (Category? ancestor = OwningCategory; ancestor is not null; ancestor = ancestor.ParentCategory)
        {
            if (ancestor == category)
                throw new DescendantOfSelfException();
        }

        if (category.Siblings == this)
            throw new ItemAlreadyExistsException();

        if (category.Siblings is not null)
            throw new MemberOfAnotherCollectionException();

        if (NameExists(category.Name))
            throw new DuplicateKeyException(nameof(category.Name));

        category.Siblings = this;
        category.HierarchyLevel = OwningCategory is null ? 0 : OwningCategory.HierarchyLevel + 1;
        base.InsertItem(index, category);
    }

    protected override void RemoveItem(int index)
    {
        Category removedItem = Items[index];
        // Detaching first lets the removed category be inserted elsewhere without a
        // MemberOfAnotherCollectionException.
        removedItem.Siblings = null;
        removedItem.HierarchyLevel = 0;
        base.RemoveItem(index);
    }

    protected override void ClearItems()
    {
        foreach (Category category in Items)
            category.Siblings = null;
        base.ClearItems();
    }

    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnCollectionChanged(e);

        OwningCategory?.Refresh_IsIncluded();
    }

    /// <summary>
    /// Compares using current-culture case-insensitivity. The ignored category lets a member check
    /// a new name against everyone but itself.
    /// </summary>
    public bool NameExists(string name, Category? ignoredCategory = null)
    {
        return Items.Where(category => category != ignoredCategory)
                    .Any(category => category.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
    }
}
