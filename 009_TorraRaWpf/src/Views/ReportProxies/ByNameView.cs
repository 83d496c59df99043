/*
 * Supplies a collection view over the shared report proxies, ordered alphabetically by Name.
 */
using System.ComponentModel;
using System.Windows.Data;

using TorraRa.Model;

using static TorraRa.Model.ContextManager<TorraRa.Model.Report, TorraRa.Model.ReportManager>;

namespace TorraRa.Wpf.Views.ReportProxies;

public class ByNameView : ListCollectionView
{
    public ByNameView() : base(Shared.Proxies)
    {
        this.InitializeLiveSorting(new SortDescription(nameof(ContextProxy.Name), ListSortDirection.Ascending));
    }
}
