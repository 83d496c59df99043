namespace BriroZo.Wpf.Extensions;

public static class TreeViewExtensions
{
	public static void EnsureSelection(this TreeView treeView)
	{
		// An empty tree still takes focus itself.
		if (!treeView.HasItems)
		{
			treeView.Focus();
			return;
		}

		// Only the first top-level item is used.
		if (treeView.SelectedItem is null)
		{
			var tvi = (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromIndex(0);
			tvi.IsSelected = true;
			tvi.FocusFirst();
		}
	}

	/// <summary>
	/// Deep-selects an item in a <see cref="TreeView"/>.
	/// </summary>
	/// <param name="treeView">The <see cref="TreeView"/> to select an item in.</param>
	/// <param name="itemToSelect">The object to select in the <paramref name="treeView"/>.</param>
	/// <returns><c>true</c> if the item was found in the <paramref name="treeView"/>'s items; otherwise, <c>false</c>.
	/// </returns>
	public static bool DeepSelectItem(this TreeView treeView, object itemToSelect)
	{
		return SelectIn(treeView);

		// Depth-first through generated containers only. An item without a container is skipped
		// together with its children.
		bool SelectIn(ItemsControl itemsControl)
		{
			foreach (object item in itemsControl.Items)
			{
				if (itemsControl.ItemContainerGenerator.ContainerFromItem(item) is not TreeViewItem tvi)
					continue;

				// Reference comparison; the first match wins.
				if (item == itemToSelect)
				{
					tvi.IsSelected = true;
					return true;
				}

				if (SelectIn(tvi))
					return true;
			}

			return false;
		}
	}
}
