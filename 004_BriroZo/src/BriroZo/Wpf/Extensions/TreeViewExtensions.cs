/*
 * Selects items in a TreeView through their generated TreeViewItem containers.
 */
using System.Windows.Controls;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Extensions;

public static class TreeViewExtensions
{
    public static void EnsureSelection(this TreeView treeView)
    {
        // An empty tree has nothing to select, so it only takes focus itself.
        if (!treeView.HasItems)
        {
            treeView.Focus();
            return;
        }
        if (treeView.SelectedItem is null)
        {
            var firstItem = (TreeViewItem) treeView.ItemContainerGenerator.ContainerFromIndex(0);
            firstItem.IsSelected = true;
            firstItem.FocusFirst(post: false);
        }
    }

    public static bool DeepSelectItem(this TreeView treeView, object? itemToSelect)
    {
        // Depth-first search that compares items by reference, since both sides are typed object.
        // Items without a generated container are skipped together with everything beneath them.
        bool find(ItemsControl itemsControl)
        {
            foreach (object item in itemsControl.Items)
            {
                if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not TreeViewItem treeItem) continue;
                if (item == itemToSelect)
                {
                    // The search stops at the first match, so only one item is selected.
                    treeItem.IsSelected = true;
                    return true;
                }
                if (find(treeItem))
                {
                    return true;
                }
            }
            return false;
        }
        return find(treeView);
    }
}
