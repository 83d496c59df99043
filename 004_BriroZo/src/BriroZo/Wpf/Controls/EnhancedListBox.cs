/*
 * A list box that turns double clicks, and any key press that CommonCommands.ItemChosen accepts,
 * into "item chosen" notifications. It can also flip the checked state of selected checkable
 * items. The key and mouse handlers both go through ProcessItemChosenEvents. That method first
 * applies the ChooseItemMode limit. It then raises a tunnelling PreviewItemChosen event and,
 * unless a handler marks that event handled, a bubbling ItemChosen event carrying the same item
 * and list.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf.Commands;

namespace BriroZo.Wpf.Controls;

public class EnhancedListBox : ListBox, ISupportsToggleSelection
{
    public enum ChooseItemModeEnum
    {
        /// <summary>Items are only chosen when no more than one item is involved.</summary>
        Single,
        /// <summary>Any number of items can be chosen at once.</summary>
        Multi,
    }

    public ChooseItemModeEnum ChooseItemMode { get; set; } = ChooseItemModeEnum.Multi;
    
    public EnhancedListBox()
    {
        base.KeyDown += This_KeyDown;
        base.MouseDoubleClick += This_MouseDoubleClick;
    }

    public void ToggleSelection()
    {
        IEnumerable<ICheckable> items = SelectedItems.OfType<ICheckable>();
        // If every selected checkable item is checked, all are unchecked; otherwise all are
        // checked. For example, two checked and one unchecked give allChecked false, so all three
        // become checked. With no checkable items selected, All returns true and the loop does
        // nothing.
        bool allChecked = items.All(item => item.IsChecked);
        foreach (var item in items)
            item.IsChecked = !allChecked;
        SelectorExtensions.FocusSelectionIfAny(this);
    }

    private void This_KeyDown(object sender, KeyEventArgs e)
    {
        if (CommonCommands.ItemChosen.CanRespondToKeyEvent(e))
        {
            e.Handled = true;
            ChooseSelectedItems();
        }
    }

    /// <summary>
    /// Walks up from the clicked element to the nearest ListBoxItem, searching no higher than this
    /// control. It returns null when the click is not inside an item container, so such double
    /// clicks are left unhandled.
    /// </summary>
    private object? ItemFromOriginalSource(object originalSource)
    {
        if (originalSource is not DependencyObject source)
            return null;
        if (source.FindAncestorOfType<ListBoxItem>(includeSelf: false, stopAt: this) is not { } container)
            return null;
        return ItemContainerGenerator.ItemFromContainer(container);
    }

    private void This_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        object item = ItemFromOriginalSource(e.OriginalSource);
        if (item == null)
            return;

        e.Handled = true;

        // A double click on a selected item reports the whole selection. A double click on an
        // unselected item reports just that item, wrapped in a one-element list.
        IList items = SelectedItems.Contains(item) ? SelectedItems : item.AsEnumerable().ToList();
        ProcessItemChosenEvents(item, items);
    }

    /// <summary>
    /// With nothing selected this still raises the events, with a null Item and an empty list,
    /// because a count of 0 passes the Single-mode check.
    /// </summary>
    public void ChooseSelectedItems() => ProcessItemChosenEvents(SelectedItem, SelectedItems);

    private void ProcessItemChosenEvents(object item, IList items)
    {
        // In Single mode a choice involving two or more items is dropped without raising either
        // event; counts of 0 or 1 go through.
        if (ChooseItemMode == ChooseItemModeEnum.Single && items.Count > 1)
            return;

        var previewArgs = new PreviewItemChosenEventArgs(item, items);
        OnPreviewItemChosen(previewArgs);
        if (previewArgs.Handled)
            return;

        // Handled is always false at this point, since a handled preview returns above, so
        // ItemChosen always starts unhandled.
        var args = new ItemChosenEventArgs(item, items) { Handled = previewArgs.Handled };
        OnItemChosen(args);
    }

    #region Events

    #region ChoosingItem
    /// <summary>
    /// Occurs before <see cref="ItemChosen"/>. Set Handled = true to prevent <see cref="ItemChosen"/> from being raised.
    /// </summary>
    public static RoutedEvent PreviewItemChosenEvent = EventManager.RegisterRoutedEvent("PreviewItemChosen", RoutingStrategy.Tunnel, typeof(PreviewItemChosenEventHandler), typeof(EnhancedListBox));

    public event PreviewItemChosenEventHandler PreviewItemChosen
    {
        add => AddHandler(PreviewItemChosenEvent, value);
        remove => RemoveHandler(PreviewItemChosenEvent, value);
    }

    public delegate void PreviewItemChosenEventHandler(object sender, PreviewItemChosenEventArgs e);

    public class PreviewItemChosenEventArgs : RoutedEventArgs
    {
        public readonly object Item;
        public readonly IList Items;

        public PreviewItemChosenEventArgs(object item, IList items) : base(PreviewItemChosenEvent)
        {
            Item = item;
            Items = items;
        }
    }

    protected virtual void OnPreviewItemChosen(PreviewItemChosenEventArgs e)
    {
        RaiseEvent(e);
    }

    /// <summary>
    /// <para>Occurs when the item (or items) has been chosen via keyboard shortcut or double click.
    /// </para>
    /// </summary>
    public static RoutedEvent ItemChosenEvent = EventManager.RegisterRoutedEvent("ItemChosen", RoutingStrategy.Bubble, typeof(ItemChosenEventHandler), typeof(EnhancedListBox));

    public event ItemChosenEventHandler ItemChosen
    {
        add => AddHandler(ItemChosenEvent, value);
        remove => RemoveHandler(ItemChosenEvent, value);
    }

    public delegate void ItemChosenEventHandler(object sender, ItemChosenEventArgs e);

    public class ItemChosenEventArgs : RoutedEventArgs
    {
        public readonly object Item;
        public readonly IList Items;

        public ItemChosenEventArgs(object item, IList items) : base(ItemChosenEvent)
        {
            Item = item;
            Items = items;
        }
    }

    protected virtual void OnItemChosen(ItemChosenEventArgs e)
    {
        RaiseEvent(e);
    }
    #endregion
    #endregion
}
