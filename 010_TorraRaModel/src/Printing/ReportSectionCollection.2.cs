/*
 * Holds the ordered sections of one PrintConfiguration, setting and clearing each section's
 * OwningCollection on insert, remove and clear. Each change of that link runs the section's
 * OnOwningCollectionChanged hook. Serialization of this mixed list of section subclasses goes
 * through the nested Converter.
 */
using BriroZo.Core;
using BriroZo.Core.Exceptions;
using BriroZo.Core.Json;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace TorraRa.Model.Printing;

[JsonConverter( typeof( ReportSectionCollection.Converter ) )]
public class ReportSectionCollection( PrintConfiguration printConfiguration ) : ObservableCollection<ReportSectionInfo>
{
    [JsonIgnore]
    public PrintConfiguration PrintConfiguration { get; } = printConfiguration;

    /// <summary>
    /// An item already here, or owned by another collection, is rejected before anything changes.
    /// </summary>
    protected override void InsertItem( int index, ReportSectionInfo item )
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
        // Releasing the link first lets the removed section be added to another configuration.
        this[index].OwningCollection = null;
        base.RemoveItem( index );
    }

    protected override void ClearItems()
    {
        this.ForEach( item => item.OwningCollection = null );
        base.ClearItems();
    }

    private class Converter : HeterogeneousItemsConverter<ReportSectionInfo>
    {
        /// <summary>
        /// The tag the heterogeneous converter uses for each item.
        /// </summary>
        public override string ItemTag => "printSection";
    }
}
