/*
 * A list box of Category and Narrative items that moves selected items up or down within their
 * sibling collections, toggles selection and builds a context-sensitive context menu. The
 * constructor registers the command bindings, so they exist before the control is templated. Move
 * commands split the selection by type and pass each group to the Siblings collection of that
 * group's first item. PrepContextMenuItems reads OwningCategory, DataContext and the current
 * selection to relabel the Add and Paste entries. ConfirmDelete is static and builds a Yes/No
 * prompt from whatever items it is given.
 */
using BriroZo.Core.Interfaces;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace TorraRa.Wpf.Controls;
public class HierarchyListBox : EnhancedListBox, ISupportsFocusFirst
{
    /// <summary>
    /// Defaults to true when not set.
    /// </summary>
    public static readonly DependencyProperty CanAddNarrativesProperty = DependencyProperty.Register(
            nameof(CanAddNarratives), typeof(bool), typeof(HierarchyListBox), new FrameworkPropertyMetadata(true));
    /// <summary>
    /// Null marks a top-level list, which PrepContextMenuItems uses to relabel the Add Category
    /// entry from the DataContext.
    /// </summary>
    public static readonly DependencyProperty OwningCategoryProperty = DependencyProperty.Register(
            nameof(OwningCategory), typeof(Category), typeof(HierarchyListBox), new FrameworkPropertyMetadata());

    static HierarchyListBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(HierarchyListBox), new FrameworkPropertyMetadata(typeof(HierarchyListBox)));
        ScrollViewer.VerticalScrollBarVisibilityProperty.OverrideMetadata(typeof(HierarchyListBox), new FrameworkPropertyMetadata(ScrollBarVisibility.Auto));
    }

    public HierarchyListBox()
    {
        InitializeCommands();
    }

    public bool CanAddNarratives
    {
        get => (bool)GetValue(CanAddNarrativesProperty);
        set => SetValue(CanAddNarrativesProperty, value);
    }

    public Category OwningCategory
    {
        get => (Category)GetValue(OwningCategoryProperty);
        set => SetValue(OwningCategoryProperty, value);
    }

    private void InitializeCommands()
    {
        CommandBindings
            .Add(CommonCommands.MoveUp, MoveItem_Executed, MoveItem_CanExecute)
            .Add(CommonCommands.MoveDown, MoveItem_Executed, MoveItem_CanExecute)
            .Add(CommonCommands.ToggleItem, ToggleItem_Executed);
    }

    void ISupportsFocusFirst.FocusFirst()
    {
        // With items, a selection is ensured and focused; an empty list takes focus itself so
        // keyboard input still lands here.
        if (HasItems)
        {
            this.EnsureSelection(true);
        }
        else
        {
            Focus();
        }
    }



    private void MoveItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        // Categories and narratives are handled as separate groups, and each group uses the
        // Siblings of its first item, or null when the group is empty. The command is enabled if
        // either group can move, so a mixed selection stays movable when only one group is able
        // to.
        var categories = SelectedItems.OfType<Category>();
        var categoriesCollection = categories.FirstOrDefault()?.Siblings;
        var narratives = SelectedItems.OfType<Narrative>();
        var narrativesCollection = narratives.FirstOrDefault()?.Siblings;
        e.CanExecute = e.Command == CommonCommands.MoveUp
            ? ((categoriesCollection != null && categoriesCollection.CanMoveUp(categories))
            || (narrativesCollection != null && narrativesCollection.CanMoveUp(narratives)))
            : ((categoriesCollection != null && categoriesCollection.CanMoveDown(categories))
            || (narrativesCollection != null && narrativesCollection.CanMoveDown(narratives)));
    }

    private void MoveItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var categories = SelectedItems.OfType<Category>();
        var categoriesCollection = categories.FirstOrDefault()?.Siblings;
        var narratives = SelectedItems.OfType<Narrative>();
        var narrativesCollection = narratives.FirstOrDefault()?.Siblings;
        if (e.Command == CommonCommands.MoveUp)
        {
            // The null-conditional calls skip whichever group has no selected items.
            categoriesCollection?.MoveUp(categories);

            narrativesCollection?.MoveUp(narratives);
        }
        else
        {
            categoriesCollection?.MoveDown(categories);
            narrativesCollection?.MoveDown(narratives);
        }
    }



    private void ToggleItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        ToggleSelection();
    }

    public List<ContextItem> GetSelectedContextItems() => SelectedItems.OfType<ContextItem>().ToList();

    public bool SelectMany(params object[] selectedItems) => SelectMany((IEnumerable)selectedItems);

    public bool SelectMany(IEnumerable selectedItems) => base.SetSelectedItems(selectedItems);

    protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
    {
        // A click on blank space, when focus is outside the list, moves focus to the selected item
        // rather than leaving it on the list itself.
        if (!IsKeyboardFocusWithin && (e.OriginalSource as DependencyObject)?.FindAncestorOfType<ListBoxItem>(false, this) == null)
        {
            this.FocusSelectionIfAny();
        }
        base.OnPreviewMouseDown(e);
    }



    public static bool ConfirmDelete(IReadOnlyCollection<object> itemsToDelete)
    {
        // Non-category items all count as "item", so a mixed or category-free selection gives more
        // than one distinct name, or just "item", and falls back to "item".
        var typeNames = itemsToDelete.Select(item => item is Category category
            ? category.DisplayTypeName
            : "item").Distinct().ToList();
        string singularTypeName = typeNames.Count == 1 ? typeNames[0] : "item";
        // A trailing 'y' after a lowercase non-vowel becomes "ies": "Category" has 'r' before the
        // 'y', giving "Categories", while "Key" has 'e' and gives "Keys".
        string pluralTypeName = singularTypeName.EndsWith('y') && !"aeiou".Contains(singularTypeName[^2])
            ? singularTypeName[..^1] + "ies"
            : singularTypeName + "s";

        // Only INamable items contribute names, one per line.
        var nameList = itemsToDelete.OfType<INamable>().Select(item => item.Name).Join(Environment.NewLine);
        var count = itemsToDelete.Count;
        // One item gives the singular form with its name; 2 to 5 give the count, plural and names;
        // 6 or more give only the count and plural, for example "Delete the 6 selected
        // Categories?".
        string deletionMessage = count == 1 ? $"Delete the following {singularTypeName}?\n\n{nameList}" :
            count <= 5 ? $"Delete the following {count} {pluralTypeName}?\n\n{nameList}" :
            $"Delete the {count} selected {pluralTypeName}?";
        return Prompts.YesNo("Confirm Delete", deletionMessage);
    }

    public void PrepContextMenuItems(FrameworkElement sender)
    {
        if (sender.ContextMenu is not ContextMenu contextMenu)
            return;

        var selectedItems = GetSelectedContextItems();
        Console.WriteLine($"MAD: Selected Items: {selectedItems}");


        var menuItems = contextMenu.Items.OfType<MenuItem>();

        // A missing menu entry is replaced by a detached MenuItem, so the header and visibility
        // assignments below need no null checks.
        var addCategoryItem = menuItems.FirstOrDefault(item => item.Command == Commands.AddCategory) ?? new MenuItem();
        var pasteItem = menuItems.FirstOrDefault(item => item.Command == ApplicationCommands.Paste) ?? new MenuItem();
        var pasteInsideItem = menuItems.FirstOrDefault(item => item.Command == Commands.PasteAsChild) ?? new MenuItem();
        var pasteAfterItem = menuItems.FirstOrDefault(item => item.Command == Commands.PasteAsSibling) ?? new MenuItem();

        if (OwningCategory == null) // Top-Level Add Category
        {
            // Other DataContext types leave the header unchanged.
            switch (DataContext)
            {
                case Library library:
                    addCategoryItem.Header = $"Add {library.LibraryTemplateType ?? "Category"}...";
                    break;
                case Report report:
                    addCategoryItem.Header = $"Add {report.Library?.ReportItemType ?? "Category"}...";
                    break;
            }
        }

        // The Count check comes before SingleOrDefault, which would throw on more than one item. A
        // single selected Category splits Paste into inside/after entries named after it; any
        // other case shows only the plain Paste.
        if (((RoutedCommand)ApplicationCommands.Paste).CanExecute(null, sender) && selectedItems.Count == 1
            && selectedItems.SingleOrDefault() is Category selectedCategory)
        {
            pasteItem.Visibility = Visibility.Collapsed;
            pasteInsideItem.Visibility = Visibility.Visible;
            pasteAfterItem.Visibility = Visibility.Visible;
            pasteInsideItem.Header = $"Paste inside '{selectedCategory.Name}'";
            pasteAfterItem.Header = $"Paste after '{selectedCategory.Name}'";
        }
        else
        {
            pasteItem.Visibility = Visibility.Visible;
            pasteInsideItem.Visibility = Visibility.Collapsed;
            pasteAfterItem.Visibility = Visibility.Collapsed;
        }
    }
}
