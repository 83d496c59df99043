/*
 * Reduces a multi-selection to the list box's primary SelectedItem by removing every other
 * selected item.
 */
using System.Linq;
using BriroZo.Wpf;

namespace System.Windows.Controls;

public static class ListBoxExtensions
{
    public static void RemoveMultiSelection(this ListBox listBox)
    {
        var itemsToUnselect = listBox.SelectedItems.OfType<object>().Where(item => item != listBox.SelectedItem);
        listBox.SelectedItems.RemoveMany(itemsToUnselect);
    }
}
