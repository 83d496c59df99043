/*
 * Supplies a collection view over the shared report proxies, ordered by LastAccessed newest first,
 * with Name ascending breaking ties between proxies accessed at the same time.
 */
using System.ComponentModel;
using System.Windows.Data;

using TorraRa.Model;

using static TorraRa.Model.ContextManager<TorraRa.Model.Report, TorraRa.Model.ReportManager>;

namespace TorraRa.Wpf.Views.ReportProxies;

public class ByLastAccessedView : ListCollectionView
{
    public ByLastAccessedView() : base(Shared.Proxies)
    {
        this.InitializeLiveSorting(new SortDescription(nameof(ContextProxy.LastAccessed), ListSortDirection.Descending),
                              new SortDescription(nameof(ContextProxy.Name), ListSortDirection.Ascending));
    }
}
