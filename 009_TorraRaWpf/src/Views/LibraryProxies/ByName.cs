/*
 * View over the shared library proxies, sorted by Name ascending through the same live-sorting
 * setup.
 */
using TorraRa.Model;
using System.ComponentModel;
using System.Windows.Data;

namespace TorraRa.Wpf.Views.LibraryProxies;


public class ByName : ListCollectionView
{
    public ByName() : base(LibraryManager.Shared.Proxies)
    {
        this.InitializeLiveSorting(new[]
        {
            new SortDescription("Name", ListSortDirection.Ascending)
        });
    }
}
