/*
 * Code-behind for a control that lists a bound EstimateItem.Collection and edits it through routed
 * commands: move, add, delete, cut, copy, paste and edit. Assigning EstimateItems moves the
 * collection-changed subscription, sets the list box's ItemsSource and refreshes the empty-list
 * text. Command handlers read the selection through SelectedItems, which returns it in collection
 * order. They then change the collection and call RestoreSelection to reselect and focus the
 * affected items. Space toggles inclusion of the selection, and unhandled mouse wheel events are
 * re-raised on the surrounding scroll viewer.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Wpf.Editors;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// EstimateItemsTable.xaml の相互作用ロジック
/// </summary>
public partial class EstimateItemsTable : UserControl
{
    /// <summary>
    /// The metadata callback passes the old and new values to OnEstimateItemsChanged, which is the
    /// only place that sets the list box's ItemsSource.
    /// </summary>
    public static readonly DependencyProperty EstimateItemsProperty =
        DependencyProperty.Register(nameof(EstimateItems),
                                    typeof(EstimateItem.Collection),
                                    typeof(EstimateItemsTable),
                                    new FrameworkPropertyMetadata((d, e) => ((EstimateItemsTable)d).OnEstimateItemsChanged((EstimateItem.Collection?)e.OldValue, (EstimateItem.Collection?)e.NewValue)));

    public EstimateItemsTable()
    {
        InitializeComponent();
        // The bindings sit on the control itself, so commands routed up from the list box and its
        // rows reach these handlers.
        InitializeCommands();
    }

    public EstimateItem.Collection? EstimateItems
    {
        get => (EstimateItem.Collection?)GetValue(EstimateItemsProperty);
        set => SetValue(EstimateItemsProperty, value);
    }

    #region COMMAND HANDLERS

    private void InitializeCommands()
    {
        CommandBindings.Add(CommonCommands.MoveUp,       MoveUp_Executed,     MoveUp_CanExecute);
        CommandBindings.Add(CommonCommands.MoveDown,     MoveDown_Executed,   MoveDown_CanExecute);
        CommandBindings.Add(ApplicationCommands.New,     New_Executed,        New_CanExecute);
        CommandBindings.Add(ApplicationCommands.Delete,  Delete_Executed,     Delete_CanExecute);
        CommandBindings.Add(ApplicationCommands.Cut,     Cut_Executed,        Cut_CanExecute);
        CommandBindings.Add(ApplicationCommands.Copy,    Copy_Executed,       Copy_CanExecute);
        CommandBindings.Add(ApplicationCommands.Paste,   Paste_Executed,      Paste_CanExecute);
        CommandBindings.Add(CommonCommands.EditItem,     EditItem_Executed,   EditItem_CanExecute);
        CommandBindings.Add(CommonCommands.ItemChosen,   ItemChosen_Executed);
    }

    /// <summary>
    /// Each command that changes the collection checks this; Copy and EditItem do not, since they
    /// only read.
    /// </summary>
    private bool CanModifyCollection => EstimateItems is not null;

    private void MoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        // When no collection is bound, the && short-circuits before EstimateItems is dereferenced.
        e.CanExecute = CanModifyCollection && EstimateItems.CanMoveUp(SelectedItems);
    }

    private void MoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The selection is captured before the move so the same items can be reselected
        // afterwards.
        var selected      = SelectedItems;
        var estimateItems = EstimateItems;
        estimateItems?.MoveUp(selected);
        RestoreSelection(selected);
    }

    private void MoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = CanModifyCollection && EstimateItems.CanMoveDown(SelectedItems);
    }

    private void MoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var selected      = SelectedItems;
        var estimateItems = EstimateItems;
        estimateItems?.MoveDown(selected);
        RestoreSelection(selected);
    }

    private void New_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = CanModifyCollection;
    }

    private void New_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var estimateItems = EstimateItems;
        if (estimateItems is null) return;
        var newItem = new EstimateItem();
        // The new item is added only when the editor returns true; cancelling discards it and
        // leaves the collection unchanged.
        if (EstimateItemEditor.Edit(Window.GetWindow(this), newItem, "Add Item", "Add") != true) return;
        InsertItems(estimateItems, [newItem]);
    }

    private void EditItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = ItemsListBox.SelectedItem is EstimateItem;
    }

    private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (ItemsListBox.SelectedItem is EstimateItem estimateItem) EditItem(estimateItem);
    }

    /// <summary>
    /// Double-click on an item: edit it, unless the click landed on a checkbox.
    /// </summary>
    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.Parameter is not EstimateItem estimateItem) return;
        // Returning without setting Handled lets the event keep routing to other handlers.
        if (e.OriginalSource is DependencyObject source && source.FindAncestorOfType<CheckBox>() is not null) return;
        e.Handled = true;
        EditItem(estimateItem);
    }

    private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = CanModifyCollection && SelectedItems.Count > 0;
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var selected = SelectedItems;
        if (selected.Count == 0) return;
        // A single item is named by its description in the prompt, while several are prompted by
        // count; declining either prompt returns before anything is removed.
        if (!(selected.Count == 1 ? Prompts.Delete("Item", selected[0].Description)
              : Prompts.DeleteMany(selected.Count, "Items"))) return;
        // The loop runs over the separate selected list, so removing items from the collection
        // does not disturb the enumeration.
        foreach (var item in selected) EstimateItems?.Remove(item);
    }

    private void Cut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = CanModifyCollection && SelectedItems.Count > 0;
    }

    private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var selected = SelectedItems;
        if (selected.Count == 0) return;
        // The items go to the clipboard as an EstimateItem[], the same type that Paste_CanExecute
        // and Paste_Executed look for.
        ClipboardHelper.SetData(selected.ToArray());
        foreach (var item in selected) EstimateItems?.Remove(item);
    }

    private void Copy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        // No collection check is needed here, because SelectedItems is already empty when nothing
        // is bound.
        e.CanExecute = SelectedItems.Count > 0;
    }

    private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        
        var selected = SelectedItems.ToArray();
        if (selected.Length == 0) return;
        ClipboardHelper.SetData(selected);
    }

    private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled    = true;
        e.CanExecute = CanModifyCollection && ClipboardHelper.ContainsData<EstimateItem[]>();
    }

    private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var estimateItems = EstimateItems;
        if (estimateItems is null || !ClipboardHelper.TryGetData<EstimateItem[]>(out var pasted) || pasted.Length == 0) return;
        InsertItems(estimateItems, pasted);
    }

    /// <summary>
    /// Inserts new items immediately after the last selected item (or at the end if
    /// nothing is selected), then reselects the inserted items.
    /// </summary>
    private void InsertItems(EstimateItem.Collection estimateItems, EstimateItem[] newItems)
    {
        var selected = SelectedItems;
        // Example: with five items selected at indexes 1 and 3, index becomes 4. Two pasted items
        // then land at 4 and 5, and the old item at 4 moves to 6.
        var index = selected.LastOrDefault() is { } last ? estimateItems.IndexOf(last) + 1 : estimateItems.Count;
        foreach (var item in newItems) estimateItems.Insert(index++, item);
        // Only the inserted items end up selected; the earlier selection is dropped.
        RestoreSelection(newItems.ToList());
    }

    /// <summary>
    /// Restores a (possibly changed) multi-selection after a move, scrolling to and
    /// focusing the first restored item so a keyboard-driven move doesn't lose focus.
    /// </summary>
    private void RestoreSelection(List<EstimateItem> items)
    {
        ItemsListBox.SelectedItems.Clear();
        foreach (var item in items) ItemsListBox.SelectedItems.Add(item);
        if (items.Count == 0) return;
        var first = items[0];
        ItemsListBox.ScrollIntoView(first);
        // UpdateLayout makes the list box build the row just scrolled into view, so
        // ContainerFromItem can find it; if no container is found, focus stays where it was.
        UpdateLayout();
        if (ItemsListBox.ItemContainerGenerator.ContainerFromItem(first) is ListBoxItem container)
            container.Focus();
    }

    #endregion

    private void OnEstimateItemsChanged(EstimateItem.Collection? oldValue, EstimateItem.Collection? newValue)
    {
        // Unsubscribing stops a replaced collection from still refreshing this control's
        // empty-list text.
        if (oldValue is not null) oldValue.CollectionChanged -= EstimateItems_CollectionChanged;
        if (newValue is not null) newValue.CollectionChanged += EstimateItems_CollectionChanged;

        ItemsListBox.ItemsSource = newValue;

        UpdateNoItemsText();
    }

    private void UpdateNoItemsText()
    {
        // The check counts the list box's items, so the text is also shown while no collection is
        // bound.
        NoItemsTextBlock.Visibility = ItemsListBox.Items.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    private void EstimateItems_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        UpdateNoItemsText();
    }

    private List<EstimateItem> SelectedItems
    {
        get
        {
            // A new list is built on each call; with no collection bound it is empty, which
            // disables the selection-based commands.
            if (EstimateItems is not { } estimateItems) return [];
            var selected = ItemsListBox.SelectedItems.OfType<EstimateItem>().ToHashSet();
            // Walking the collection rather than the list box selection gives collection order
            // whatever the click order. For example, selecting item 3 and then item 1 yields [1,
            // 3], which is what InsertItems relies on when it takes the last item.
            return estimateItems.Where(selected.Contains).ToList();
        }
    }

    private void EditItem(EstimateItem estimateItem)
    {
        // The editor's return value is ignored here, unlike in New_Executed, where it decides
        // whether the item is added.
        EstimateItemEditor.Edit(Window.GetWindow(this), estimateItem, "Edit Item", "Save");
    }

    private void ItemsListBox_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only an unmodified Space is intercepted; Space with Shift or Ctrl keeps the list box's
        // normal behaviour.
        if (e.Key != Key.Space || Keyboard.Modifiers != ModifierKeys.None) return;
        if (SelectedItems is not { Count: > 0 } selected) return;

        e.Handled = true;
        // The first selected item in collection order sets the direction. If it is included, every
        // selected item becomes excluded, and otherwise every one becomes included, so a mixed
        // selection ends up uniform.
        var toggleTo = !selected[0].IsIncluded;
        foreach (var item in selected) item.IsIncluded = toggleTo;
    }

    /// <summary>
    /// The ListBox consumes mouse wheel events, which stops the enclosing ScrollViewer
    /// from scrolling the page, so the event is re-raised on the ScrollViewer.
    /// </summary>
    private void ItemsListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // An event that a child element already handled is left alone.
        if (e.Handled) return;

        e.Handled = true;
        // The original event is marked handled so the list box does not scroll itself. A copy with
        // the same device, timestamp and delta is raised directly on ItemsScrollViewer, with
        // sender as its source.
        ItemsScrollViewer.RaiseEvent(new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                                     {
                                         RoutedEvent = MouseWheelEvent,
                                         Source      = sender
                                     });
    }
}
