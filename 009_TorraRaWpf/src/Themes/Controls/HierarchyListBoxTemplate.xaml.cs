/*
 * Code-behind for handlers on elements in a HierarchyListBox template. Each handler finds the
 * enclosing HierarchyListBox and delegates to it, and does nothing when there is none.
 */
using TorraRa.Wpf.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.Themes.Controls;


public partial class HierarchyListBoxTemplate : ResourceDictionary
{
    private void Shared_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        if (sender is not FrameworkElement frameworkElement)
            return;

        if (frameworkElement.FindAncestorOfType<HierarchyListBox>() is not HierarchyListBox hierarchyListBox)
            return;

        hierarchyListBox.PrepContextMenuItems(frameworkElement);
    }

    /// <summary>
    /// As a tunnelling preview event, this clears the selection before elements inside the scroll
    /// viewer handle the right-click.
    /// </summary>
    private void ScrollViewer_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        if (sender is not FrameworkElement frameworkElement)
            return;

        if (frameworkElement.FindAncestorOfType<HierarchyListBox>() is not HierarchyListBox hierarchyListBox)
            return;

        hierarchyListBox.ClearSelection();
    }
}
