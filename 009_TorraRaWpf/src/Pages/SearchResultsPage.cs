/*
 * Shows hierarchical search results two ways, as a tree tab and as a flat list tab, and lets the
 * user jump to a chosen item, which closes the page and hands the item to the caller's delegate.
 * Both views are filled when the page first loads. Whichever tab is active decides what counts as
 * the selected item for commands, double clicks and active-item updates. Narrative results can
 * have their inclusion toggled. The grid layout is restored at construction and saved before
 * closing.
 */
#region

using BriroZo.Core.Search;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorraRa.Wpf.Pages.Base;

#endregion

namespace TorraRa.Wpf.Pages;

/// <summary>
/// Interaction logic for SearchResultsPage.xaml
/// </summary>
public partial class SearchResultsPage
{
    #region Construction

    /// <summary>
    /// The tree view model is built and fully expanded before the controls exist; item sources are
    /// attached later, on Loaded.
    /// </summary>
    public SearchResultsPage(Context context, string title, HierarchicalSearch<ContextItem>.Results searchResults,
                             JumpToDelegate jumpToDelegate)
        : base(context)
    {
        SearchResults = searchResults;
        JumpToDelegate = jumpToDelegate;

        TreeListViewModel = new TreeListViewModel(SearchResults.HierarchicalResults);
        TreeListViewModel.ExpandAll();

        InitializeComponent();
        InitializeCommands();

        PageBanner.Title = title;

        var searchedItemCountText = SearchResults.SearchedItemCount.ToString("n0");
        PageBanner.Subtitle = $"({searchedItemCountText} items searched)";

        Loaded += SearchResultsViewer_Loaded;

        Settings.Current.LayoutDefinitions.Initialize(nameof(SearchResultsPage), MainLayoutGrid);
    }

    private void SearchResultsViewer_Loaded(object sender, RoutedEventArgs e)
    {
        // Unsubscribes first so a later Loaded does not reassign the sources or reset the
        // selection.
        Loaded -= SearchResultsViewer_Loaded;

        MainTreeList.ItemsSource = TreeListViewModel;
        if (MainTreeList.HasItems) MainTreeList.SelectedIndex = 0;

        var results = SearchResults;
        MainListBox.ItemsSource = results;
        if (MainListBox.HasItems) MainListBox.SelectedIndex = 0;
    }

    #endregion

    #region Commands

    private void InitializeCommands()
    {
        // ItemChosen reuses JumpTo's CanExecute, so both are disabled while the page is dirty or
        // nothing is selected.
        CommandBindings
           .Add(CommonCommands.JumpTo, JumpTo_Executed, JumpTo_CanExecute)
           .Add(CommonCommands.ItemChosen, ItemChosen_Executed, JumpTo_CanExecute)
           .Add(CommonCommands.ToggleItem, ToggleItem_Executed, ToggleItem_CanExecute);
    }

    /// <summary>
    /// Tree rows wrap a Result whose Item is the ContextItem, while list rows are ContextItems
    /// themselves; any other tab or selection yields null.
    /// </summary>
    private ContextItem? SelectedContextItem
    {
        get
        {
            if (MainTabControl.SelectedItem == HierarchyTabItem)
            {
                if (MainTreeList.SelectedItem is TreeListItemViewModel tlivm
                 && tlivm.Item is HierarchicalSearch<ContextItem>.Result result) return result.Item;
            }
            else if (MainTabControl.SelectedItem == ListTabItem)
            {
                if (MainListBox.SelectedItem is ContextItem ci) return ci;
            }

            return null;
        }
    }

    #region CommonCommands.ItemChosen

    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        object parameter = e.Parameter;
        // Uses the command parameter, not the current selection; a parameter that is not a
        // ContextItem does nothing.
        if (parameter is ContextItem u) JumpTo_Worker(u);
    }

    #endregion

    #region CommonCommands.JumpTo

    private void JumpTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = !IsDirty && SelectedContextItem != null;
    }

    private void JumpTo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        if (SelectedContextItem != null) JumpTo_Worker(SelectedContextItem);
    }

    private void JumpTo_Worker(ContextItem contextItem)
    {
        // The page closes before the delegate runs, so the jump happens after this page is gone.
        ClosePage();
        JumpToDelegate(contextItem);
    }

    #endregion

    #region CommonCommands.Toggle

    private void ToggleItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Only Narrative items have an inclusion flag to toggle.
        e.CanExecute = SelectedContextItem is Narrative;
    }

    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (SelectedContextItem is Narrative narrative) narrative.IsIncluded = !narrative.IsIncluded;
    }

    #endregion

    #endregion

    #region Properties

    private HierarchicalSearch<ContextItem>.Results SearchResults { get; }
    private TreeListViewModel TreeListViewModel { get; }
    private JumpToDelegate JumpToDelegate { get; }

    public SearchResultsMode Mode
    {
        get => (SearchResultsMode)GetValue(ModeProperty);
        set => SetValue(ModeProperty, value);
    }

    public static readonly DependencyProperty ModeProperty =
        DependencyProperty.Register(nameof(Mode), typeof(SearchResultsMode), typeof(SearchResultsPage),
                                    new FrameworkPropertyMetadata(SearchResultsMode.SearchResults));

    #endregion

    #region Methods

    private object ConvertModeToVisibility(object value)
    {
        var mode = (SearchResultsMode)value;
        // Inclusion controls show only in ShowIncluded mode; the default mode, SearchResults,
        // collapses them.
        return mode == SearchResultsMode.ShowIncluded ? Visibility.Visible : Visibility.Collapsed;
    }

    private object IndentConverter(object value)
    {
        var result = (HierarchicalSearch<ContextItem>.Result)value;
        // Each level indents 20 units: a result at depth 2 gets a left margin of 40.
        return new Thickness(result.Depth * 20, 0, 0, 0);
    }

    private object ExpanderVisibility(object value)
    {
        var result = (HierarchicalSearch<ContextItem>.Result)value;
        // Hidden rather than Collapsed keeps the expander's space, so leaf rows stay aligned with
        // their siblings.
        return result.Children.Count > 0 ? Visibility.Visible : Visibility.Hidden;
    }

    private void NarrativeCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is FrameworkElement fe && fe.DataContext is Narrative n) n.IsIncluded = !n.IsIncluded;
    }

    private void UpdateActiveItems()
    {
        if (MainTabControl.SelectedItem == HierarchyTabItem)
        {
            // Tree selections are read through dynamic as row, then Result, then ContextItem,
            // resolved at runtime; values that are not ContextItems are dropped.
            var contextItems = MainTreeList.SelectedItems.OfType<dynamic>()
                                           .Select(d => d.Item.Item)
                                           .OfType<ContextItem>();
            SetActiveItems(contextItems);
        }
        else if (MainTabControl.SelectedItem == ListTabItem)
        {
            var contextItems = MainListBox.SelectedItems.OfType<ContextItem>();
            SetActiveItems(contextItems);
        }
    }

    private void ExpandCollapseButton_Click(object sender, RoutedEventArgs e)
    {
        // One handler serves both buttons: any sender other than ExpandAllButton collapses the
        // tree.
        if (sender == ExpandAllButton)
            TreeListViewModel.ExpandAll();
        else
            TreeListViewModel.CollapseAll();
    }

    #endregion

    #region EventHandlers

    private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        var contextItem = SelectedContextItem;
        // Applies the same dirty and selection checks as JumpTo_CanExecute, since a double click
        // bypasses the command.
        if (!IsDirty && contextItem != null) JumpTo_Worker(contextItem);
    }

    /// <summary>
    /// Switching tabs re-publishes the selection of the newly shown view.
    /// </summary>
    private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e) =>
        UpdateActiveItems();

    #endregion

    #region Overrides

    protected override void PreClose()
    {
        // Persists the grid layout that the constructor restored, before base closing runs.
        Settings.Current.LayoutDefinitions.Save(MainLayoutGrid);
        base.PreClose();
    }

    #endregion

    #region Nested type: SearchResultsMode

    /// <summary>
    /// Enumerates display modes for the SearchResultsPage.
    /// </summary>
    public enum SearchResultsMode
    {
        SearchResults,
        ShowIncluded
    }

    #endregion
}
