/*
 * Keeps the print configurations of one Context and maintains each item's OwningCollection link,
 * through which a configuration reaches that Context. Insertion refuses items that are already
 * owned, and removal and clearing release the link. Lookups and name sets compare names ignoring
 * case.
 */
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using Newtonsoft.Json;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace TorraRa.Model.Printing;

public class PrintConfigurationCollection( Context context ) : ObservableCollection<PrintConfiguration>
{
    [JsonIgnore]
    public Context Context { get; } = context;

    /// <summary>
    /// Ownership is checked first, and the back-reference is set before the base insert raises
    /// CollectionChanged, so handlers already see the item's Context.
    /// </summary>
    protected override void InsertItem( int index, PrintConfiguration item )
    {
        if (item.OwningCollection == this)
            throw new ItemAlreadyExistsException();
        if (item.OwningCollection != null)
            throw new MemberOfAnotherCollectionException();

        item.OwningCollection = this;
        base.InsertItem( index, item );
    }

    protected override void RemoveItem( int index )
    {
        // The link is cleared before removal, so the removed configuration can then be inserted
        // elsewhere without MemberOfAnotherCollectionException.
        this[index].OwningCollection = null;
        base.RemoveItem( index );
    }

    protected override void ClearItems()
    {
        this.ForEach( item => item.OwningCollection = null );
        base.ClearItems();
    }

    /// <summary>
    /// A null name gives false; otherwise the first configuration whose name matches ignoring case
    /// is returned, so "draft" finds "Draft".
    /// </summary>
    public bool TryGet( string name, [NotNullWhen( true )] out PrintConfiguration? printConfiguration )
    {
        printConfiguration = name is null
                                   ? null
                                   : this.FirstOrDefault( pc => pc.Name.Equals( name, StringComparison.OrdinalIgnoreCase ) );
        return printConfiguration is not null;
    }

    public ImmutableHashSet<string> GetUsedNames() => this.Select( item => item.Name )
                                                          .ToImmutableHashSet( StringComparer.OrdinalIgnoreCase );

    /// <summary>
    /// Leaves out the given item so its own current name does not count as taken, which lets a
    /// caller check a proposed rename.
    /// </summary>
    public ImmutableHashSet<string> GetUsedNamesExcluding( PrintConfiguration excludedItem ) => this.Where( item => item != excludedItem )
                                                          .Select( item => item.Name )
                                                          .ToImmutableHashSet( StringComparer.OrdinalIgnoreCase );
}
