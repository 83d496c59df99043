using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Wpf.Views.LibraryProxies;

namespace TorraRa.Wpf.Controls;

public partial class LibrariesList {
    public readonly ListCollectionView ByNameView = new ByName();
    public readonly ListCollectionView ByLastAccessedView = new ByLastAccessed();

    #region Constructor

    public LibrariesList() {
        InitializeComponent();
        // Runs after InitializeComponent so LibrariesListBox exists and the handler applies the
        // saved sort view.
        SortTypeListBox.SelectedIndex = Settings.Current.SortIndexes.AvailableLibraries;
    }

    #endregion

    #region Properties

    public ContextManager<Library, LibraryManager>.ContextProxy SelectedProxy
        => LibrariesListBox.SelectedItem as ContextManager<Library, LibraryManager>.ContextProxy;

    #endregion

    #region Event Handlers

    #region UI Control

    private void SortTypeListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
        // SelectionChanged can fire while InitializeComponent is still building the XAML, before
        // LibrariesListBox is assigned.
        if (LibrariesListBox is null)                    //This happens at beginning
            return;
        Settings.Current.SortIndexes.AvailableLibraries = SortTypeListBox.SelectedIndex;
        // Index 0 sorts by name; any other index sorts by last access.
        LibrariesListBox.ItemsSource = SortTypeListBox.SelectedIndex == 0 ? ByNameView : ByLastAccessedView;
        // Drops the selection made in the previous view so it is not carried into the new
        // ordering.
        LibrariesListBox.ClearSelection();
    }
    
    private void MainListBox_KeyDown(object sender, KeyEventArgs e) {
        // Each handler returns true once it consumes the key, so the first command to respond wins,
        // later ones never see that key, and the key is handled so no binding runs it again.
        e.Handled = CommonCommands.ItemChosen.TryRespondToKeyEvent(e, this, SelectedProxy)
                 || ApplicationCommands.Delete.TryRespondToKeyEvent(e, this, SelectedProxy)
                 || FileCommands.ShowInExplorer.TryRespondToKeyEvent(e, this, SelectedProxy);
    }

    #endregion

    #endregion

}
