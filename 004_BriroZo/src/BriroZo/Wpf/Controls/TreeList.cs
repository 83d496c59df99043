/*
 * A ListBox that shows the rows of a tree: its ItemsSource is taken to be a TreeListViewModel and
 * its selected items are TreeListItemViewModel objects. The constructor binds the common expand
 * and collapse commands to handlers. Each handler reads the current selection and either changes
 * IsExpanded on the selected view models or acts on the whole tree through the cached
 * TreeListViewModel. Every item container is a TreeListItem that holds a reference back to this
 * list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BriroZo.Wpf.Commands;
using System;


namespace BriroZo.Wpf.Controls;

public class TreeList : ListBox
{

	private void InitializeCommands()
	{

		this.CommandBindings
			.Add(CommonCommands.Expand, Expand_Executed, Expand_CanExecute)
			.Add(CommonCommands.ExpandAll, ExpandAll_Executed, ExpandAll_CanExecute)
			.Add(CommonCommands.ExpandAllUnder, ExpandAllUnder_Executed)
			.Add(CommonCommands.Collapse, Collapse_Executed, Collapse_CanExecute)
			.Add(CommonCommands.CollapseAll, CollapseAll_Executed, CollapseAll_CanExecute)
			.Add(CommonCommands.CollapseAllUnder, CollapseAllUnder_Executed);
	}



	#region Expand command

	private void Expand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		var selection = this.SelectedItemViewModels;
		// With one selected row the command is enabled whenever that row has children, even if it
		// is already expanded, because running it then moves to the first child. With no row or
		// several rows it is enabled only if some selected row is collapsed, so an empty selection
		// gives false.
		e.CanExecute = selection.Count == 1
			? selection[0].HasChildren
			: selection.Any(vm => !vm.IsExpanded);
	}

	private void Expand_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		Expand_Executed();
	}

	private void Expand_Executed()
	{
		var selection = this.SelectedItemViewModels;
		if (selection.Count is 1)
		{
			var viewModel = selection[0];
			if (viewModel.HasChildren)
			{
				// A first press expands the row and a second press selects its first child.
				if (!viewModel.IsExpanded)
				{
					viewModel.IsExpanded = true;
				}
				else
				{
					this.SelectedItemViewModel = viewModel.Children[0];
				}
			}
		}
		else if (selection.Count > 1)
		{
			// Several rows are expanded inside one BatchUpdate call; without a TreeListViewModel
			// nothing happens.
			this.TreeListViewModel?.BatchUpdate(() => selection.ForEach((TreeListItemViewModel vm) => vm.IsExpanded = true));
		}
	}

	#endregion



	#region ExpandAll command

	private void ExpandAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		// A missing TreeListViewModel gives false, so the command stays disabled.
		e.CanExecute = this.TreeListViewModel?.Any(vm => !vm.IsExpanded) ?? false;
	}

	private void ExpandAll_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		this.TreeListViewModel?.ExpandAll();
	}


	#endregion



	#region ExpandAllUnder command

	private void ExpandAllUnder_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		var selection = this.SelectedItemViewModels;
		// Each selected row has its whole subtree expanded, all inside one BatchUpdate call.
		this.TreeListViewModel?.BatchUpdate(() => selection.ForEach(vm => vm.ExpandAll()));
	}

	#endregion



	#region Collapse command

	private void Collapse_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		var selection = this.SelectedItemViewModels;
		// With one selected row the command is enabled for any row with children, expanded or not.
		// A collapsed row then hands the selection to its parent.
		e.CanExecute = selection.Count == 1
			? selection[0].HasChildren
			: selection.Any(vm => vm.IsExpanded);
	}

	private void Collapse_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		Collapse_Executed();
	}

	private void Collapse_Executed()
	{
		var selection = this.SelectedItemViewModels;
		if (selection.Count is 1)
		{
			var viewModel = selection[0];
			// An expanded parent is collapsed first; otherwise the selection moves up to the
			// parent, and a root row keeps its selection.
			if (viewModel.HasChildren && viewModel.IsExpanded)
			{
				viewModel.IsExpanded = false;
			}
			else if (viewModel.Parent is not null)
			{
				this.SelectedItemViewModel = viewModel.Parent;
			}
		}
		else if (selection.Count > 1)
		{
			this.TreeListViewModel?.BatchUpdate(() => selection.ForEach((TreeListItemViewModel vm) => vm.IsExpanded = false));
		}
	}

	#endregion



	#region CollapseAll command

	private void CollapseAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
	{
		e.Handled = true;
		e.CanExecute = this.TreeListViewModel?.Any(vm => vm.IsExpanded) ?? false;
	}

	private void CollapseAll_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		this.TreeListViewModel?.CollapseAll();
	}


	#endregion



	#region CollapseAllUnder command

	private void CollapseAllUnder_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		var selection = this.SelectedItemViewModels;
		this.TreeListViewModel?.BatchUpdate(() => selection.ForEach(vm => vm.CollapseAll()));
	}

	#endregion



	public TreeList()
	{
		this.InitializeCommands();
	}


	protected override void OnItemsSourceChanged(System.Collections.IEnumerable oldValue, System.Collections.IEnumerable newValue)
	{
		// For any source that is not a TreeListViewModel this stores null, which disables the
		// whole-tree commands.
		this.TreeListViewModel = newValue as TreeListViewModel;
		base.OnItemsSourceChanged(oldValue, newValue);
	}

	public TreeListViewModel? TreeListViewModel { get; private set; }

	public bool IsHighlightAlwaysActive
	{
		get => (bool)GetValue(IsHighlightAlwaysActiveProperty);
		set => SetValue(IsHighlightAlwaysActiveProperty, value);
	}

	public static readonly DependencyProperty IsHighlightAlwaysActiveProperty = DependencyProperty.Register("IsHighlightAlwaysActive", typeof(bool), typeof(TreeList), new FrameworkPropertyMetadata(false));

	// ================================================================================ Item container stuff

	protected override bool IsItemItsOwnContainerOverride(object item)
	{
		// Items that are already TreeListItem serve as their own containers but still get TreeList
		// set. This way supplied and generated containers both point back to this list.
		if (item is TreeListItem treeListItem)
		{
			treeListItem.TreeList = this;
			return true;
		}
		else
		{
			return false;
		}
	}

	protected override DependencyObject GetContainerForItemOverride()
	{
		return new TreeListItem
		{
			TreeList = this
		};
	}

	// ================================================================================ Selection stuff

	/// <summary>Safe accessor of the selected item, for cases when SelectionMode is Single.</summary>
	private TreeListItemViewModel? SelectedItemViewModel
	{
		// This gives null when nothing is selected or the selection is another type. The setter
		// goes through SelectAndFocusItem, so selecting a row also moves focus to it.
		get => SelectedItem as TreeListItemViewModel;
		[param: DisallowNull]
		set
		{
			this.SelectAndFocusItem(value);
		}
	}

	/// <summary>Safe accessor of the selected items.</summary>
	public List<TreeListItemViewModel> SelectedItemViewModels
	{
		// Each read builds a new list, so editing that list leaves the selection unchanged; items
		// of other types are dropped.
		get => this.SelectedItems.OfType<TreeListItemViewModel>().ToList();
		set
		{
			this.SetSelectedItems(value);
			this.FocusSelectionIfAny();
		}
	}




}
