/*
 * Keeps the shared report proxy list live-sorted, newest LastAccessed first, and orders proxies
 * with equal LastAccessed values by Name, A to Z.
 */
using System.ComponentModel;
using System.Windows.Data;
using BriroZo.Wpf.Extensions;
using TorraRa.Model;
using TorraRa.Wpf.Views.ReportListItems;

namespace TorraRa.Wpf.Views.ReportProxies;

public class ByLastAccessedView
     : ListCollectionView
  {
    /// <summary>
    /// Live sorting re-sorts a proxy as soon as its LastAccessed or Name changes.
    /// </summary>
    public ByLastAccessedView()
     : base(ReportManager.Shared.Proxies)
        => this.InitializeLiveSorting(
            [
                new SortDescription(
                    nameof(ReportManager.ContextProxy.LastAccessed),
                    ListSortDirection.Descending),
                new SortDescription(
                    nameof(ReportManager.ContextProxy.Name),
                    ListSortDirection.Ascending)
            ]);
  }
