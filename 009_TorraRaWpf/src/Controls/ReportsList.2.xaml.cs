/*
 * Shows the available reports in one of two sorted collection views. A sort selector picks the
 * view, and its index is saved in Settings. Keys pressed in the list are routed to item commands
 * for the selected report proxy.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;


using TorraRa.Wpf.Views.ReportProxies;
using TorraRa.Model;

using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Commands;

namespace TorraRa.Wpf.Controls;

public partial class ReportsList : LayerPanel
{
	public readonly ListCollectionView ByNameView         = new ByNameView( );
	public readonly ListCollectionView ByLastAccessedView = new ByLastAccessedView( );

	public ReportsList( )
	{
		InitializeComponent( );

		// This runs after InitializeComponent, so a change in the selection raises
		// SortTypeListBox_SelectionChanged, which fills the list.
		SortTypeListBox.SelectedIndex = Settings.Current.SortIndexes.AvailableReports;
	}

	public ReportManager.ContextProxy SelectedProxy { get => this.ReportsListBox.SelectedItem as ReportManager.ContextProxy; }

	#region Event Handlers

	private void SortTypeListBox_SelectionChanged( object sender, SelectionChangedEventArgs e )
	{
		// The guard covers the handler running before ReportsListBox has been created.
		if( this.ReportsListBox == null ) return;

		Settings.Current.SortIndexes.AvailableReports = SortTypeListBox.SelectedIndex;


		// Index 0 picks the by-name view; any other index picks the last-accessed view.
		this.ReportsListBox.ItemsSource = SortTypeListBox.SelectedIndex == 0 ? ByNameView : ByLastAccessedView;
		this.ReportsListBox.ClearSelection( );
	}

	private void MainListBox_KeyDown( object sender, KeyEventArgs e )
	{
		// Each command gets the key in turn, and the first one that responds ends the chain.
		if( CommonCommands.ItemChosen.TryRespondToKeyEvent( e, this, this.SelectedProxy )
		||  ApplicationCommands.Delete.TryRespondToKeyEvent( e, this, this.SelectedProxy )
		||  FileCommands.ShowInExplorer.TryRespondToKeyEvent( e, this, this.SelectedProxy ) )
		{
			return;
		}
	}

	#endregion
}
