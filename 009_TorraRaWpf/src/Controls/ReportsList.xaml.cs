/*
 * Shows the available reports in a list box whose ItemsSource switches between a by-name view and
 * a by-last-accessed view. The choice comes from a sort list box and is saved to
 * Settings.Current.SortIndexes.AvailableReports. Key presses in the list are routed to commands,
 * with the selected proxy as the command parameter.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;
using TorraRa.Wpf.Pages;
using TorraRa.Wpf.Views.ReportProxies;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;

namespace TorraRa.Wpf.Controls
{
    public partial class ReportsList: LayerPanel
    {
        /// <summary>
        /// Each view is created once per instance, and the sort selection only swaps which one is
        /// shown.
        /// </summary>
        public readonly ListCollectionView ByNameView = new ByNameView();
        public readonly ListCollectionView ByLastAccessedView = new ByLastAccessedView();
        
        public ReportsList()
        {
            InitializeComponent();

            SortTypeListBox.SelectedIndex = Settings.Current.SortIndexes.AvailableReports;
        }

        public Model.ReportManager.ContextProxy? SelectedProxy => ReportsListBox.SelectedItem as Model.ReportManager.ContextProxy;

        private void SortTypeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ReportsListBox is null) return; // on initialization

            Settings.Current.SortIndexes.AvailableReports = SortTypeListBox.SelectedIndex;

            // Index 0 selects the by-name view; any other index selects the by-last-accessed view.
            ReportsListBox.ItemsSource = (SortTypeListBox.SelectedIndex == 0) ? ByNameView : ByLastAccessedView;
            // Clears the selection so nothing selected in the previous view carries over.
            ReportsListBox.ClearSelection();
        }

        private void MainListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The key handlers are tried in order; the first one that responds handles the key, so
            // the page's own bindings don't run the command again.
            e.Handled = CommonCommands.ItemChosen.TryRespondToKeyEvent(e, this, SelectedProxy)
                     || ApplicationCommands.Delete.TryRespondToKeyEvent(e, this, SelectedProxy)
                     || FileCommands.ShowInExplorer.TryRespondToKeyEvent(e, this, SelectedProxy);
        }
    }
}
