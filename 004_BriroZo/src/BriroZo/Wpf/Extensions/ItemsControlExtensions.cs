/*
 * Focuses or scrolls to an item of an ItemsControl through its generated container. Each method
 * first looks up the container and does nothing, or returns false, when there is none. This
 * includes items whose containers have not been generated yet, such as virtualized ones off
 * screen.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Extensions;

public static class ItemsControlExtensions
{
    public static void FocusItem(this ItemsControl itemsControl, object item, bool post = false)
    {
        if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not UIElement container)
        {
            return; // Item not found.
        }
        container.FocusThisOrNext(post);
    }
    
    public static void FocusItemAtIndex(this ItemsControl itemsControl, int index, bool post = false)
    {
        if (itemsControl.ItemContainerGenerator.ContainerFromIndex(index) is not UIElement container)
        {
            return; // Item not found.
        }
        container.FocusThisOrNext(post);
    }
    
    /// <summary>
    /// Returns true whenever the item's container exists, whether the named child or the container
    /// itself was scrolled to.
    /// </summary>
    public static bool ScrollItemIntoView(this ItemsControl itemsControl, object item, string? partName = null)
    {
        if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement container)
        {
            return false; // Item not found.
        }
        
        // If a part name is given but no child with that name is found, the whole container is
        // brought into view instead.
        if (partName is not null)
        {
            // Attempt to bring a child of the container into view instead.
            if (container.FindChildByName(partName) is { } foundChild)
            {
                foundChild.BringIntoView();
                return true;
            }
        }
        container.BringIntoView();
        return true;
    }
}
