/*
 * Event handlers for the hierarchy list box template. They pass context menu preparation and
 * right-click selection clearing to the enclosing HierarchyListBox.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.Themes.Controls
{
    public partial class HierarchyListBoxTemplate
    {
        private void Shared_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            if (sender is not FrameworkElement fe) return;
            
            HierarchyListBox? hierarchyListBox = fe.FindAncestorOfType<HierarchyListBox>();
            hierarchyListBox?.PrepContextMenuItems(fe);
        }

        private void ScrollViewer_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is not FrameworkElement fe) return;
            
            // As a preview handler, this clears the selection before the elements under the
            // pointer receive the right click.
            HierarchyListBox hierarchyListBox = fe.FindAncestorOfType<HierarchyListBox>()!;
            hierarchyListBox.ClearSelection();
        }
    }
}
