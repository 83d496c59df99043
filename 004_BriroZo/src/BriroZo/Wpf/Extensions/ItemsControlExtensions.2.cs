namespace BriroZo.Wpf.Extensions;

public static class ItemsControlExtensions
{
	public static void FocusItem(this ItemsControl itemsControl, object item, bool post = false)
	{
		// Does nothing when no container has been generated for the item, as happens with
		// virtualized or collapsed containers.
		if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not UIElement uiElement) return;
		uiElement.FocusThisOrNext(post);
	}

	public static void FocusItemAtIndex(this ItemsControl itemsControl, int index, bool post = false)
	{
		if (itemsControl.ItemContainerGenerator.ContainerFromIndex(index) is not UIElement uiElement) return;
		uiElement.FocusThisOrNext(post);
	}

	/// <summary>
	/// Scrolls an item, if it exists in the given <see cref="ItemsControl"/>'s items, into view. If specified, a child
	/// element of specific name may be focused. Because item containers virtualize in and out, especially in
	/// <see cref="TreeView"/>, checking this result is necessary, otherwise an exception may be thrown.
	/// </summary>
	/// <param name="itemsControl">The <see cref="ItemsControl"/> to find the <paramref name="item"/> in.</param>
	/// <param name="item">The object in the <paramref name="itemsControl"/> to bring it to.</param>
	/// <param name="partName">The optional part name to focus.</param>
	/// <returns><c>true</c> if the container was able to be scrolled to.</returns>
	public static bool ScrollItemIntoView(this ItemsControl itemsControl, object item, string? partName = null)
	{
		if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement container)
			return false;

		// If the named part is not found, the container itself is scrolled to instead. Both paths
		// return true.
		if (partName is not null && container.FindChildByName(partName) is { } part)
		{
			part.BringIntoView();
			return true;
		}

		container.BringIntoView();
		return true;
	}
}
