/*
 * Extends TreeView so that Enter on a selected node, or a double click inside a TreeViewItem,
 * raises a bubbling ItemChosen event carrying the chosen item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls;

public partial class EnhancedTreeView : TreeView
{
  public static readonly RoutedEvent ItemChosenEvent = EventManager.RegisterRoutedEvent(nameof(ItemChosen), RoutingStrategy.Bubble, typeof(ItemChosenEventHandler), typeof(EnhancedTreeView));
  public event RoutedEventHandler ItemChosen
  {
    add => AddHandler(ItemChosenEvent, value);
    remove => RemoveHandler(ItemChosenEvent, value);
  }

  public EnhancedTreeView()
  {
    KeyDown += This_KeyDown;
    MouseDoubleClick += This_MouseDoubleClick;
  }

  private void This_KeyDown(object sender, KeyEventArgs e)
  {
    if (e.Key == Key.Return && SelectedItem != null)
    {
      e.Handled = true;
      OnItemChosen(SelectedItem);
    }
  }

  private void This_MouseDoubleClick(object sender, MouseButtonEventArgs e)
  {
    // A double click outside any TreeViewItem in this tree does nothing.
    var item = (e.OriginalSource as DependencyObject)?.FindAncestorOfType<TreeViewItem>(includeSelf: false, searchBeyond: this);
    if (item != null)
    {
      e.Handled = true;
      // Reports the selected data item when there is one; otherwise it reports the TreeViewItem
      // container found under the click.
      OnItemChosen(SelectedItem ?? item);
    }
  }

  protected void OnItemChosen(object item)
  {
    var e = new ItemChosenEventArgs(item);
    RaiseEvent(e);
  }

  public delegate void ItemChosenEventHandler(object sender, ItemChosenEventArgs e);

  public partial class ItemChosenEventArgs : RoutedEventArgs
  {
    public readonly object Item;
  } // ItemChosenEventArgs
} // EnhancedTreeView
