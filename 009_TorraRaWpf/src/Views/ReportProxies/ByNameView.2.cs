/*
 * Keeps the shared report proxy list live-sorted by Name, A to Z, so a renamed report moves to its
 * new place straight away.
 */
using System.ComponentModel;
using System.Windows.Data;
using BriroZo.Wpf.Extensions;
using TorraRa.Model;
using TorraRa.Wpf.Views.ReportListItems;

namespace TorraRa.Wpf.Views.ReportProxies;

public class ByNameView
     : ListCollectionView
  {
    public ByNameView()
     : base(ReportManager.Shared.Proxies)
        => this.InitializeLiveSorting(
        [
            new SortDescription(
                    nameof(ReportManager.ContextProxy.Name),
                    ListSortDirection.Ascending)
        ]);
  }
