/*
 * Edits a report's hierarchy of categories and narratives as a row of list-box columns. The fixed
 * root list shows the report's top-level categories. Selecting exactly one category in any list
 * adds a column for that category's subcategories and narratives, and removes every column to its
 * right. Create, delete, cut, copy, paste and column-navigation commands are bound on the page and
 * on each list box. The handlers find their target from the list box that raised the command or
 * from LastFocusedHierarchyListBox. Navigation and creation are blocked while the active item
 * editor reports unsaved changes, and on close the page saves the layout and then the report.
 */
using BriroZo.Windows;

namespace TorraRa.Wpf.Pages;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Editors;

/// <summary>
/// Interaction logic for ReportEditorPage.xaml
/// </summary>
public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    /// <summary>
    /// Guards the first-visible handler so its check for an empty report runs only once per page,
    /// however often visibility toggles.
    /// </summary>
    bool FirstFocusRan = false;

    public ReportEditorPage(Report report) : base(report)
    {
        // Sets the inherited read-only Report value on the page, so descendants can read it
        // through GetReport.
        this.Report = report;

        InitializeComponent();
        this.InitializeCommands();
        this.InitializeEvents();

        // The search bar navigates to a hit through the same JumpTo callback that is handed to the
        // preview page and the new-root-category dialog.
        SearchBar.JumpToDelegate = JumpTo;
        this.IsVisibleChanged += (sender, e) =>
        {
            if (IsVisible is false) return;
            if (FirstFocusRan) return;

            FirstFocusRan = true;

            if (Report.Categories.Count == 0)
            {
                // Category creation is posted to the dispatcher rather than run inside the
                // visibility change. With suppressPrompt set, an empty report whose library
                // requires a template type goes straight to the library dialog without asking.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(() => this.CreateCategory(suppressPrompt: true));
            }
        };

        this.LastFocusedHierarchyListBox = this.RootCategoriesList;
        this.RootCategoriesList.SelectionChanged += this.HierarchyListBox_SelectionChanged;

        this.RootCategoriesList.GotFocus += this.HierarchyListBox_GotFocus;
        this.RootCategoriesList.ItemsSource = Report.Categories;

        var layouts = Settings.Current.LayoutDefinitions;

        // Two layouts are registered: the grid under one key, and the sizable columns under
        // another through their own get/apply layout delegates.
        layouts.Initialize("ContextHierarchyEditor", this.MainLayoutGrid)
               .Initialize("ContextHierarchyEditorColumns", this.MainSizableColumns, this.MainSizableColumns.GetLayoutData, this.MainSizableColumns.ApplyLayoutData);
    }

    void InitializeCommands()
    {
        // These bindings sit on the page, so cut, copy and paste resolve their target list from
        // e.OriginalSource. PasteAsSibling shares the Paste handlers, and only PasteAsChild is
        // treated differently.
        this.CommandBindings
            .Add(Commands.AddCategory, this.CreateCategory_Executed, this.CreateCategory_CanExecute)
            .Add(Commands.AddNarrative, this.CreateNarrative_Executed, this.CreateNarrative_CanExecute)
            .Add(ApplicationCommands.Cut, this.CutCopy_Executed, this.CutCopy_CanExecute)
            .Add(ApplicationCommands.Copy, this.CutCopy_Executed, this.CutCopy_CanExecute)
            .Add(ApplicationCommands.Paste, this.Paste_Executed, this.Paste_CanExecute)
            .Add(Commands.PasteAsChild, this.Paste_Executed, this.Paste_CanExecute)
            .Add(Commands.PasteAsSibling, this.Paste_Executed, this.Paste_CanExecute)
            .Add(CommonCommands.InteractivePreview, this.InteractivePreview_Executed)
            .Add(Commands.GeneralInformation, this.GeneralInformation_Executed)
            .Add(CommonCommands.ResetLayout, this.ResetLayout_Executed);

        // Delete and the move commands are bound on the list box itself because their handlers use
        // sender as the list. SelectionChanged repeats the same bindings on each child column it
        // creates.
        this.RootCategoriesList.CommandBindings
            .Add(Commands.MoveToPreviousList, this.MoveToPreviousList_Executed, this.MoveTo_CanExecute)
            .Add(Commands.MoveToNextList, this.MoveToNextList_Executed, this.MoveTo_CanExecute)
            .Add(ApplicationCommands.Delete, this.Delete_Executed, this.Delete_CanExecute);

        Commands.MoveToCommands.ForEach(moveToCommand => this.RootCategoriesList.CommandBindings.Add(moveToCommand, this.MoveTo_Executed));
    }

    void InitializeEvents()
    {
        // Any item save below this page is marked handled here, and the search results are reset.
        this.AddHandler(GlobalEvents.ItemSavedEvent, (RoutedEventHandler) ((s, e) =>
        {
            e.Handled = true;

            var contextItem = ((GlobalEvents.ItemSavedEventArgs)e).ContextItem;

            this.SearchBar.ResetSearchResults();
        }));
    }

    protected override void OnLoaded()
    {
        // Selects the root list's item when the page loads and, if there is a selection, focuses
        // it.
        this.RootCategoriesList.EnsureSelection(andFocusSelectionIfAny: true);
    }

    #region Attached Properties

    /// <summary>
    /// The property is registered read-only with Inherits, and the key is private, so only this
    /// class can set the value and every element below inherits it.
    /// </summary>
    static readonly DependencyPropertyKey ReportPropertyKey = DependencyProperty.RegisterAttachedReadOnly("Report", typeof(Report), typeof(ReportEditorPage), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
    public static readonly DependencyProperty ReportProperty = ReportPropertyKey.DependencyProperty;
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static Report GetReport(FrameworkElement frameworkElement) => (Report)frameworkElement.GetValue(ReportProperty);

    public Report Report
    {
        get => GetReport(this);
        private set => SetValue(ReportPropertyKey, value);
    }

    #endregion

    public override void ResetLayout()
    {
        base.ResetLayout();
        Settings.Current.LayoutDefinitions.Reset(MainLayoutGrid, MainSizableColumns);
    }
    #region Events and event handlers

    /// <summary>
    /// Rebuilds the columns after a selection change. It mirrors the selection into each item's
    /// IsSelected, drops columns right of the sender, and adds a child column when exactly one
    /// category is selected.
    /// </summary>
    void HierarchyListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        var listBox = sender as HierarchyListBox;
        // IsSelected is written back onto the items so that a rebuilt column can later restore
        // this selection through the lookup in the else branch below.
        foreach (var i in listBox.Items.OfType<ContextItem>()) i.IsSelected = listBox.SelectedItems.Contains(i);

        // Pop off any hierarchy list boxes that are to the right of this one.

        var selectedIndex = this.MainSizableColumns.Items.IndexOf(listBox) + 1;
        while (this.MainSizableColumns.Items.Count > selectedIndex) this.MainSizableColumns.Items.RemoveAt(this.MainSizableColumns.Items.Count - 1);

        var selectedContextItems = listBox.GetSelectedContextItems();
        // With zero or several items selected there is no single item, so no child column is
        // added.
        var selectedItem = selectedContextItems.Count == 1 ? selectedContextItems.First() : null;

        if (selectedItem is Category category)
        {
            // The child column lists the category's subcategories first, then its narratives.
            var compositeCollection = new System.Windows.Data.CompositeCollection().AddCollections(category.Subcategories, category.Narratives);

            if (compositeCollection is not null)
            {
                // OwningCategory records the category whose children this column shows. Create,
                // paste and narrative checks use it as the target.
                var childListBox = new HierarchyListBox() { ItemsSource = compositeCollection, OwningCategory = selectedItem as Category };
                childListBox.GotFocus += this.HierarchyListBox_GotFocus;
                childListBox.SelectionChanged += this.HierarchyListBox_SelectionChanged;

                this.MainSizableColumns.Items.Add(childListBox);

                childListBox.CommandBindings.Add(Commands.MoveToPreviousList, this.MoveToPreviousList_Executed, this.MoveTo_CanExecute);
                childListBox.CommandBindings.Add(Commands.MoveToNextList, this.MoveToNextList_Executed, this.MoveTo_CanExecute);

                childListBox.CommandBindings.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);

                Commands.MoveToCommands.ForEach(moveToCommand => childListBox.CommandBindings.Add(moveToCommand, this.MoveTo_Executed));

                // A pending jump supplies the item to select in this new column. Selecting it
                // raises this handler again for the new column, so a multi-level jump moves one
                // column per dequeue.
                if (jumpQueue.TryDequeue(out var itemToJumpTo))
                {
                    childListBox.SelectedItem = itemToJumpTo;

                    if (jumpQueue.ShouldFocusCurrent)
                    {
                        jumpQueue.JumpComplete = true;
                        childListBox.FocusSelectionIfAny();
                        Debug.WriteLine($"Jumping to {itemToJumpTo}");
                    }
                }
                else
                {
                    // When there is no jump, the items still flagged IsSelected from an earlier
                    // visit are selected again. Otherwise the first item is selected, which adds a
                    // further column if that item is a category.
                    var lastKnownList = CollectionViewSource.GetDefaultView(compositeCollection).OfType<ISelectable>().Where(selectableItem => selectableItem.IsSelected).ToList();

                    if (lastKnownList.Count > 0) childListBox.SelectMany(lastKnownList);
                    else
                    {
                        var firstItem = CollectionViewSource.GetDefaultView(compositeCollection).OfType<ContextItem>().FirstOrDefault();
                        if (firstItem is not null) childListBox.SelectMany(firstItem);
                    }
                }

                // It seems useful to position the view so that what would be the View's "current item" is visible.

                var current = childListBox.SelectedItems.OfType<object>().FirstOrDefault();
                if (current is not null) childListBox.ScrollIntoView(current);
            }
        }

        // Only the list with keyboard focus sets the active items. Columns selected by the cascade
        // above, without focus, leave the editor's items as they were.
        if (listBox.IsKeyboardFocusWithin) this.SetActiveItems(selectedContextItems);
    }

    protected override void PreClose()
    {
        // The layout is saved before the report, and both are saved before the base close logic
        // runs.
        Settings.Current.LayoutDefinitions.Save(MainLayoutGrid, MainSizableColumns);

        ContextManager<Report, ReportManager>.Shared.Save(Report);

        base.PreClose();
    }

    #endregion

    #region Move to List methods

    protected override void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Moving between lists is disabled while the active editor is dirty, which keeps unsaved
        // edits from being left behind.
        e.CanExecute = IsDirty is false;
        e.Handled = true;
    }

    void MoveToPreviousList_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var listboxes = this.MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
        // Index 0 goes back to the root list, and index k goes to listboxes[k-1]. A sender not in
        // Items returns early without marking the command handled.
        var index = this.MainSizableColumns.Items.IndexOf(sender);

        if (index == -1) return;
        if (index == 0) this.RootCategoriesList.EnsureSelection(true);
        else listboxes[index - 1].EnsureSelection(true);
        e.Handled = true;
    }

    void MoveToNextList_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var listboxes = this.MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
        if (sender == this.RootCategoriesList)
        {
            // The root list moves to the first child column, if one exists.
            if (listboxes.Count == 0) return;
            listboxes[0].EnsureSelection(true);
        }
        else
        {
            var index = this.MainSizableColumns.Items.IndexOf(sender);
            // With three columns, a sender at index 2 meets 2 >= 2 and stops, because there is no
            // column further right.
            if (index >= listboxes.Count - 1) return;
            listboxes[index + 1].EnsureSelection(true);
        }
        e.Handled = true;
    }

    #endregion

    protected override void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // MoveToEditor and MoveToList1 are handled by name. Every other move command maps to a
        // child column by its position in MoveToCommands minus 2, so position 2 selects the first
        // child column and out-of-range numbers do nothing.
        if (e.Command == Commands.MoveToEditor) this.FocusActiveItemEditor();
        else if (e.Command == Commands.MoveToList1) this.RootCategoriesList.EnsureSelection(andFocusSelectionIfAny: true);
        else
        {
            var listBoxes = this.MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();

            var listBoxNum = Array.IndexOf(Commands.MoveToCommands, e.Command) - 2;
            if (listBoxNum >= 0 && listBoxNum < listBoxes.Count)
            {
                listBoxes[listBoxNum].FocusFirst(false);
            }
        }
    }

    /// <summary>
    /// Creation needs a focused list to target and a clean editor.
    /// </summary>
    bool CreateCategory_CanExecute() => this.LastFocusedHierarchyListBox is not null && IsDirty is false;

    void CreateCategory_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CreateCategory_CanExecute();
        e.Handled = true;
    }

    void CreateCategory_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The condition is checked again here because the command can run without a CanExecute
        // query first.
        if (this.CreateCategory_CanExecute()) this.CreateCategory();
    }

    /// <summary>
    /// Takes the target collection and depth from the last focused list's owning category; a null
    /// owner means the report's top level. At level 0 the library may take over: always when the
    /// report format requires an item type. When the library format requires a template type and no
    /// categories exist, it takes over after a yes/no prompt unless suppressed. Otherwise a
    /// uniquely named category is added, selected and handed to the editor.
    /// </summary>
    void CreateCategory(bool suppressPrompt = false)
    {
        var selectedCategory = this.LastFocusedHierarchyListBox?.OwningCategory;

        CategoryCollection categories;
        int level;

        if (selectedCategory is null)
        {
            categories = this.Report.Categories;
            level = 0;
        }
        else
        {
            categories = selectedCategory.Subcategories;
            level = selectedCategory.HierarchyLevel + 1;
        }

        // The is-true pattern turns a missing Library into false.
        var libraryRequiresTemplateType = this.Report.Library?.LibraryFormat.GetInfo().RequiresTemplateType is true;
        var libraryReportRequiresItemType = this.Report.Library?.ReportFormat.GetInfo().RequiresItemType is true;

        if (level == 0)
        {
            var mayInitFromLibrary = false;

            if (libraryReportRequiresItemType)
            {
                mayInitFromLibrary = true;
            }
            else
            {
                if (libraryRequiresTemplateType && categories.Count == 0)
                {
                    mayInitFromLibrary = suppressPrompt || Prompts.YesNo("Initialize from Library?", "There are no existing categories in this report.\r\nWould you like to re-initialize it from the library?\r\n\r\nNote: Select no to simply add a new category.");
                }
            }

            if (mayInitFromLibrary)
            {
                NewRootCategoryDialog.Create(this.OwningWindow, this.Report, this.JumpTo);

                return;
            }
        }

        // The default name uses the library's ReportItemType when set, for example "New " followed
        // by that type. It is made unique against the names of its future siblings only.
        var existingNames = categories.Select(category => category.Name);
        var itemTypeName = this.Report.Library?.ReportItemType;
        var defaultName = itemTypeName is null ? "New Category" : $"New {itemTypeName}";
        var newCategoryName = defaultName.MakeUnique(existingNames);
        var newCategory = new Category() { Name = newCategoryName
                                         };

        categories.Add(newCategory);

        this.LastFocusedHierarchyListBox?.SelectAndFocusItem(newCategory);
        // The new category is selected and focused in its list, then focus moves on to the item
        // editor.
        this.LastFocusedHierarchyListBox?.FocusSelectionIfAny();
        FocusActiveItemEditor();
    }

    /// <summary>
    /// Narratives can be created only in a list that accepts narratives, and only while the editor
    /// is clean.
    /// </summary>
    bool CreateNarrative_CanExecute() => this.LastFocusedHierarchyListBox?.CanAddNarratives is true && IsDirty is false;

    void CreateNarrative_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CreateNarrative_CanExecute();
        e.Handled = true;
    }

    void CreateNarrative_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // When creation is not allowed, the handler returns without marking the command handled,
        // so it can route on.
        if (CreateNarrative_CanExecute() is false) return;
        e.Handled = true;

        var category = this.LastFocusedHierarchyListBox.OwningCategory;
        if (category is null) return;

        var existingSummaries = category.Narratives.Select(narrative => narrative.Summary);
        var newSummary = "New Narrative".MakeUnique(existingSummaries);
        // New narratives get a summary unique within the category, and IsIncluded starts out true.
        var newNarrative = new Narrative() { Summary = newSummary,
                                             IsIncluded = true
                                           };

        category.Narratives.Add(newNarrative);

        this.LastFocusedHierarchyListBox.SelectAndFocusItem(newNarrative);
        FocusActiveItemEditor();
    }

    void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // The cast relies on this handler being bound only on HierarchyListBox instances.
        var hierarchyListBox = (HierarchyListBox)sender;
        var selectedContextItems = hierarchyListBox.GetSelectedContextItems();

        e.CanExecute = selectedContextItems.Count > 0;
        e.Handled = true;
    }

    void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var hierarchyListBox = (HierarchyListBox)sender;
        var selectedContextItems = hierarchyListBox.GetSelectedContextItems();

        if (selectedContextItems.Count == 0) return;

        // Only INamable items contribute a name to the confirmation text, one per line.
        var itemsToDelete = selectedContextItems
          .OfType<INamable>()
          .Select(q => q.Name)
          .Join(Environment.NewLine, false);

        string result;
        // One item names it, two to five items list their names with a count, and more than five
        // show only the count. For example, seven items give "Delete the 7 selected items?".
        switch (selectedContextItems.Count)
        {
            case 1:
                result = $"Delete the following item?\n\n{itemsToDelete}";
                break;

            case var count when count <= 5:
                result = $"Delete the following {count} items?\n\n{itemsToDelete}";
                break;

            default:
                result = $"Delete the {selectedContextItems.Count} selected items?";
                break;
        }

        if (Prompts.YesNo("Confirm Delete", result) is false) return;

        Delete_Worker(hierarchyListBox, selectedContextItems);
    }

    void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
        e.CanExecute = hierarchyListBox.GetSelectedContextItems().Count > 0;
        e.Handled = true;
    }

    void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
        var selectedContextItems = hierarchyListBox.GetSelectedContextItems();

        if (selectedContextItems.Count == 0) return;

        // The selection is placed on the clipboard before anything is removed. For Cut, the items
        // deleted are the categories and narratives held by the clipboard object.
        var clipboardObject = new ClipboardObject(selectedContextItems);

        ClipboardHelper.SetData(clipboardObject);

        if (e.Command == ApplicationCommands.Cut)
        {
            var itemsToBeDeleted = new List<ContextItem>();
            itemsToBeDeleted.AddMany(clipboardObject.Categories);
            itemsToBeDeleted.AddMany(clipboardObject.Narratives);

            this.Delete_Worker(hierarchyListBox, itemsToBeDeleted);
        }
        e.Handled = true;
    }

    void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
        // CanExecute runs the same worker in test mode, so the enabled state and the actual paste
        // apply identical rules.
        e.CanExecute = this.Paste_Worker(hierarchyListBox, testOnly: true, wantsPasteAsChild: e.Command == Commands.PasteAsChild);
    }

    void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
        this.Paste_Worker(hierarchyListBox, testOnly: false, wantsPasteAsChild: e.Command == Commands.PasteAsChild);
    }

    /// <summary>
    /// Returns whether a paste is possible. It fails for a null list, for no clipboard object, or
    /// when PasteAsChild is asked for but CanPasteAsChild refuses. Unless testOnly is set, it also
    /// inserts the clipboard's categories and narratives.
    /// </summary>
    bool Paste_Worker(HierarchyListBox? hierarchyListBox, bool testOnly, bool wantsPasteAsChild)
    {
        if (hierarchyListBox is null) return false;
        if (ClipboardHelper.TryGetData<ClipboardObject>(out var clipboardObject) is false) return false;

        if (wantsPasteAsChild && CanPasteAsChild(hierarchyListBox) is false) return false;

        // Categories can be pasted into any list, but narratives need a list that accepts
        // narratives.
        var canExecute = clipboardObject.HasCategories || (hierarchyListBox.CanAddNarratives && clipboardObject.HasNarratives);

        if (canExecute && testOnly is false)
        {
            // A child paste targets the selected item as a category, and other pastes target the
            // list's owning category. With no category, pasting goes to the report's top level.
            var selectedCategory = wantsPasteAsChild ? (Category?)hierarchyListBox.SelectedItem : hierarchyListBox.OwningCategory;

            var targetCollection = selectedCategory?.Subcategories ?? this.Report.Categories;

            var rootCategory = this.ActiveItem as Category;
            // A sibling paste goes after the active category. If it sits at index 2, items are
            // inserted at 3, 4 and so on. A category not in the target gives IndexOf -1, so
            // insertion starts at 0.
            int? insertionIndex = wantsPasteAsChild || rootCategory is null ? null : targetCollection.IndexOf(rootCategory) + 1;

            // Each pasted name is added to the set once used, so pasted items stay unique against
            // each other as well as against existing siblings.
            var targetNames = targetCollection.Select(q => q.Name).ToHashSet(false);

            foreach (var category in clipboardObject.Categories)
            {
                category.Name = category.Name.MakeUnique(targetNames);
                targetNames.Add(category.Name);

                if (insertionIndex.HasValue)
                {
                    targetCollection.Insert(insertionIndex.Value, category);
                    insertionIndex = insertionIndex + 1;
                }
                else
                {
                    targetCollection.Add(category);
                }
            }

            if (selectedCategory is not null)
            {
                // Narratives are placed only when there is a target category. A sibling paste puts
                // them after the active narrative, and otherwise they are appended.
                var narrative = wantsPasteAsChild ? null : this.ActiveItem as Narrative;
                insertionIndex = narrative is null ? default(int?) : selectedCategory.Narratives.IndexOf(narrative) + 1;

                var targetSummaries = selectedCategory.Narratives.Select(q => q.Summary).ToHashSet(false);

                foreach (var narr in clipboardObject.Narratives)
                {
                    narr.Summary = narr.Summary.MakeUnique(targetSummaries);
                    targetSummaries.Add(narr.Summary);

                    if (insertionIndex.HasValue)
                    {
                        selectedCategory.Narratives.Insert(insertionIndex.Value, narr);
                        insertionIndex = insertionIndex + 1;
                    }
                    else
                    {
                        selectedCategory.Narratives.Add(narr);
                    }
                }
            }
        }
        return canExecute;
    }

    void InteractivePreview_Executed(object sender, RoutedEventArgs e)
    {
        var interactivePreviewPage = new InteractivePreviewPage(this.Report, this.JumpTo);
        // The preview is pushed onto the owning window with JumpTo, so it can navigate back into
        // this editor.
        this.OwningWindow.PushContent(interactivePreviewPage);
    }

    void ResetLayout_Executed(object sender, ExecutedRoutedEventArgs e) => ResetLayout();

    HierarchyListBox? GetHierarchyListBox(object originalSource)
    {
        var frameworkElement = originalSource as FrameworkElement;
        // Walks up from the element that raised the command to the nearest HierarchyListBox within
        // this page. If none is found it falls back to the last focused list, which may be null.
        var hierarchyListBox = frameworkElement?.FindAncestorOfType<HierarchyListBox>(false, this);
        if (hierarchyListBox is null)
        {
            hierarchyListBox = this.LastFocusedHierarchyListBox;
        }
        return hierarchyListBox;
    }

    void GeneralInformation_Executed(object sender, ExecutedRoutedEventArgs e) => GeneralInfoEditor.Show(Window.GetWindow(this), this.Report.GeneralInfo);

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler? PropertyChanged;

    [InUse("NotifyPropertyChanged", "Used via INotifyPropertyChanged")]
    void NotifyPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChangedEventArgs eventArgs = new(propertyName);

        this.PropertyChanged?.Invoke(this, eventArgs);
    }

    #endregion

    #region ContextEditorPageBase abstracts and overrides

    void FocusActiveItemEditor()
    {
        // Focuses the first focusable element of the editor content, or the presenter itself when
        // the content is not a FrameworkElement.
        var element = this.ActiveItemEditorPresenter.Content as FrameworkElement ?? this.ActiveItemEditorPresenter;
        element.FocusFirst(true);
    }

    public override bool IsDirty
    {
        get
        {
            // Dirty only when the current editor content implements ISupportsIsDirtyCheck and
            // reports changes. Any other content counts as clean.
            return this.ActiveItemEditorPresenter.Content is ISupportsIsDirtyCheck iid && iid.IsDirty;
        }
    }

    /// <summary>
    /// With no checkable editor there is nothing to save, so the result is true.
    /// </summary>
    public override bool SaveChanges() => (this.ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;

    public override void DiscardChanges()
    {
        (this.ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.DiscardChanges();
    }

    protected override HierarchyListBox GetRootCategoriesList() => this.RootCategoriesList;

    /// <summary>
    /// Saves the report through the shared report context manager, the same call PreClose makes.
    /// </summary>
    public override void Save() => ContextManager<Report, ReportManager>.Shared.Save(Report);

    #endregion
}
