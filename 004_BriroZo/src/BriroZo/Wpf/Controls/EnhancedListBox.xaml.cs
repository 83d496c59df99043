/*
 * Extends ListBox so that a key accepted by the ItemChosen command, or a double click on an item,
 * "chooses" items. It raises a tunnelling PreviewItemChosen and then a bubbling ItemChosen, both
 * carrying a primary item and a list of items. A handled preview cancels the second event, and
 * Single mode suppresses both events when more than one item would be chosen. ToggleSelection
 * flips the check state of the selected items that are checkable.
 */
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Extensions;

namespace BriroZo.Wpf.Controls;

public class EnhancedListBox : ListBox, ISupportsToggleSelection
{
  public static RoutedEvent PreviewItemChosenEvent = EventManager.RegisterRoutedEvent(nameof(PreviewItemChosen), RoutingStrategy.Tunnel, typeof(PreviewItemChosenEventHandler), typeof(EnhancedListBox));
  public event PreviewItemChosenEventHandler PreviewItemChosen
  {
    add => AddHandler(PreviewItemChosenEvent, value);
    remove => RemoveHandler(PreviewItemChosenEvent, value);
  }

  public static RoutedEvent ItemChosenEvent = EventManager.RegisterRoutedEvent(nameof(ItemChosen), RoutingStrategy.Bubble, typeof(ItemChosenEventHandler), typeof(EnhancedListBox));
  public event ItemChosenEventHandler ItemChosen
  {
    add => AddHandler(ItemChosenEvent, value);
    remove => RemoveHandler(ItemChosenEvent, value);
  }

  public ChooseItemModeEnum ChooseItemMode { get; set; } = ChooseItemModeEnum.Multi;

  public EnhancedListBox()
  {
    KeyDown += This_KeyDown;
    MouseDoubleClick += This_MouseDoubleClick;
  }

  public void ToggleSelection()
  {
    // Only selected items that implement ICheckable take part. If every one is checked, all are
    // unchecked; otherwise all are checked. For example, two checked and one unchecked become
    // three checked. An empty set changes nothing.
    var items = SelectedItems.OfType<ICheckable>();
    var allChecked = items.All(item => item.IsChecked);
    foreach (var item in items)
    {
      item.IsChecked = !allChecked;
    }
    this.FocusSelectionIfAny();
  }

  private void This_KeyDown(object sender, KeyEventArgs e)
  {
    if (CommonCommands.ItemChosen.CanRespondToKeyEvent(e))
    {
      e.Handled = true;
      ChooseSelectedItems();
    }
  }

  private object ItemFromOriginalSource(object originalSource)
  {
    if (originalSource is not DependencyObject dependencyObject) return null;

    // Searches upward for the enclosing ListBoxItem without going past this list. A click on empty
    // space or chrome gives null, and the double click is then ignored.
    var container = dependencyObject.FindAncestorOfType<ListBoxItem>(includeSelf: false, searchBeyond: this);
    if (container == null) return null;

    return ItemContainerGenerator.ItemFromContainer(container);
  }

  private void This_MouseDoubleClick(object sender, MouseButtonEventArgs e)
  {
    var item = ItemFromOriginalSource(e.OriginalSource);
    if (item == null) return;

    e.Handled = true;

    // Double clicking an item that is part of the selection chooses the whole selection. Otherwise
    // only a list built from the clicked item is chosen, and the selection is not used.
    var items = SelectedItems.Contains(item) ? SelectedItems : item.AsEnumerable().ToList();

    ProcessItemChosenEvents(item, items);
  }

  public void ChooseSelectedItems()
  {
    // SelectedItem is the first selected item. With nothing selected, both events are still raised
    // with a null item and an empty list.
    ProcessItemChosenEvents(SelectedItem, SelectedItems);
  }

  private void ProcessItemChosenEvents(object item, IList items)
  {
    // An item count above one is rejected silently in Single mode; no event is raised at all.
    if (ChooseItemMode == ChooseItemModeEnum.Single && items.Count > 1)
    {
      //  Single mode does not allow choosing several items at once.
      return;
    }

    var previewEventArgs = new PreviewItemChosenEventArgs(item, items);
    OnPreviewItemChosen(previewEventArgs);
    // A handler on the tunnelling preview can veto the choice before any bubbling ItemChosen
    // handler sees it.
    if (previewEventArgs.Handled) return;

    var eventArgs = new ItemChosenEventArgs(item, items)
    {
      Handled = previewEventArgs.Handled,
    };
    OnItemChosen(eventArgs);
  }

  protected virtual void OnPreviewItemChosen(PreviewItemChosenEventArgs e)
  {
    RaiseEvent(e);
  }

  protected virtual void OnItemChosen(ItemChosenEventArgs e)
  {
    RaiseEvent(e);
  }

  public enum ChooseItemModeEnum
  {
    Single,
    Multi,
  }

  public class PreviewItemChosenEventArgs : RoutedEventArgs
  {
    public readonly object Item;
    public readonly IList Items;

    public PreviewItemChosenEventArgs(object item, IList items)
      : base(PreviewItemChosenEvent)
    {
      Item = item;
      Items = items;
    }
  } // PreviewItemChosenEventArgs

  public delegate void PreviewItemChosenEventHandler(object sender, PreviewItemChosenEventArgs e);

  public class ItemChosenEventArgs : RoutedEventArgs
  {
    public readonly object Item;
    public readonly IList Items;

    public ItemChosenEventArgs(object item, IList items)
      : base(ItemChosenEvent)
    {
      Item = item;
      Items = items;
    }
  } // ItemChosenEventArgs

  public delegate void ItemChosenEventHandler(object sender, ItemChosenEventArgs e);
} // EnhancedListBox
