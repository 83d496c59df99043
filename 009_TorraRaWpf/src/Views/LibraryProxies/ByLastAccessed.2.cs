using System.ComponentModel;
using System.Windows.Data;
using TorraRa.Model;

namespace TorraRa.Wpf.Views.LibraryProxies;

/// <summary>
/// A live view of Library proxies sorted by last accessed, then by name;
/// Sorting will be maintained as the source collection changes
/// </summary>
public class ByLastAccessed : ListCollectionView
{
    public ByLastAccessed() : base(Library.Manager.Proxies)
    {
        // Most recently accessed first; name breaks ties so libraries accessed at the same time
        // still have a defined order.
        this.InitializeLiveSorting(new SortDescription(nameof(Library.LastAccessed), ListSortDirection.Descending),
                                   new SortDescription(nameof(Library.Name), ListSortDirection.Ascending));
    }
}
