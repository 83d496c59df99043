/*
 * Fills a context menu with items in place and returns that same menu for chaining.
 */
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
		// Each command becomes a MenuItem bound to it, and the MenuItem takes its header from the
		// command's Text.
		IEnumerable<MenuItem> items = from c in commands select new MenuItem { Command = c };
		contextMenu.Items.AddMany(items);
		return contextMenu;
	}
}
