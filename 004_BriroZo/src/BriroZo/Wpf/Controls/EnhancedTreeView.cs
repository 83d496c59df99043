/*
 * A tree view that raises a bubbling ItemChosen routed event when Enter is pressed while an item
 * is selected, or when a tree item is double-clicked. The event arguments carry the chosen object
 * in Item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls;

public class EnhancedTreeView : TreeView
{
    public EnhancedTreeView() : base()
    {
        base.KeyDown += This_KeyDown;
        base.MouseDoubleClick += This_MouseDoubleClick;
    }

    #region ItemChosen

    public static readonly RoutedEvent ItemChosenEvent = EventManager.RegisterRoutedEvent("ItemChosen", RoutingStrategy.Bubble, typeof(ItemChosenEventHandler), typeof(EnhancedTreeView));

    public event RoutedEventHandler ItemChosen
    {
        add {
            AddHandler(ItemChosenEvent, value); }
        remove {
            RemoveHandler(ItemChosenEvent, value); }
    }

    protected void OnItemChosen(object item)
    {
        ItemChosenEventArgs args = new() { RoutedEvent = ItemChosenEvent, Item = item };
        RaiseEvent(args);
    }

    public delegate void ItemChosenEventHandler(object sender, ItemChosenEventArgs e);

    public class ItemChosenEventArgs : RoutedEventArgs
    {
        public object Item;
    }
    #endregion

    private void This_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter && SelectedItem != null)
        {
            e.Handled = true;
            OnItemChosen(SelectedItem);
        }
    }

    private void This_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        // Double clicks outside any TreeViewItem below this tree are ignored. Otherwise the
        // reported object is SelectedItem, falling back to the clicked container itself only when
        // nothing is selected.
        TreeViewItem? item = (e.OriginalSource as DependencyObject)?.FindAncestorOfType<TreeViewItem>(false, this);
        if (item != null)
        {
            e.Handled = true;
            OnItemChosen(SelectedItem ?? item);
        }
    }
}
