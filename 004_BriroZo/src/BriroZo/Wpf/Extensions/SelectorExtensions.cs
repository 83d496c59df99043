using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BriroZo.Wpf.Input;

namespace BriroZo.Wpf.Extensions;

public static class SelectorExtensions
{
    /// <summary>
    ///  If no selection is active (no items are selected, or
    ///  <see cref="Selector.SelectedIndex"/> is -1) and any items are
    ///  present in the <see cref="Selector.Items"/> collection, then the
    ///  first item of the given <paramref name="selector"/> will become selected.
    /// </summary>
    public static void EnsureSelection(this Selector selector, bool focusSelection = false)
    {
        // An existing selection is kept, and the first item is chosen only when nothing is
        // selected.
        if (selector.Items.Count > 0 && selector.SelectedIndex == -1)
        {
            selector.SelectedIndex = 0;
        }
        // Focus is applied even when the selector is empty and nothing was selected.
        if (focusSelection)
        {
            selector.FocusSelectionIfAny();
        }
    }

    /// <exception cref="ArgumentOutOfRangeException">The given <paramref name="item"/> is not present
    /// in the <see cref="Selector"/>'s <see cref="Selector.Items"/> collection.</exception>
    public static void SelectAndFocusItem(this Selector selector, object? item)
    {
        int index = selector.Items.IndexOf(item);
        // A null item gives index -1, which clears the selection; only a non-null item missing
        // from Items throws.
        if (index == -1 && item is not null)
        {
            throw new ArgumentOutOfRangeException(nameof(item));
        }
        selector.SelectedIndex = index;
        selector.FocusSelectionIfAny();
    }

    public static void FocusSelectionIfAny(this Selector selector)
    {
        // Layout runs first so containers exist before ContainerFromItem is called below.
        selector.UpdateLayout();
        // Without a selection the first item is focused instead, and with no items at all the
        // selector or the next element gets focus.
        var item = selector.SelectedItem ?? selector.Items.OfType<object>().FirstOrDefault();
        if (item is null)
        {
            selector.FocusThisOrNext(post: true);
            return;
        }
        // A ListBox with several selected items that already has keyboard focus keeps its focus.
        if (selector is ListBox lb)
        {
            bool multiSelect = lb.SelectedItems.Count > 1;
            if (multiSelect && lb.IsKeyboardFocusWithin)
            {
                return;
            }
            // Scrolling realizes a virtualized item so its container can be found below.
            lb.ScrollIntoView(item);
        }
        // Focus the item if it's on the UI.
        if (selector.ItemContainerGenerator.ContainerFromItem(item) is IInputElement container)
        {
            container.FocusFirst(post: true);
        }
        else
        {
            selector.Focus();
        }
    }
    
    public static void ClearSelection(this Selector selector)
    {
        // An index of -1 means no selection in WPF selectors.
        selector.SelectedIndex = -1;
    }
}
