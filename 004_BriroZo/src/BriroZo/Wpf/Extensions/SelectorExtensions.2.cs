using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.Extensions;

public static class SelectorExtensions
{
	public static void EnsureSelection(this Selector selector, bool focusSelection = false)
	{
		// Picks the first item only when nothing is selected; an existing selection is left as is.
		if (selector.Items.Count > 0 && selector.SelectedIndex == -1)
			selector.SelectedIndex = 0;

		if (focusSelection)
			selector.FocusSelectionIfAny();
	}

	public static void SelectAndFocusItem(this Selector selector, object item)
	{
		int index = selector.Items.IndexOf(item);
		// A null item gives index -1 and clears the selection. A non-null item that is missing
		// throws.
		if (index == -1 && item is not null)
			throw new ArgumentOutOfRangeException(nameof(item));

		selector.SelectedIndex = index;
		selector.FocusSelectionIfAny();
	}

	public static void FocusSelectionIfAny(this Selector selector)
	{
		// Brings the item containers up to date before ContainerFromItem is asked for one.
		selector.UpdateLayout();

		// With no selection, the first item's container is focused without selecting it.
		object? selection = selector.SelectedItem ?? selector.Items.OfType<object>().FirstOrDefault();
		if (selection is null)
		{
			// Fallback to the Selector itself
			selector.FocusThisOrNext(post: true);
			return;
		}

		if (selector is ListBox lb)
		{
			// Special case that is absolutely necessary for multi-selection in a ListBox to be useful, which avoid
			// focusing if the ListBox is already focused since additional scrolling is useful for quick keyboard
			// multi-selection.
			if (lb.SelectedItems.Count > 1 && lb.IsKeyboardFocusWithin)
				return;

			// Basic scrollability
			lb.ScrollIntoView(selection);
		}

		IInputElement? toFocus = selector.ItemContainerGenerator.ContainerFromItem(selection) as IInputElement;
		// Falls back to the selector itself when the item has no generated container.
		if (toFocus is not null)
			toFocus.FocusFirst(true);
		else
			selector.Focus();
	}

	public static void ClearSelection(this Selector selector) => selector.SelectedIndex = -1;
}
