using System.ComponentModel;
using System.Windows.Data;
using TorraRa.Model;

namespace TorraRa.Wpf.Views.LibraryProxies;

/// <summary>
/// A live view of Library proxies sorted by name;
/// Sorting will be maintained as the source collection changes
/// </summary>
public class ByName : ListCollectionView
{
    public ByName() : base(Library.Manager.Proxies)
    {
        // Ascending by name only; there is no further tie-break for equal names.
        this.InitializeLiveSorting(new SortDescription(nameof(Library.Name), ListSortDirection.Ascending));
    }
}
