using Newtonsoft.Json;

using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace TorraRa.Model.Printing;

/// <summary>
/// Keeps each item's OwningCollection in step with membership, so an item belongs to at most one
/// collection.
/// </summary>
public class PrintConfigurationCollection
   : ObservableCollection<PrintConfiguration>
{
    public PrintConfigurationCollection(Context context)
    {
        Context = context;
    }

    [JsonIgnore] public Context Context { get; }

    // Sets OwningCollection when called via Add
    protected override void InsertItem(int index, PrintConfiguration item)
    {
        // Disallow adding an item twice to the same collection.
        
        if (item.OwningCollection == this)
            throw new BriroZo.Core.Exceptions.ItemAlreadyExistsException();

        // Disallow adding to multiple collections
        
        if (item.OwningCollection is not null)
            throw new BriroZo.Core.Exceptions.MemberOfAnotherCollectionException();

        // The owner is set before the base insert, so CollectionChanged handlers already see the
        // item's Context.
        item.OwningCollection = this;
        base.InsertItem(index, item);
    }

    // Clear OwningCollection when called via Remove
    protected override void RemoveItem(int index)
    {
        // Read the item before the base removal; afterwards the index points at a different item.
        this[index].OwningCollection = null;
        base.RemoveItem(index);
    }

    // Clear OwningCollection for each item when collection is cleared
    protected override void ClearItems()
    {
        // Owners are cleared first because the base Clear raises only a Reset, which lists no
        // items.
        this.ForEach(item => item.OwningCollection = null);
        base.ClearItems();
    }

    public bool TryGet(string name, [NotNullWhen(true)] out PrintConfiguration? printConfiguration)
    {
        // Case-insensitive and the first match wins; a null name returns false without searching.
        printConfiguration = name is null ? null : this.FirstOrDefault(pc => pc.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

        return printConfiguration is not null;
    }

    public ImmutableHashSet<string> GetUsedNames()
        => this.Select(item => item.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);

    // Get a list of names not including the excluded item (e.g. when checking if a rename would cause a name conflict)
    public ImmutableHashSet<string> GetUsedNamesExcluding(PrintConfiguration excludedItem)
        => this.Where(item => item != excludedItem).Select(item => item.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
}
