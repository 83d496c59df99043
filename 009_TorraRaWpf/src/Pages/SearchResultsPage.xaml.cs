/*
 * Shows hierarchical search results as an indented, fully expanded tree on one tab and as a flat
 * list on another. From either view the user can jump to an item or toggle a narrative's
 * inclusion. The controls are filled on first load, and the grid layout is restored on
 * construction and saved on close. Every jump and toggle path reads SelectedContextItem, which
 * takes the selection from whichever tab is showing.
 */
using BriroZo.Core.Search;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.Pages;

public partial class SearchResultsPage
{
    #region Properties

    /// <summary>
    /// The default, SearchResults, collapses whatever ConvertModeToVisibility is bound to; only
    /// ShowIncluded makes it visible.
    /// </summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.Register(
        "Mode",
        typeof(SearchResultsMode),
        typeof(SearchResultsPage),
        new FrameworkPropertyMetadata(SearchResultsMode.SearchResults));

    public enum SearchResultsMode { SearchResults, ShowIncluded }

    private HierarchicalSearch<ContextItem>.Results SearchResults { get; }
    private TreeListViewModel TreeListViewModel { get; }
    private JumpToDelegate JumpToDelegate { get; }

    public SearchResultsMode Mode
    {
        get => (SearchResultsMode)GetValue(ModeProperty);
        set => SetValue(ModeProperty, value);
    }

    private object? ConvertModeToVisibility(object value)
    {
        var mode = (SearchResultsMode)value;
        return mode == SearchResultsMode.ShowIncluded ? Visibility.Visible : Visibility.Collapsed;
    }

    private object IndentConverter(object value)
    {
        var result = (HierarchicalSearch<ContextItem>.Result)value;
        // Indents 20 units per level, so a result at Depth 3 gets a left margin of 60.
        return new Thickness(result.Depth * 20, 0, 0, 0);
    }

    private object ExpanderVisibility(object value)
    {
        // Hidden rather than Collapsed keeps the expander's space, so leaf rows line up with rows
        // that have children.
        return ((HierarchicalSearch<ContextItem>.Result)value).Children.Count != 0 ? Visibility.Visible : Visibility.Hidden;
    }

    /// <summary>
    /// Runs on the tunnelling press; elements whose DataContext is not a Narrative are ignored.
    /// The press is handled, so the checkbox does not toggle itself over its one-way binding.
    /// </summary>
    private void NarrativeCheckBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is FrameworkElement fe && fe.DataContext is Narrative narrative)
        {
            narrative.IsIncluded = !narrative.IsIncluded;
            e.Handled = true;
        }
    }

    #endregion

    #region Constructors

    public SearchResultsPage(
        Context context,
        string title,
        HierarchicalSearch<ContextItem>.Results searchResults,
        JumpToDelegate jumpToDelegate)
        : base(context)
    {
        // The tree is expanded up front, so every result shows when the page first loads.
        SearchResults = searchResults;
        JumpToDelegate = jumpToDelegate;
        TreeListViewModel = new TreeListViewModel(SearchResults.HierarchicalResults);
        TreeListViewModel.ExpandAll();

        InitializeComponent();
        InitializeCommands();

        PageBanner.Title = title;
        // The n0 format adds group separators and drops decimals; in an English culture 12345
        // shows as (12,345 items searched).
        PageBanner.Subtitle = $"({SearchResults.SearchedItemCount:n0} items searched)";

        // Items are assigned on Loaded rather than here. The handler detaches itself, so a later
        // Loaded does not reset the selection.
        Loaded += SearchResultsViewer_Loaded;
        // Restores the grid layout saved under the name SearchResultsPage; PreClose saves it back.
        Settings.Current.LayoutDefinitions.Initialize(nameof(SearchResultsPage), MainLayoutGrid);
    }

    #endregion

    #region Commands

    private void InitializeCommands()
    {
        // ItemChosen shares JumpTo_CanExecute, so both are disabled while the page is dirty or
        // nothing is selected.
        CommandBindings
            .Add(CommonCommands.JumpTo, JumpTo_Executed, JumpTo_CanExecute)
            .Add(CommonCommands.ItemChosen, ItemChosen_Executed, JumpTo_CanExecute)
            .Add(CommonCommands.ToggleItem, ToggleItem_Executed, ToggleItem_CanExecute);
    }

    /// <summary>
    /// Jumps to the item passed as the command parameter, not the current selection. A parameter
    /// that is not a ContextItem is ignored, but the command is still marked handled.
    /// </summary>
    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is ContextItem item)
            JumpTo_Worker(item);
    }

    private void JumpTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = !IsDirty && SelectedContextItem != null;
    }

    private void JumpTo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (SelectedContextItem != null)
            JumpTo_Worker(SelectedContextItem);
    }

    /// <summary>
    /// The page closes before the delegate runs; with a null delegate the page just closes.
    /// </summary>
    private void JumpTo_Worker(ContextItem contextItem)
    {
        ClosePage();
        JumpToDelegate?.Invoke(contextItem);
    }

    private void ToggleItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Only narratives can be toggled; other item types and an empty selection disable the
        // command.
        e.CanExecute = SelectedContextItem is Narrative;
    }

    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (SelectedContextItem is Narrative narrative)
            narrative.IsIncluded = !narrative.IsIncluded;
    }

    #endregion

    #region Events

    private void SearchResultsViewer_Loaded(object sender, RoutedEventArgs e)
    {
        Loaded -= SearchResultsViewer_Loaded;

        MainTreeList.ItemsSource = TreeListViewModel;
        // Selecting the first row gives SelectedContextItem a value, so JumpTo is available
        // straight away.
        if (MainTreeList.HasItems) MainTreeList.SelectedIndex = 0;

        var results = SearchResults;
        MainListBox.ItemsSource = results;
        if (MainListBox.HasItems) MainListBox.SelectedIndex = 0;
    }

    private void ExpandCollapseButton_Click(object sender, RoutedEventArgs e)
    {
        if (sender == ExpandAllButton)
            TreeListViewModel.ExpandAll();
        else
            TreeListViewModel.CollapseAll();
    }

    /// <summary>
    /// Like the JumpTo command, this path does nothing while IsDirty is set.
    /// </summary>
    private void Item_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (!IsDirty && SelectedContextItem != null)
            JumpTo_Worker(SelectedContextItem);
    }

    private void MainTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UpdateActiveItems();
    }

    #endregion

    #region UI

    /// <summary>
    /// Update the ActiveItems view. How it gets updated depends on the current tab.
    /// </summary>
    private void UpdateActiveItems()
    {
        if (MainTabControl.SelectedItem == HierarchyTabItem)
        {
            // Tree rows wrap search results, so each one is unwrapped twice (d.Item.Item) through
            // dynamic. Entries that do not yield a ContextItem are dropped.
            var selectedItems = MainTreeList.SelectedItems.OfType<dynamic>().Select(d => d.Item.Item).OfType<ContextItem>();
            SetActiveItems(selectedItems);
        }
        else if (MainTabControl.SelectedItem == ListTabItem)
        {
            var selectedItems = MainListBox.SelectedItems.OfType<ContextItem>();
            SetActiveItems(selectedItems);
        }
    }

    private ContextItem? SelectedContextItem
    {
        get
        {
            // On the tree tab the row is unwrapped to its search Result and then to that result's
            // item; a type mismatch at either step gives null.
            if (MainTabControl.SelectedItem == HierarchyTabItem)
            {
                var result = MainTreeList.SelectedItem as TreeListItemViewModel;
                return (result?.Item as HierarchicalSearch<ContextItem>.Result)?.Item;
            }
            else if (MainTabControl.SelectedItem == ListTabItem)
            {
                return MainListBox.SelectedItem as ContextItem;
            }

            // Any other tab has no selection, so JumpTo and ToggleItem stay disabled.
            return null;
        }
    }

    /// <summary>
    /// Save the window layout.
    /// </summary>
    protected override void PreClose()
    {
        Settings.Current.LayoutDefinitions.Save(MainLayoutGrid);
        base.PreClose();
    }

    #endregion
}
