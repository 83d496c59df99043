/*
 * Code-behind for a panel that lists library proxies, sorted either by name or by last access. A
 * second list box picks the sort. Its index is stored in `Settings` and chooses which collection
 * view feeds the libraries list. Key presses on the libraries list are passed to commands, with
 * the selected proxy as the parameter.
 */
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using TorraRa.Wpf.Views.LibraryProxies;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Commands = BriroZo.Wpf.Commands.CommonCommands;

namespace TorraRa.Wpf.Controls;

public partial class LibrariesList : LayerPanel
{
	#region Fields
	public readonly ListCollectionView ByNameView        = new ByName();
	public readonly ListCollectionView ByLastAccessedView = new ByLastAccessed();
	#endregion

	#region Constructor
	public LibrariesList()
	{
		InitializeComponent();
		// Setting the index raises `SelectionChanged`, which assigns the first `ItemsSource`.
		SortTypeListBox.SelectedIndex = Settings.Current.SortIndexes.AvailableLibraries;
	}
	#endregion

	#region Public properties
	/// <summary>
	/// Gets the selected library proxy from the libraries listbox.
	/// </summary>
	public LibraryManager.ContextProxy SelectedProxy => LibrariesListBox.SelectedItem as LibraryManager.ContextProxy;
	#endregion

	#region Event handlers
	private void SortTypeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// The handler can run before `LibrariesListBox` exists, and returns early in that case.
		if (LibrariesListBox == null) return;
		Settings.Current.SortIndexes.AvailableLibraries = SortTypeListBox.SelectedIndex;
		// Index 0 sorts by name, and any other index sorts by last access.
		LibrariesListBox.ItemsSource = SortTypeListBox.SelectedIndex == 0 ? ByNameView : ByLastAccessedView;
		LibrariesListBox.ClearSelection();
	}

	private void MainListBox_KeyDown(object sender, KeyEventArgs e)
	{
		// The `||` chain stops at the first command that responds to the key. The empty body is
		// intentional.
		if (Commands.ItemChosen.TryRespondToKeyEvent(e, this, SelectedProxy) ||
			ApplicationCommands.Delete.TryRespondToKeyEvent(e, this, SelectedProxy) ||
			FileCommands.ShowInExplorer.TryRespondToKeyEvent(e, this, SelectedProxy))
		{ }
	}
	#endregion
}
