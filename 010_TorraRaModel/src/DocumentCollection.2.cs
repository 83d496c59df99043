/*
 * Holds the documents of one context, with each document linked back to the collection that owns
 * it. Inserting or replacing an item rejects documents owned by another collection, renames the
 * item so names stay unique regardless of case, and sets the owner link. Removing or clearing
 * items clears that link, and the items serialize through a converter for mixed document types.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Json;
using System.Collections.Immutable;

namespace TorraRa.Model;

[JsonConverter(typeof(HeterogeneousItemsConverter<Document>))]
public class DocumentCollection : ObservableCollection<Document>
{
	public DocumentCollection(Context context) => Context = context;

	public Context Context { get; }

	protected override void InsertItem(int index, Document item)
	{
		if (item.OwningCollection is not null)
			throw new MemberOfAnotherCollectionException();

		item.Name = PrepName(item.Name);
		item.OwningCollection = this;
		base.InsertItem(index, item);
	}

	protected override void RemoveItem(int index)
	{
		Document? item = this[index];
		item.OwningCollection = null;
		base.RemoveItem(index);
	}

	/// <summary>
	/// An item may replace itself. The replaced item's name is excluded when the new name is made
	/// unique, so replacing a document with another of the same name keeps that name.
	/// </summary>
	protected override void SetItem(int index, Document item)
	{
		var replaced = this[index];
		if (item.OwningCollection is not null && item != replaced)
			throw new MemberOfAnotherCollectionException();

		item.Name = PrepName(item.Name, replaced);
		replaced.OwningCollection = null;
		item.OwningCollection = this;
		base.SetItem(index, item);
	}

	/// <summary>
	/// Owner links are cleared before the base clears the list, while the items can still be
	/// enumerated.
	/// </summary>
	protected override void ClearItems()
	{
		this.ForEach(document => document.OwningCollection = null);
		base.ClearItems();
	}


	public ImmutableHashSet<string> GetUsedNames(Document? excludingDocument = null)
	{
		var documents = excludingDocument == null ? this : this.Where(document => document != excludingDocument);
		return documents.Select(document => document.Name).ToImmutableHashSet(StringComparer.OrdinalIgnoreCase);
	}
	public string PrepName(string proposedName, Document? excludingDocument = null)
	{
		var documentNames = GetUsedNames(excludingDocument);
		return proposedName.MakeUnique(documentNames, StringComparison.OrdinalIgnoreCase, 1);
	}

	public bool IsNameInUse(string proposedName, Document? excludingDocument = null) =>
		GetUsedNames(excludingDocument).Contains(proposedName);
}
