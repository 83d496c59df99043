/*
 * Fluent helpers that append menu items to a ContextMenu and return the same menu.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace BriroZo.Wpf.Extensions;

public static class ContextMenuExtensions
{
    public static ContextMenu With(this ContextMenu contextMenu, params MenuItem[] menuItems)
    {
        contextMenu.Items.AddMany(menuItems);
        return contextMenu;
    }
    
    public static ContextMenu With(this ContextMenu contextMenu, params RoutedUICommand[] commands)
    {
        // Each command gets its own MenuItem; with no Header set, WPF shows the RoutedUICommand's
        // text as the header.
        var menuItems = commands.Select(c => new MenuItem { Command = c });
        contextMenu.Items.AddMany(menuItems);
        return contextMenu;
    }
}
