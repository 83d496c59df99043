/*
 * Edits a report's category tree as cascading columns. The root list shows the top-level
 * categories. Each time one category is selected alone, a new column to the right shows its
 * subcategories and narratives, and the item selected in the focused list chooses the editor shown
 * in ActiveItemEditorPresenter. Routed commands create, delete, cut, copy and paste items, move
 * focus between columns and open the report dialogs. Creation and column navigation are disabled
 * while that editor holds unsaved changes. The handlers share LastFocusedHierarchyListBox,
 * jumpQueue and the column list MainSizableColumns.Items, and closing the page saves both the
 * layout and the report.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Dialogs;
using TextBox = System.Windows.Controls.TextBox;

namespace TorraRa.Wpf.Pages;

#region Dependency Properties

public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    #region Report

    /// <summary>
    /// Read-only attached property that inherits down the element tree, so any descendant can read
    /// the page's report through GetReport. Only code holding this key can set it, which here is
    /// the private setter of Report.
    /// </summary>
    private static readonly DependencyPropertyKey ReportPropertyKey =
        DependencyProperty.RegisterAttachedReadOnly(
            name: "Report",
            propertyType: typeof(Report),
            ownerType: typeof(ReportEditorPage),
            defaultMetadata: new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    public static readonly DependencyProperty ReportProperty = ReportPropertyKey.DependencyProperty;

    /// <summary>
    /// Reads the value inherited from the nearest ReportEditorPage ancestor; it is null for an
    /// element outside such a page, because the default metadata value is null.
    /// </summary>
    [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
    public static Report GetReport(FrameworkElement frameworkElement) =>
        (Report)frameworkElement.GetValue(ReportProperty);

    public Report Report
    {
        get => GetReport(this);
        private set => SetValue(ReportPropertyKey, value);
    }

    #endregion Report
}

#endregion Dependency Properties

#region Commands

public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    /// <summary>
    /// Makes the first-visibility handler in the constructor run its work only once, even when the
    /// page is hidden and shown again.
    /// </summary>
    private bool FirstFocusRan;

    /// <summary>
    /// Page-level bindings serve the whole page. The list navigation and Delete bindings go on
    /// RootCategoriesList here and are repeated for each child list when that list is created in
    /// HierarchyListBox_SelectionChanged.
    /// </summary>
    private void InitializeCommands()
    {
        CommandBindings
                    .Add(Commands.AddCategory, CreateCategory_Executed, CreateCategory_CanExecute)
                    .Add(Commands.AddNarrative, CreateNarrative_Executed, CreateNarrative_CanExecute)
                    .Add(ApplicationCommands.Cut, CutCopy_Executed, CutCopy_CanExecute)
                    .Add(ApplicationCommands.Copy, CutCopy_Executed, CutCopy_CanExecute)
                    .Add(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute)
                    .Add(Commands.PasteAsChild, Paste_Executed, Paste_CanExecute)
                    .Add(Commands.PasteAsSibling, Paste_Executed, Paste_CanExecute)
                    .Add(CommonCommands.InteractivePreview, InteractivePreview_Executed)
                    .Add(Commands.GeneralInformation, GeneralInformation_Executed)
                    .Add(Commands.FieldNotes, FieldNotes_Executed)
                    .Add(Commands.Estimate, Estimate_Executed)
                    .Add(CommonCommands.ResetLayout, ResetLayout_Executed);

        RootCategoriesList.CommandBindings
                    .Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute)
                    .Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute)
                    .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);

        // Each MoveTo command is bound without a CanExecute handler, unlike MoveToPreviousList and
        // MoveToNextList, so the dirty-editor check does not apply to them.
        Commands.MoveToCommands.ForEach(moveToCommand
            => RootCategoriesList.CommandBindings.Add(moveToCommand, MoveTo_Executed));
    }

    #region Move To Commands

    /// <summary>
    /// Moving between lists is refused while the editor is dirty, so selection cannot change under
    /// unsaved edits.
    /// </summary>
    protected override void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = !IsDirty;
        e.Handled = true;
    }

    private void MoveToPreviousList_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // sender is the HierarchyListBox running the command. Look up its
        // position in MainSizableColumns.Items; the previous item is the
        // predecessor column's HLB (or the root list if we're at index 0).
        List<HierarchyListBox> childLists = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
        // The root list is not in MainSizableColumns.Items, so for it IndexOf returns -1 and the
        // method returns early. Positions in Items and in childLists match only while every column
        // item is a HierarchyListBox.
        int senderIndex = MainSizableColumns.Items.IndexOf(sender);

        if (senderIndex == -1)
        {
            return;
        }

        if (senderIndex == 0)
        {
            RootCategoriesList.EnsureSelection(true);
        }
        else
        {
            childLists[senderIndex - 1].EnsureSelection(true);
        }
        e.Handled = true;
    }

    private void MoveToNextList_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // sender is the HierarchyListBox running the command. Look up
        // its position in MainSizableColumns.Items; the next column is
        // sender+1 (nothing happens if we're already at the last one).
        List<HierarchyListBox> childLists = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();

        // The root list sits to the left of all child columns, so its next list is always
        // childLists[0].
        if (sender == RootCategoriesList)
        {
            if (childLists.Count == 0)
            {
                return;
            }

            childLists[0].EnsureSelection(true);
            e.Handled = true;
            return;
        }

        int senderIndex = MainSizableColumns.Items.IndexOf(sender);

        // For example, with three child lists a sender at index 2 is the last column, since 2 >= 3
        // - 1, and nothing moves.
        if (senderIndex >= childLists.Count - 1)
        {
            return;
        }

        childLists[senderIndex + 1].EnsureSelection(true);
        e.Handled = true;
    }

    protected override void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.Command == Commands.MoveToEditor)
        {
            FocusActiveItemEditor();
            return;
        }

        if (e.Command == Commands.MoveToList1)
        {
            RootCategoriesList.EnsureSelection(true);
            return;
        }

        List<HierarchyListBox> childLists = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
        // MoveToEditor and MoveToList1 were handled above, and the offset of 2 maps the remaining
        // array entries onto child lists. An entry at array index 2 gives childLists[0], and index
        // 4 gives childLists[2]. A command beyond the existing columns is ignored.
        int i = Array.IndexOf(Commands.MoveToCommands, e.Command) - 2;

        if ((i < 0) || (i >= childLists.Count))
        {
            return;
        }

        childLists[i].FocusFirst();
    }

    #endregion Move To Commands
    #region Hierarchy Commands

    /// <summary>
    /// Needs a target list, which the constructor sets to the root list, and a clean editor.
    /// </summary>
    private bool CreateCategory_CanExecute() =>
        (LastFocusedHierarchyListBox != null) && !IsDirty;

    private void CreateCategory_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CreateCategory_CanExecute();
        e.Handled = true;
    }

    private void CreateCategory_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        if (CreateCategory_CanExecute())
        {
            CreateCategory();
        }
    }

    /// <summary>
    /// Adds a category beside the items of the last focused list: into that list's owning category,
    /// or into the report root when the list has no owning category. The suppressPrompt argument is
    /// used by the first-show handler to seed an empty report without asking.
    /// </summary>
    private void CreateCategory(bool suppressPrompt = false)
    {
        Category category = LastFocusedHierarchyListBox?.OwningCategory;
        CategoryCollection categories = category == null ? Report.Categories : category.Subcategories;
        // A null owning category makes the whole expression null, so the level is 0. An owning
        // category at level 1 gives level 2.
        int hierarchyLevel = category?.HierarchyLevel + 1 ?? 0;
        bool libraryHasTemplateType = Report.Library?.LibraryFormat.GetInfo().RequiresTemplateType ?? false;
        bool libraryHasReportItemType = Report.Library?.ReportFormat.GetInfo().RequiresItemType ?? false;

        // Only a new root category may be seeded from the library. When the report format requires
        // an item type, the dialog is always used. When only a template type is required, the
        // dialog is used for an empty report if the user agrees, and choosing No falls through to
        // a plain new category.
        if (hierarchyLevel == 0)
        {
            bool wantsToInit = false;

            if (libraryHasReportItemType)
            {
                wantsToInit = true;
            }
            else if (  // report has no root categories
                libraryHasTemplateType
                && (categories.Count == 0)
            )
            {
                wantsToInit = suppressPrompt     // seed silently, no Yes/No prompt
                    || Prompts.YesNo("Initialize from Library?",
                    "There are no existing categories in this report.\r\n"
                    + "Would you like to re-initialize it from the library?\r\n\r\n"
                    + "Note: Select no to simply add a new category.");
            }

            if (wantsToInit)
            {
                // The dialog creates the root category itself, with JumpTo to navigate to it, so
                // nothing is added here.
                NewRootCategoryDialog.Create(OwningWindow, Report, JumpTo);

                return;
            }
        }

        IEnumerable<string> categoryNames = categories.Select(category => category.Name);
        // A library that defines a report item type names new categories after it, for example
        // "New Room" for the type "Room"; otherwise the name is "New Category".
        string defaultCategoryName = Report.Library?.ReportItemType is string reportItemType
            ? $"New {reportItemType}"
            : "New Category";
        // The name is passed through MakeUnique against the sibling names, compared
        // case-insensitively in the current culture.
        string newCategoryName = defaultCategoryName.MakeUnique(categoryNames, StringComparison.CurrentCultureIgnoreCase);
        Category newCategory = new() { Name = newCategoryName };

        categories.Add(newCategory);

        // Selecting the new item starts the column cascade for it before focus moves to its
        // editor.
        LastFocusedHierarchyListBox?.SelectAndFocusItem(newCategory);
        LastFocusedHierarchyListBox?.FocusSelectionIfAny();
        FocusActiveItemEditor();
    }

    private bool CreateNarrative_CanExecute() =>
        (LastFocusedHierarchyListBox?.CanAddNarratives ?? false)
        && !IsDirty;

    private void CreateNarrative_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.CanExecute = CreateNarrative_CanExecute();
        e.Handled = true;
    }

    /// <summary>
    /// Unlike CreateCategory_Executed, this marks the event handled only after the check passes.
    /// </summary>
    private void CreateNarrative_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (!CreateNarrative_CanExecute())
        {
            return;
        }

        e.Handled = true;

        // Narratives need an owning category, so the root list, whose OwningCategory is null,
        // never gets one here.
        if (LastFocusedHierarchyListBox?.OwningCategory is not { } category)
        {
            return;
        }

        IEnumerable<string> narrativeNames = category.Narratives.Select(narrative => narrative.Summary);
        string newNarrativeName = "New Narrative".MakeUnique(narrativeNames, StringComparison.CurrentCultureIgnoreCase);
        Narrative newNarrative = new()
        {
            Summary = newNarrativeName,
            IsIncluded = true
        };

        category.Narratives.Add(newNarrative);

        LastFocusedHierarchyListBox?.SelectAndFocusItem(newNarrative);
        FocusActiveItemEditor();
    }

    /// <summary>
    /// Static and cast directly, because Delete is bound only on HierarchyListBox instances: the
    /// root list and each child list.
    /// </summary>
    private static void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        HierarchyListBox hierarchyListBox = (HierarchyListBox)sender;
        List<ContextItem> selectedItems = hierarchyListBox.GetSelectedContextItems();

        e.CanExecute = selectedItems.Count > 0;
        e.Handled = true;
    }

    private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        HierarchyListBox hierarchyListBox = (HierarchyListBox)sender;
        List<ContextItem> selectedItems = hierarchyListBox.GetSelectedContextItems();

        if (selectedItems.Count == 0)
        {
            return;
        }

        // Deletion stops unless the user confirms it.
        if (!TorraRa.Wpf.Controls.HierarchyListBox.ConfirmDelete(selectedItems))
        {
            return;
        }

        Delete_Worker(hierarchyListBox, selectedItems);
    }

    private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // The command may come from a control inside a list, so the list is found from the
        // original source. If no list is found, the last focused list is used.
        HierarchyListBox senderHierarchyListBox = GetHierarchyListBox(e.OriginalSource);

        e.CanExecute = senderHierarchyListBox?.GetSelectedContextItems().Count > 0;
        e.Handled = true;
    }

    private void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        HierarchyListBox hierarchyListBox = GetHierarchyListBox(e.OriginalSource);

        if (hierarchyListBox == null)
        {
            return;
        }

        List<ContextItem> selectedItems = hierarchyListBox.GetSelectedContextItems();

        if (selectedItems.Count == 0)
        {
            return;
        }

        ClipboardObject clipboardObject = new(selectedItems);

        // The selection goes to the clipboard before anything is removed, so a Cut can still be
        // pasted.
        ClipboardHelper.SetData(clipboardObject);

        if (e.Command == ApplicationCommands.Cut)
        {
            // Cut removes the items held by the clipboard object, categories first and then
            // narratives, without the confirmation that Delete asks for.
            List<ContextItem> cutItems = [];

            cutItems.AddMany(clipboardObject.Categories);
            cutItems.AddMany(clipboardObject.Narratives);
            Delete_Worker(hierarchyListBox, cutItems);
        }

        e.Handled = true;
    }

    private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;

        HierarchyListBox senderHierarchyListBox = GetHierarchyListBox(e.OriginalSource);

        // CanExecute runs the same worker in test mode, so the command is enabled exactly when a
        // real paste would do something.
        e.CanExecute = Paste_Worker(senderHierarchyListBox, true, e.Command == Commands.PasteAsChild);
    }

    private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        HierarchyListBox hierarchyListBox = GetHierarchyListBox(e.OriginalSource);

        Paste_Worker(hierarchyListBox, false, e.Command == Commands.PasteAsChild);
    }

    /// <summary>
    /// Returns whether a paste is possible. Categories can always be pasted, while narratives need
    /// a list that can hold them. Unless testOnly is set, it also performs the paste.
    /// </summary>
    private bool Paste_Worker(HierarchyListBox hierarchyListBox, bool testOnly, bool wantsPasteAsChild)
    {
        if (hierarchyListBox == null)
        {
            return false;
        }

        if (!ClipboardHelper.TryGetData(out ClipboardObject clipboardObject))
        {
            return false;
        }

        if (wantsPasteAsChild && !CanPasteAsChild(hierarchyListBox))
        {
            return false;
        }

        bool canDoPaste = clipboardObject.HasCategories || (hierarchyListBox.CanAddNarratives && clipboardObject.HasNarratives);

        if (canDoPaste && !testOnly)
        {
            // As child, the selected item becomes the parent; CanPasteAsChild has already been
            // checked. Otherwise items land beside the list's own items, and a null owning
            // category means the report root.
            Category destinationCategory = wantsPasteAsChild
                ? (Category)hierarchyListBox.SelectedItem
                : hierarchyListBox.OwningCategory;
            CategoryCollection categories = destinationCategory != null
                ? destinationCategory.Subcategories
                : Report.Categories;

            // A sibling paste goes right after the active category. If the active category is at
            // index 2, pasted categories go to 3, 4 and so on, keeping clipboard order. When the
            // active item is not a Category, or the paste is as child, they are appended. An
            // active category not found in the collection gives -1 + 1, which is index 0.
            int? insertAt = wantsPasteAsChild ? null : (ActiveItem as Category) is { } cat ? categories.IndexOf(cat) + 1 : null;
            HashSet<string> categoryNames = categories.Select(q => q.Name).ToHashSet<string>();

            foreach (Category pastedCategory in clipboardObject.Categories)
            {
                // The running name set also catches clashes between two pasted items. For example,
                // two pasted categories with the same name are made unique against each other as
                // well as against the existing ones.
                pastedCategory.Name = pastedCategory.Name.MakeUnique(categoryNames, StringComparison.CurrentCultureIgnoreCase);
                categoryNames.Add(pastedCategory.Name);

                if (insertAt is not null)
                {
                    categories.Insert(insertAt.Value, pastedCategory);
                    insertAt += 1;
                }
                else
                {
                    categories.Add(pastedCategory);
                }
            }

            // The report root holds only categories, so narratives are pasted only when there is a
            // destination category, using the same insert-after-active rule.
            if (destinationCategory != null)
            {
                int? narrativeInsertAt = wantsPasteAsChild
                    ? null
                    : (ActiveItem as Narrative) is { } narrative
                        ? destinationCategory.Narratives.IndexOf(narrative) + 1
                        : null;
                HashSet<string> narrativeSummaries = destinationCategory.Narratives.Select(q => q.Summary).ToHashSet<string>();

                foreach (Narrative pastedNarrative in clipboardObject.Narratives)
                {
                    pastedNarrative.Summary = pastedNarrative.Summary.MakeUnique(narrativeSummaries, StringComparison.CurrentCultureIgnoreCase);
                    narrativeSummaries.Add(pastedNarrative.Summary);

                    if (narrativeInsertAt is not null)
                    {
                        destinationCategory.Narratives.Insert(narrativeInsertAt.Value, pastedNarrative);
                        narrativeInsertAt += 1;
                    }
                    else
                    {
                        destinationCategory.Narratives.Add(pastedNarrative);
                    }
                }
            }
        }

        return canDoPaste;
    }

    /// <summary>
    /// Opens the preview on top of this page in the owning window, passing JumpTo so the preview
    /// can navigate back to items.
    /// </summary>
    private void InteractivePreview_Executed(object sender, RoutedEventArgs e)
    {
        InteractivePreviewPage interactivePreviewPage = new(this.Report, JumpTo);

        OwningWindow.PushContent(interactivePreviewPage);
    }

    private void ResetLayout_Executed(object sender, ExecutedRoutedEventArgs e) => ResetLayout();

    /// <summary>
    /// The ancestor search excludes the source itself and stops at this page. The result falls back
    /// to LastFocusedHierarchyListBox when the source is not inside a list.
    /// </summary>
    private HierarchyListBox GetHierarchyListBox(object originalSource) =>
        (originalSource as FrameworkElement)?.FindAncestorOfType<HierarchyListBox>(includeSelf: false, stopAt: this) ?? LastFocusedHierarchyListBox;

    #endregion Hierarchy Commands
    #region General Commands

    private void GeneralInformation_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // All three general commands open the same dialog on different tabs.
        ReportInfoDialog.Show(Window.GetWindow(this), Report, ReportInfoDialog.Tab.GeneralInfo, JumpTo);
    }

    private void FieldNotes_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ReportInfoDialog.Show(Window.GetWindow(this), Report, ReportInfoDialog.Tab.FieldNotes, JumpTo);
    }

    private void Estimate_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ReportInfoDialog.Show(Window.GetWindow(this), Report, ReportInfoDialog.Tab.Estimate, JumpTo);
    }

    #endregion General Commands
}

#endregion Commands

#region Event Handling

partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    protected override HierarchyListBox GetRootCategoriesList() => RootCategoriesList;

    protected override BriroZo.Wpf.Controls.SizableColumnsControl GetCascadedListsColumns() => MainSizableColumns;
}

#endregion Event Handling

#region Event Handling
public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    /// <summary>
    /// Shared by the root list and every child list. Besides mirroring the selection, it rebuilds
    /// the columns to the right of the sender and updates the active items when the sender has
    /// focus.
    /// </summary>
    private void HierarchyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        HierarchyListBox senderHierarchyListBox = (HierarchyListBox)sender;

        // Mirror ListBox.SelectedItems onto each item's IsSelected.
        foreach (ContextItem selectableItem in senderHierarchyListBox.Items.OfType<ContextItem>())
        {
            selectableItem.IsSelected = senderHierarchyListBox.SelectedItems.Contains(selectableItem);
        }

        // Remove any lists after this one (all of them if this is the
        // root list, which isn't in the list of child lists).
        int senderIndex = MainSizableColumns.Items.IndexOf(senderHierarchyListBox) + 1;

        while (MainSizableColumns.Items.Count > senderIndex)
        {
            MainSizableColumns.Items.RemoveAt(MainSizableColumns.Items.Count - 1);
        }

        List<ContextItem> totalSelectedItems = senderHierarchyListBox.GetSelectedContextItems();

        // A child column opens only for exactly one selected Category. Multiple selection or a
        // narrative leaves no column to the right.
        ContextItem contextItem = totalSelectedItems.Count == 1 ? totalSelectedItems.First() : null;

        CompositeCollection childItems = contextItem is Category category
            ? new CompositeCollection().AddCollections(category.Subcategories, category.Narratives) as CompositeCollection
            : null;

        if (childItems != null)
        {
            var childListBox = new HierarchyListBox { ItemsSource = childItems, OwningCategory = contextItem as Category };

            childListBox.GotFocus += HierarchyListBox_GotFocus;
            // The handlers are attached before a selection is set below, so selecting in the new
            // list fires this method again and the cascade continues into further columns.
            childListBox.SelectionChanged += HierarchyListBox_SelectionChanged;

            MainSizableColumns.Items.Add(childListBox);

            childListBox.CommandBindings.Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute);
            childListBox.CommandBindings.Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute);
            childListBox.CommandBindings.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);
            Commands.MoveToCommands.ForEach(moveToCommand => childListBox.CommandBindings.Add(moveToCommand, MoveTo_Executed));

            // A pending jump decides the selection. Only when the jump asks for focus on the
            // current column is it marked complete and the selection focused.
            if (jumpQueue.TryDequeue(out ContextItem jumpItem))
            {
                childListBox.SelectedItem = jumpItem;

                if (jumpQueue.ShouldFocusCurrent)
                {
                    jumpQueue.JumpComplete = true;
                    childListBox.FocusSelectionIfAny();
                }
            }
            else
            {
                // Preserve the selection by passing it on here.
                // Otherwise we lose state unnecessarily in the "win back" navigation.
                // Note that the ItemsSource above is not from a hierarchy list and may contain sub-categories.

                List<ISelectable> selectedItems = CollectionViewSource.GetDefaultView(childItems).OfType<ISelectable>().Where(selectableItem => selectableItem.IsSelected).ToList();

                if (selectedItems.Count > 0)
                {
                    childListBox.SelectMany(selectedItems);
                }
                else
                {
                    if (CollectionViewSource.GetDefaultView(childItems).OfType<ContextItem>().FirstOrDefault() is { } firstContextItem)
                    {
                        childListBox.SelectMany(firstContextItem);
                    }
                }
            }

            if (childListBox.SelectedItems.OfType<object>().FirstOrDefault() is { } firstSelected)
            {
                childListBox.ScrollIntoView(firstSelected);
            }
        }

        // Only a change in the list with keyboard focus updates the active items and editor.
        // Programmatic selections in the cascade change neither.
        if (senderHierarchyListBox.IsKeyboardFocusWithin)
        {
            SetActiveItems(totalSelectedItems);

            BringIntoViewWithNextList(senderHierarchyListBox);
        }
    }
}

#endregion Event Handling
#region Protected Event Handling

partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    /// <summary>
    /// The layout is saved first, then the report, and only then does the base close logic run.
    /// </summary>
    protected override void PreClose()
    {
        Settings.Current.LayoutDefinitions.Save(MainLayoutGrid, MainSizableColumns);

        ReportManager.Shared.Save(Report);
        base.PreClose();
    }
}

#endregion Protected Event Handling
#region Public Methods
public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    /// <summary>
    /// Falls back to the presenter itself when its content is not a FrameworkElement, for example
    /// while it is empty.
    /// </summary>
    private void FocusActiveItemEditor()
    {
        (ActiveItemEditorPresenter.Content as FrameworkElement ?? ActiveItemEditorPresenter).FocusFirst(post: true);
    }

    /// <summary>
    /// These three members delegate to the current editor. An editor without dirty tracking counts
    /// as clean, and saving it counts as a success.
    /// </summary>
    public override bool IsDirty => (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.IsDirty ?? false;

    public override bool SaveChanges() => (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;

    public override void DiscardChanges() => (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.DiscardChanges();

    /// <summary>
    /// The base layout is reset first, then this page's grid and column layout.
    /// </summary>
    public override void ResetLayout()
    {
        base.ResetLayout();
        Settings.Current.LayoutDefinitions.Reset(MainLayoutGrid, MainSizableColumns);
    }

    public override void Save() => ReportManager.Shared.Save(Report);
}

#endregion Public Methods
#region INotifyPropertyChanged implementation
public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    [InUse(nameof(NotifyPropertyChanged), "Used via INotifyPropertyChanged")]
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // Raised with the calling member's name unless one is passed in.
        PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);

        PropertyChanged?.Invoke(this, args);
    }
}

#endregion INotifyPropertyChanged implementation
#region Start of ReportEditorPage
public partial class ReportEditorPage : ContextEditorPageBase, INotifyPropertyChanged
{
    public ReportEditorPage(Report report) : base(report)
    {
        // Report is set before InitializeComponent, so elements built from markup can read the
        // inherited value. InitializeCommands and later steps need the named elements that
        // InitializeComponent creates.
        Report = report;

        InitializeComponent();
        InitializeCommands();
        InitializeEvents();

        SearchBar.JumpToDelegate = JumpTo;

        // The editor pane follows the active item(s) (see PageBase.GetEditorForItem).
        ActiveItemEditorPresenter.SetBinding(ContentPresenter.ContentProperty, new MultiBinding
        {
            Converter = new BriroZo.Wpf.Converters.InlineMultiConverter { Convert = GetEditorForItem },
            Bindings = { new Binding { Path = new PropertyPath(ActiveItemProperty), Source = this },
                         new Binding { Path = new PropertyPath(ActiveItemsProperty), Source = this } }
        });

        // On the first time the page becomes visible, an empty report gets a category without a
        // prompt. The call goes through the dispatcher, so it runs after the current visibility
        // change is processed.
        IsVisibleChanged += (sender, e) =>
        {
            if (!IsVisible)
            {
                return;
            }

            if (FirstFocusRan)
            {
                return;
            }

            FirstFocusRan = true;

            if (Report.Categories.Count == 0)
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() => CreateCategory(suppressPrompt: true)));
            }
        };

        // Gives the create and paste commands a target before any list has received focus.
        LastFocusedHierarchyListBox = RootCategoriesList;

        RootCategoriesList.SelectionChanged += HierarchyListBox_SelectionChanged;
        RootCategoriesList.GotFocus += HierarchyListBox_GotFocus;
        RootCategoriesList.ItemsSource = Report.Categories;

        // Registers the grid and column layouts under their keys, so PreClose and ResetLayout can
        // save and reset them.
        Settings.Current.LayoutDefinitions
            .Initialize("ContextHierarchyEditor", MainLayoutGrid)
            .Initialize("ContextHierarchyEditorColumns", MainSizableColumns, MainSizableColumns.GetLayoutData, MainSizableColumns.ApplyLayoutData);
    }

    private void InitializeEvents()
    {
        // Marking the event handled stops it from going further up the tree. A saved item can
        // change what a search would match, so existing search results are reset.
        AddHandler(GlobalEvents.ItemSavedEvent, new RoutedEventHandler((s, e) =>
        {
            e.Handled = true;

            ContextItem savedItem = ((GlobalEvents.ItemSavedEventArgs)e).ContextItem;

            SearchBar.ResetSearchResults();
        }));
    }

    /// <summary>
    /// Selects an item in the root list once the page loads, which starts the column cascade.
    /// </summary>
    protected override void OnLoaded() => RootCategoriesList.EnsureSelection(true);
}

#endregion Start of ReportEditorPage
