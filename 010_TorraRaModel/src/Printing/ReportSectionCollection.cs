using Newtonsoft.Json;

using System;
using System.Collections.ObjectModel;
using System.Text.Json;

namespace TorraRa.Model.Printing;

[JsonConverter(typeof(Converter))]
public class ReportSectionCollection
    : ObservableCollection<ReportSectionInfo>
{

    /// <summary>
    /// Sections have several concrete types, so the list is written through a heterogeneous
    /// converter that tags each item "printSection".
    /// </summary>
    private class Converter : BriroZo.Core.Json.HeterogeneousItemsConverter<ReportSectionInfo>
    {
        public override string ItemTag => "printSection";
    }

    // MARK: Ctor

    public ReportSectionCollection(PrintConfiguration printConfiguration)
    {
        PrintConfiguration = printConfiguration;
    }

    [JsonIgnore] public PrintConfiguration PrintConfiguration { get; }

    // MARK: Overrides

    protected override void InsertItem(int index, ReportSectionInfo item)
    {
        // Disallow adding an item twice to the same collection.
        if (item.OwningCollection == this)
            throw new BriroZo.Core.Exceptions.ItemAlreadyExistsException();

        // Disallow adding to multiple collections
        if (item.OwningCollection is not null)
            throw new BriroZo.Core.Exceptions.MemberOfAnotherCollectionException();

        // The owner is set before the base insert, so OnOwningCollectionChanged runs before the
        // item appears and handlers see the owner.
        item.OwningCollection = this;
        base.InsertItem(index, item);
    }

    // Clear OwningCollection when called via Remove
    protected override void RemoveItem(int index)
    {
        // Read before the base removal, since afterwards the index refers to a different item.
        this[index].OwningCollection = null;
        base.RemoveItem(index);
    }

    // Clear OwningCollection for each item when collection is cleared
    protected override void ClearItems()
    {
        // Owners are cleared first because the base Clear raises only a Reset, with no item list.
        this.ForEach(item => item.OwningCollection = null);
        base.ClearItems();
    }

}
