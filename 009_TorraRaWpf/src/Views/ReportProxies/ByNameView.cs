using System.ComponentModel;
using System.Windows.Data;

using TorraRa.Model;

using static TorraRa.Model.Context<TorraRa.Model.Report, TorraRa.Model.ReportManager>;

namespace TorraRa.Wpf.Views.ReportProxies;

/// <summary>
/// Report proxies sorted by name, A to Z.
/// </summary>
public class ByNameView : ListCollectionView
{
    public ByNameView() : base(Manager.Proxies)
    {
        InitializeLiveSorting(new SortDescription(nameof(ContextProxy.Name), ListSortDirection.Ascending));
    }
}
