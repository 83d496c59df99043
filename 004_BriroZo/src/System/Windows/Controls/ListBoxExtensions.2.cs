/*
 * Shrinks a list box's selection to its primary SelectedItem, removing every other selected item.
 */
namespace System.Windows.Controls
{
	public static class ListBoxExtensions
	{
		public static void RemoveMultiSelection(this ListBox listBox)
		{
			var itemsToRemove = listBox.SelectedItems
				.OfType<object>()
				.Where(item => item != listBox.SelectedItem);

			listBox.SelectedItems.RemoveMany(itemsToRemove);
		}
	}
}
