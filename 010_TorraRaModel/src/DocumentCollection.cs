/*
 * Holds the documents of one Context and keeps two rules on every change: a document belongs to at
 * most one collection, and names are unique ignoring case. Inserting or replacing renames the
 * incoming document through PrepName and sets its OwningCollection; removing or clearing resets
 * that to null.
 */
using System;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using System.Linq;
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Json;
using Newtonsoft.Json;

namespace TorraRa.Model;

[JsonConverter(typeof(HeterogeneousItemsConverter<Document>))]
public class DocumentCollection : ObservableCollection<Document>
{
    public DocumentCollection(Context context)
    {
        Context = context;
    }

    public Context Context { get; }

    protected override void InsertItem(int index, Document item)
    {
        // A document still owned by a collection must be removed there first.
        if (item.OwningCollection is not null)
        {
            throw new MemberOfAnotherCollectionException();
        }

        // With "Notes" present, inserting "notes" renames it through MakeUnique before it is
        // added.
        item.Name = PrepName(item.Name);
        item.OwningCollection = this;
        base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
        this[index].OwningCollection = null;
        base.RemoveItem(index);
    }

    protected override void SetItem(int index, Document item)
    {
        var replaced = this[index];
        // Putting a document back into its own slot is allowed, and the replaced document is left
        // out of the name check, so it may keep its name.
        if (item.OwningCollection is not null && item != replaced)
        {
            throw new MemberOfAnotherCollectionException();
        }

        item.Name = PrepName(item.Name, replaced);
        replaced.OwningCollection = null;
        item.OwningCollection = this;
        base.SetItem(index, item);
    }

    protected override void ClearItems()
    {
        // Owners are released before the items go, so cleared documents can join another
        // collection.
        this.ForEach(document => document.OwningCollection = null);
        base.ClearItems();
    }

    public ImmutableHashSet<string> GetUsedNames(Document? excludingDocument = null)
    {
        var others = excludingDocument is null ? this : this.Where(document => document != excludingDocument);
        return others.Select(document => document.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
    }

    public string PrepName(string proposedName, Document? excludingDocument = null)
    {
        var used = GetUsedNames(excludingDocument);
        return proposedName.MakeUnique(used, StringComparison.OrdinalIgnoreCase);
    }

    public bool IsNameInUse(string proposedName, Document? excludingDocument = null)
        => GetUsedNames(excludingDocument).Contains(proposedName);
}
