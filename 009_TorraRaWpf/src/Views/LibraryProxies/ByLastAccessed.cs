/*
 * View over the shared library proxies, sorted by LastAccessed with the newest first and ties
 * broken by Name ascending.
 */
using TorraRa.Model;
using System.ComponentModel;
using System.Windows.Data;

namespace TorraRa.Wpf.Views.LibraryProxies;


public class ByLastAccessed : ListCollectionView
{
    public ByLastAccessed() : base(LibraryManager.Shared.Proxies)
    {
        this.InitializeLiveSorting(new[]
        {
            new SortDescription("LastAccessed", ListSortDirection.Descending),
            new SortDescription("Name", ListSortDirection.Ascending)
        });
    }
}
