using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// EnhancedListBox for displaying ContextItem objects which maintains the rich hierarchy of
/// categories and subcategories.  Refer to the EnhancedListBox for shift and ctrl Extended Selection Mode semantics.
/// </summary>
/// <remarks>
/// All commands require the owning panel to be focused (IsKeyboardFocusWithin==true), which is currently 
/// only from within the ScrollViewer/ListBox/ListBoxItems.
/// </remarks>
public class HierarchyListBox : EnhancedListBox, ISupportsFocusFirst
{
    public static readonly DependencyProperty CanAddNarrativesProperty =
            DependencyProperty.Register("CanAddNarratives", typeof(bool), typeof(HierarchyListBox),
            new FrameworkPropertyMetadata(true));

    public static readonly DependencyProperty OwningCategoryProperty =
        DependencyProperty.Register("OwningCategory", typeof(Category), typeof(HierarchyListBox),
        new FrameworkPropertyMetadata());

    private NoItemsPanel PART_NoItemsPanel;


    static HierarchyListBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HierarchyListBox), new FrameworkPropertyMetadata(typeof(HierarchyListBox)));

        // Override so the ScrollViewer will show the scrollbar when needed (like for more/less button clicks)
        ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(HierarchyListBox),
                new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
    }

    public HierarchyListBox()
    {
        InitializeCommands();
    }


    /// <summary>
    /// Gets or sets whether this listbox shows Narratives
    /// </summary>
    public bool CanAddNarratives
    {
        get { return (bool)GetValue(CanAddNarrativesProperty); }
        set { SetValue(CanAddNarrativesProperty, value); }
    }

    /// <summary>
    /// Gets or sets the owning category or subcategory for this task list.
    /// </summary>
    public Category? OwningCategory
    {
        get { return (Category)GetValue(OwningCategoryProperty); }
        set { SetValue(OwningCategoryProperty, value); }
    }


    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        PART_NoItemsPanel = this.GetRequiredTemplatePart<NoItemsPanel>("PART_NoItemsPanel");
    }


    #region Command Methods

    /// <summary>
    /// Initializes command bindings
    /// </summary>
    private void InitializeCommands()
    {
        CommandBindings
            // Native Move handlers
            .Add(CommonCommands.MoveUp, MoveItem_Executed, MoveItem_CanExecute)
            .Add(CommonCommands.MoveDown, MoveItem_Executed, MoveItem_CanExecute)
            .Add(CommonCommands.ToggleItem, ToggleItem_Executed);
    }

    #region MoveUp/MoveDown Command Methods

    /// <summary>
    /// Categories and narratives are checked independently, each against the sibling collection of
    /// its first selected item, and the command is enabled if either group can move. A mixed
    /// selection therefore stays enabled when only one group can move.
    /// </summary>
    private void MoveItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        var selectedCategories = SelectedItems.OfType<Category>();
        // An empty group yields null siblings, which makes that half of the test false rather than
        // throwing.
        var collectionCategories = selectedCategories.FirstOrDefault()?.Siblings;
        var selectedNarratives = SelectedItems.OfType<Narrative>();
        var collectionNarratives = selectedNarratives.FirstOrDefault()?.Siblings;
        e.CanExecute = e.Command == CommonCommands.MoveUp
            ? (collectionCategories is not null && collectionCategories.CanMoveUp(selectedCategories)) ||
              (collectionNarratives is not null && collectionNarratives.CanMoveUp(selectedNarratives))
            : (collectionCategories is not null && collectionCategories.CanMoveDown(selectedCategories)) ||
              (collectionNarratives is not null && collectionNarratives.CanMoveDown(selectedNarratives));
    }

    private void MoveItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        var selectedCategories = SelectedItems.OfType<Category>();
        var collectionCategories = selectedCategories.FirstOrDefault()?.Siblings;
        var selectedNarratives = SelectedItems.OfType<Narrative>();
        var collectionNarratives = selectedNarratives.FirstOrDefault()?.Siblings;
        // Both groups are moved in one command; a group with no selection has null siblings and is
        // skipped by the null-conditional call.
        if (e.Command == CommonCommands.MoveUp)
        {
            collectionCategories?.MoveUp(selectedCategories);
            collectionNarratives?.MoveUp(selectedNarratives);
        }
        else
        {
            collectionCategories?.MoveDown(selectedCategories);
            collectionNarratives?.MoveDown(selectedNarratives);
        }
    }
    #endregion

    #region Toggle Command Methods
    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        ToggleSelection();
    }
    #endregion
    #endregion


    /// <summary>
    /// Returns the selected ContextItems enumerated into a list.
    /// </summary>
    public List<ContextItem> GetSelectedContextItems()
    {
        return SelectedItems.OfType<ContextItem>().ToList();
    }

    /// <summary>
    /// INTERNAL for ISupportsFocusFirst - Delegates to NoItemsPanel.
    /// Only call FocusFirst() on the owning panel.
    /// </summary>
    void ISupportsFocusFirst.FocusFirst()
    {
        // With items present focus goes to a selected item, creating a selection if needed; with
        // no items it goes to the placeholder panel, which only exists after OnApplyTemplate has
        // run.
        if (HasItems)
            this.EnsureSelection(true);
        else
            ((IInputElement)PART_NoItemsPanel).FocusFirst(false);
    }

    public bool SelectMany(params object[] selectedItems) => SelectMany((IEnumerable)selectedItems);
    public bool SelectMany(IEnumerable selectedItems)
    {
        return SetSelectedItems(selectedItems);
    }

    #region Override Mouse events

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        // Only the first click that brings focus into the list is intercepted. Clicks on an item
        // are left to the base selection logic, while clicks on empty space or the scrollbar focus
        // the current selection instead.
        if (!IsKeyboardFocusWithin)
        {
            var listBoxItem = (e.OriginalSource as DependencyObject)?.FindAncestorOfType<ListBoxItem>(false, this);
            // Focus the current selection, if any, only when no ListBoxItem was clicked.
            if (listBoxItem is null)
                FocusSelectionIfAny();
        }

        // Add any multi-select logic above this because this WILL SET e.Handled = true.
        base.OnPreviewMouseDown(e);
    }
    #endregion

    #region Dynamic Context Menu items Prepping
    /// <summary>
    /// Take the opportunity here to duynamically change some properties on the context menu before it displays.
    /// </summary>
    /// <param name="sender"></param>
    public void PrepContextMenuItems(FrameworkElement sender)
    {
        if (sender.ContextMenu is not ContextMenu contextMenu)
            return;

        List<ContextItem> contextItems = GetSelectedContextItems();
        Console.WriteLine($"DBG: Selected Items: {contextItems}");

        var items = contextMenu.Items.OfType<MenuItem>();
        // Missing menu entries fall back to throwaway MenuItems so the header and visibility
        // updates below can run unconditionally.
        var addCategoryItem = items.FirstOrDefault(item => item.Command == Commands.AddCategory) ?? new MenuItem();
        var pasteItem = items.FirstOrDefault(item => item.Command == ApplicationCommands.Paste) ?? new MenuItem();
        var pasteAsChildItem = items.FirstOrDefault(item => item.Command == Commands.PasteAsChild) ?? new MenuItem();
        var pasteAsSiblingItem = items.FirstOrDefault(item => item.Command == Commands.PasteAsSibling) ?? new MenuItem();

        // Change text on standard items
        if (OwningCategory is null)
        {
            if (DataContext is Library library)
                addCategoryItem.Header = $"Add {library.LibraryTemplateType ?? "Category"}...";
            else if (DataContext is Report report)
                addCategoryItem.Header = $"Add {report.Library?.ReportItemType ?? "Category"}...";
        }
        
        // Get extended paste state for Paste As Child
        var isPaste = ApplicationCommands.Paste.CanExecute(null, sender);
        // Child and sibling paste are offered only when paste is possible and exactly one category
        // is selected. Any other selection, including narratives or several items, shows the plain
        // Paste entry.
        if (isPaste && contextItems.Count == 1 &&
            contextItems.SingleOrDefault() is Category category)
        {
            pasteItem.Visibility = Visibility.Collapsed;
            pasteAsChildItem.Visibility = Visibility.Visible;
            pasteAsSiblingItem.Visibility = Visibility.Visible;
            pasteAsChildItem.Header = $"Paste inside '{category.Name}'";
            pasteAsSiblingItem.Header = $"Paste after '{category.Name}'";
        }
        else
        {
            pasteItem.Visibility = Visibility.Visible;
            pasteAsChildItem.Visibility = Visibility.Collapsed;
            pasteAsSiblingItem.Visibility = Visibility.Collapsed;
        }
    }
    #endregion
}
