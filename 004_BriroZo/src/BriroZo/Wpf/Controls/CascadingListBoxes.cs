/*
 * Shows a row of list boxes where each box lists the children of the item selected in the box
 * before it. Setting ItemsSource calls LoadItems at index 0, which clears every box and builds the
 * first one. A selection in box n raises the bubbling SelectionChanged event, whose handlers may
 * fill ChildItems and ChildItemsToSelect. LoadItems then drops every box after n and appends a new
 * one. That box holds either those children or a binding built from the HierarchicalDataTemplate
 * found for the selected item's type. The boxes live in _listBoxes, whose read-only wrapper is
 * handed to the template's sizable columns part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls
{
[TemplatePart(Name = "PART_SizableColumnsControl", Type = typeof(SizableColumnsControl))]
public class CascadingListBoxes : Control
{
    /// <summary>
    /// Order matches cascade depth; a box's index here decides where the next box is inserted and
    /// which boxes get removed.
    /// </summary>
    private readonly ObservableCollection<ListBox> _listBoxes;
    public ReadOnlyObservableCollection<ListBox> ListBoxes { get; }

    #region ItemsSource
    public static readonly DependencyProperty ItemsSourceProperty = ItemsControl.ItemsSourceProperty.AddOwner(
        typeof(CascadingListBoxes),
        new FrameworkPropertyMetadata(null, (s, e) => ((CascadingListBoxes)s).ItemsSource_PropertyChanged(e)));
    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }

    private void ItemsSource_PropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        // The new value is copied into a list, or is null when it is null or not an IEnumerable;
        // in that case LoadItems removes every box and adds none, because parentItem is also null.
        var items = (e.NewValue as IEnumerable)?.OfType<object>().ToList();
        LoadItems(items, null, null, 0);
    }
    #endregion

    #region ItemTemplate
    public static readonly DependencyProperty ItemTemplateProperty = ItemsControl.ItemTemplateProperty.AddOwner(
        typeof(CascadingListBoxes), new FrameworkPropertyMetadata(null));
    public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    #endregion

    #region ItemTemplateSelector
    public static readonly DependencyProperty ItemTemplateSelectorProperty = ItemsControl.ItemTemplateSelectorProperty.AddOwner(
        typeof(CascadingListBoxes), new FrameworkPropertyMetadata(null));
    public DataTemplateSelector ItemTemplateSelector { get => (DataTemplateSelector)GetValue(ItemTemplateSelectorProperty); set => SetValue(ItemTemplateSelectorProperty, value); }
    #endregion

    #region SelectionChangedEvent
    /// <summary>
    /// Handlers of the routed event set ChildItems to supply the next column's items and
    /// ChildItemsToSelect to preselect some of them.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(ListBox listBox, IList<object> selectedItems) : base(SelectionChangedEvent)
        {
            ListBox = listBox;
            SelectedItems = selectedItems;
            // With zero or several selected items this is null, so LoadItems can only use the
            // template lookup when exactly one item is selected.
            SelectedItem = selectedItems.Count == 1 ? selectedItems[0] : null;
        }
        public ListBox ListBox { get; }
        public IList<object> SelectedItems { get; }
        public object SelectedItem { get; }

        public IEnumerable ChildItems;
        public IEnumerable ChildItemsToSelect;
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    public event SelectionChangedEventHandler SelectionChanged { add { AddHandler(SelectionChangedEvent, value); } remove { RemoveHandler(SelectionChangedEvent, value); } }
    public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(SelectionChangedEventHandler), typeof(CascadingListBoxes));

    /// <summary>
    /// Returns the args after RaiseEvent so the caller can read back whatever ChildItems and
    /// ChildItemsToSelect the handlers filled in.
    /// </summary>
    protected virtual SelectionChangedEventArgs OnSelectionChanged(ListBox listBox, IList<object> selectedItems)
    {
        var args = new SelectionChangedEventArgs(listBox, selectedItems);
        return OnSelectionChanged(args);
    }

    protected virtual SelectionChangedEventArgs OnSelectionChanged(SelectionChangedEventArgs e)
    {
        RaiseEvent(e);
        return e;
    }
    #endregion

    #region SelectionMode
    public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register(
        nameof(SelectionMode), typeof(System.Windows.Controls.SelectionMode),
        typeof(CascadingListBoxes), new PropertyMetadata(System.Windows.Controls.SelectionMode.Extended));
    public System.Windows.Controls.SelectionMode SelectionMode { get => (System.Windows.Controls.SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
    #endregion

    #region DefaultColumnWidth
    public static readonly DependencyProperty DefaultColumnWidthProperty = SizableColumnsControl.DefaultColumnWidthProperty.AddOwner(typeof(CascadingListBoxes));
    public double DefaultColumnWidth { get => (double)GetValue(DefaultColumnWidthProperty); set => SetValue(DefaultColumnWidthProperty, value); }
    #endregion

    #region Static Constructor
    static CascadingListBoxes()
    {
        // Points the control at its theme style, which must provide the template containing
        // PART_SizableColumnsControl.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(CascadingListBoxes), new FrameworkPropertyMetadata(typeof(CascadingListBoxes)));
    }
    #endregion

    #region Default Constructor
    public CascadingListBoxes()
    {
        _listBoxes = new ObservableCollection<ListBox>();
        ListBoxes = new ReadOnlyObservableCollection<ListBox>(_listBoxes);
    }
    #endregion

    #region OnApplyTemplate

    private SizableColumnsControl PART_SizableColumnsControl;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        PART_SizableColumnsControl = this.GetRequiredTemplatePart<SizableColumnsControl>("PART_SizableColumnsControl");
        // The read-only wrapper tracks _listBoxes, so boxes added or removed later show up as
        // columns.
        PART_SizableColumnsControl.ItemsSource = ListBoxes;
    }
    #endregion

    #region RemoveMultiSelection
    /// <summary>
    /// Iterates over a snapshot copy of the boxes.
    /// </summary>
    public void RemoveMultiSelection() => ListBoxes.ToList().ForEach(lb => lb.RemoveMultiSelection());
    #endregion

    #region Item Selection
    private void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        ListBox listBox = (ListBox)sender;
        var selectedItems = listBox.SelectedItems.OfType<object>().ToList();
        // Example: a selection in the first box (index 0) yields 1, so boxes from index 1 onward
        // are replaced by the new child box.
        int listBoxIndex = _listBoxes.IndexOf(listBox) + 1; // add since we're putting the submenu in the next listbox

        SelectionChangedEventArgs args = OnSelectionChanged(listBox, selectedItems);

        // Null when no handler set ChildItems; LoadItems then falls back to the template lookup.
        List<object> children = args.ChildItems?.OfType<object>().ToList();
        List<object> childrenToSelect = args.ChildItemsToSelect?.OfType<object>().ToList();

        LoadItems(children, childrenToSelect, args.SelectedItem, listBoxIndex);
    }

    /// <summary>
    /// Handles focus arriving from outside this box: it clears multi-selection in every box,
    /// selects the focused item and raises SelectionChanged. Any ChildItems a handler returns here
    /// are not used to load a column.
    /// </summary>
    private void ListBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        ListBox listBox = (ListBox)sender;
        if (e.OldFocus == listBox)
            return; // userdidn't clic on anything
        // if the OldFocus is an item belonging to the listBox, nothing to do
        ListBoxItem OldListBoxItem = e.OldFocus as ListBoxItem;
        // Relies on each ListBoxItem's DataContext being its data item, so focus moving between
        // items of the same box is ignored.
        if (OldListBoxItem != null && listBox.Items.Contains(OldListBoxItem.DataContext))
            return;

        // not an item of listBox
        // remove the multiselection in others listboxes
        RemoveMultiSelection();

        // Selected the item on which the user has clicked or navigated
        var lbi = e.OriginalSource as ListBoxItem;
        // If the item was not already selected, this also fires the box's own SelectionChanged,
        // which runs ListBox_SelectionChanged and reloads the following columns.
        if (lbi != null)
            lbi.IsSelected = true;

        // Trigger a normal selection event
        var selectedItems = listBox.SelectedItems.OfType<object>().ToList();
        OnSelectionChanged(listBox, selectedItems);
    }
    #endregion

    #region SelectRootItem

    /// <summary>
    /// Returns false when there are no boxes, or when the first box's SelectedItem is not
    /// afterwards that same reference, for example because the item is not in its list.
    /// </summary>
    public bool SelectRootItem(object item)
    {
        var lb = ListBoxes.FirstOrDefault();
        if (lb != null) {
            lb.SelectedItem = item;
            lb.ScrollIntoView(item);
            return lb.SelectedItem == item;
        }
        return false;
    }
    #endregion

    #region CreateListBox
    /// <summary>
    /// Optional factory for customised boxes; when it is unset, LoadItems creates a plain ListBox.
    /// </summary>
    public delegate ListBox CreateListBoxDelegate();
    public CreateListBoxDelegate CreateListBox { get; set; }
    #endregion

    #region LoadItems
    /// <summary>
    /// listBoxIndex is the position the new box will take. Example: with three boxes and index 1,
    /// two boxes are removed and the new one becomes the second.
    /// </summary>
    private void LoadItems(IList<object> items, IList<object> itemsToSelect,
        object parentItem, int listBoxIndex)
    {
        // remove the existing child list boxes
        while (_listBoxes.Count > listBoxIndex)
            _listBoxes.RemoveAt(listBoxIndex);
        // is there any submenu?
        Binding subMenuBinding = null;
        // With no explicit items, a column appears only if the selected parent item has a
        // HierarchicalDataTemplate keyed by its exact runtime type among the resources reachable
        // from this control.
        if (items == null) {
            // Look for an applicable template that defines the items source binding path:
            // (Check whether the type of the item defines a HierarchicalDataTemplate for the itemsSource.)
            if (parentItem == null) return;
            var dataTemplateKey = new DataTemplateKey(parentItem.GetType());
            HierarchicalDataTemplate hierarchicalDataTemplate = TryFindResource(dataTemplateKey) as HierarchicalDataTemplate;
            Binding itemsSourceBindingObject = hierarchicalDataTemplate?.ItemsSource as Binding;
            if (itemsSourceBindingObject == null)
                return;

            // Reuses the template's Path and Mode but binds them to the parent item itself.
            subMenuBinding = new Binding() {
                Source = parentItem,
                Path = itemsSourceBindingObject.Path,
                Mode = itemsSourceBindingObject.Mode,
            };
        }

        ListBox newListBox = CreateListBox?.Invoke() ?? new ListBox();

        newListBox.SelectionMode = SelectionMode;
        // ItemTemplateProperty here is this class's AddOwner field, so it is the same property as
        // ListBox.ItemTemplate; the same holds for ItemsSourceProperty below.
        newListBox.SetBinding(ItemTemplateProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged);
        newListBox.SetBinding(ItemTemplateSelectorProperty, this, BindingMode.TwoWay, UpdateSourceTrigger.PropertyChanged);
        newListBox.SelectionChanged += ListBox_SelectionChanged;
        newListBox.GotKeyboardFocus += ListBox_GotKeyboardFocus;

        // Explicit items win over the template binding.
        if (items != null)
            newListBox.ItemsSource = items;
        else
            newListBox.SetBinding(ItemsSourceProperty, subMenuBinding);

        // _listBoxes collection drives ItemsSource of the sizable columns control
        _listBoxes.Add(newListBox);

        // select item after list box has been loaded and added
        if (itemsToSelect?.Count > 0) {
            // Single mode takes only the first item to select. Because the handler is attached and
            // the box is already in _listBoxes, this preselection cascades further through
            // ListBox_SelectionChanged.
            if (newListBox.SelectionMode == System.Windows.Controls.SelectionMode.Single)
                newListBox.SelectedItem = itemsToSelect[0];
            else
                foreach (object itemToSelect in itemsToSelect)
                    newListBox.SelectedItems.Add(itemToSelect);
            newListBox.ScrollIntoView(itemsToSelect[0]);
        }
    }
    #endregion
}
}
