/*
 * Extends ListBox with expand and collapse commands over a TreeListViewModel, which is captured
 * whenever ItemsSource changes. The constructor binds each command to a handler pair. Expand and
 * Collapse act on the current selection. With one item selected they toggle it or move the
 * selection to a child or parent. With several selected they set IsExpanded on each item inside
 * one BatchUpdate. The All variants act on the whole model. Containers are TreeListItems that hold
 * a reference back to this list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Commands;

namespace BriroZo.Wpf.Controls;

public class TreeList : ListBox
{
    #region Command Handling
    /// <summary>
    /// The ExpandAllUnder and CollapseAllUnder bindings have no CanExecute handler, so they are not
    /// gated on the selection.
    /// </summary>
    void InitializeCommands()
    {
        /* Expand */

        _ = CommandBindings.Add(CommonCommands.Expand,
            Expand_Executed, Expand_CanExecute)
            .Add(CommonCommands.ExpandAll,
            ExpandAll_Executed, ExpandAll_CanExecute)
            .Add(CommonCommands.ExpandAllUnder,
            ExpandAllUnder_Executed)

            /* Collapse */

            .Add(CommonCommands.Collapse,
            Collapse_Executed, Collapse_CanExecute)
            .Add(CommonCommands.CollapseAll,
            CollapseAll_Executed, CollapseAll_CanExecute)
            .Add(CommonCommands.CollapseAllUnder,
            CollapseAllUnder_Executed);

    }

    #region Expand
    /// <summary>
    /// A single item stays enabled even when it is already expanded, because Execute then selects
    /// its first child. An empty selection gives Any() == false, so the command is disabled.
    /// </summary>
    void Expand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {

        e.Handled = true;

        var selectedItems = SelectedItemViewModels;

        // if single item, check IsExtendable
        // of at least one item checked if multi-selected

        e.CanExecute = selectedItems.Count == 1 ?
            selectedItems[0].HasChildren : selectedItems.Any(vm => !vm.IsExpanded);
    }

    void Expand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Expand_Executed();
    }

    void Expand_Executed()
    {
        var selectedItems = SelectedItemViewModels;

        // An empty selection matches neither branch and does nothing.
        if (selectedItems.Count == 1)
        {
            var vm = selectedItems.First();

            if (vm.HasChildren)             // if single item, expand current or if not extendable, select first child
            {
                if (!vm.IsExpanded) vm.IsExpanded = true;
                else SelectedItemViewModel = vm.Children[0];
            }
        }
        else if (selectedItems.Count > 1)
        {
            // if multi-items selected, expand all items at once

            TreeListViewModel?.BatchUpdate(
                action: () => selectedItems.ForEach(
                    vm => vm.IsExpanded = true));
        }
    }
    #endregion

    #region ExpandAll
    void ExpandAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // The command is disabled when no TreeListViewModel is bound.
        e.CanExecute = TreeListViewModel?.Any(vm => !vm.IsExpanded) ?? false;
    }

    void ExpandAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        TreeListViewModel?.ExpandAll(); 
    }

    void ExpandAllUnder_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The selection is read once, before the batch, so changes made during the batch do not
        // alter which items are expanded.
        var selectedItems = SelectedItemViewModels;

        TreeListViewModel?.BatchUpdate(
            action: () => selectedItems.ForEach(
                vm => vm.ExpandAll()));
    }

    #endregion

    #region Collapse
    void Collapse_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        var selectedItems = SelectedItemViewModels;

        // if single item, check IsExpanded
        // of at least one item checked if multi-selected

        e.CanExecute = selectedItems.Count == 1 ?
            selectedItems[0].HasChildren : selectedItems.Any(vm => vm.IsExpanded);
    }
        
    void Collapse_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        Collapse_Executed();
    }

    void Collapse_Executed()
    {
        var selectedItems = SelectedItemViewModels;

        if (selectedItems.Count == 1)
        {
            var vm = selectedItems.First();

            // An expanded parent collapses. A leaf or an already collapsed item instead hands the
            // selection to its parent. A root with nothing to collapse stays as it is.
            if (vm.HasChildren && vm.IsExpanded)    // if single item, collapse current or if not extendable or collapsed, select parent
                vm.IsExpanded = false;
            else if (vm.Parent is not null)
                SelectedItemViewModel = vm.Parent;
        }
        else if (selectedItems.Count > 1)
        {
            // if multi-items selected, collapse all items at once

            TreeListViewModel?.BatchUpdate(
                action: () => selectedItems.ForEach(
                    vm => vm.IsExpanded = false));
        }
    }
    #endregion

    #region CollapseAll
    void CollapseAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = TreeListViewModel?.Any(vm => vm.IsExpanded) ?? false;
    }

    void CollapseAll_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        TreeListViewModel?.CollapseAll();
    }

    void CollapseAllUnder_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var selectedItems = SelectedItemViewModels;

        TreeListViewModel?.BatchUpdate(
            action: () => selectedItems.ForEach(
                vm => vm.CollapseAll()));
    }
    #endregion

    #endregion

    public TreeList()
    {
        InitializeCommands();
    }

	/// <summary>
	/// The model is stored before the base call. It is null for any other collection or for a null
	/// source, which disables every model-based command.
	/// </summary>
	protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
	{
		TreeListViewModel = newValue as TreeListViewModel;
		base.OnItemsSourceChanged(oldValue, newValue);
	}

    public TreeListViewModel? TreeListViewModel { get; private set; }

    public static readonly DependencyProperty IsHighlightAlwaysActiveProperty =
        DependencyProperty.Register(nameof(IsHighlightAlwaysActive), typeof(bool), typeof(TreeList),
            new FrameworkPropertyMetadata(false));
    public bool IsHighlightAlwaysActive
    {
        get => (bool)GetValue(IsHighlightAlwaysActiveProperty);
        set => SetValue(IsHighlightAlwaysActiveProperty, value);
    }


	/// <summary>
	/// Items that are already TreeListItems get no generated container, so their TreeList reference
	/// is set here instead.
	/// </summary>
	protected override bool IsItemItsOwnContainerOverride(object item)
	{
        if (item is TreeListItem tli)
        {
            tli.TreeList = this;
            return true;
        }

        return false;
	}

    protected override DependencyObject GetContainerForItemOverride() =>
        new TreeListItem { TreeList = this };

    #region Selection

    TreeListItemViewModel? SelectedItemViewModel
    {
        get => SelectedItem as TreeListItemViewModel;
        set => this.SelectAndFocusItem(value);
    }

    /// <summary>
    /// Each get builds a new list and drops selected items that are not TreeListItemViewModels.
    /// Each set replaces the selection and then focuses it.
    /// </summary>
    public List<TreeListItemViewModel> SelectedItemViewModels
    {
        get => SelectedItems.OfType<TreeListItemViewModel>().ToList();
        set
        {
            SetSelectedItems(value);
            this.FocusSelectionIfAny();
        }
    }

    #endregion
}
