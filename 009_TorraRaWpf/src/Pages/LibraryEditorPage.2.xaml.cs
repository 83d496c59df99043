/*
 * Runs the editing page for one library as columns of hierarchy lists: a fixed root list of
 * top-level categories, plus child columns built on the fly whenever a single category is
 * selected. Selecting in any list removes every column to its right and, for a single selected
 * category, appends a new column of its subcategories followed by its narratives. Page-level and
 * list-level command bindings handle creating, deleting, cut, copy and paste, and moving focus
 * between lists; most of these read LastFocusedHierarchyListBox or the list that raised the
 * command. The active item editor's dirty state blocks creating items and moving between lists.
 * Layout is restored from settings in the constructor and saved, together with the library, when
 * the page closes.
 */
using BriroZo.Core;
using BriroZo.Core.Delegates;
using BriroZo.Core.Interfaces;
using BriroZo.Windows.Extensions.System.Windows;
using BriroZo.Windows.Extensions.System.Windows.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using BriroZo.Wpf.Interfaces;
using TorraRa.Model;
using TorraRa.Printing;
using TorraRa.Wpf.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using BriroZo.Core.IEnumerableT;

namespace TorraRa.Wpf.Pages
{
    public partial class LibraryEditorPage : ContextEditorPageBase, INotifyPropertyChanged
    {
        #region Attached Properties

        /// <summary>
        /// Registered as a read-only attached property with Inherits, so every element under the
        /// page can read the library through GetLibrary, while only code holding the key can set
        /// it.
        /// </summary>
        private static readonly DependencyPropertyKey LibraryPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly(
                nameof(Library),
                typeof(Library),
                typeof(LibraryEditorPage),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits)
            );

        /// <summary>
        /// Public handle for reading and binding; writing needs LibraryPropertyKey, which stays
        /// private.
        /// </summary>
        public static readonly DependencyProperty LibraryProperty = LibraryPropertyKey.DependencyProperty;

        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static Library GetLibrary(FrameworkElement frameworkElement) =>
            (Library)frameworkElement.GetValue(LibraryProperty);

        /// <summary>
        /// Set as the first step of the constructor, so the value is already on the page when
        /// InitializeComponent builds the named child elements.
        /// </summary>
        public Library Library { 
            get => GetLibrary(this); 
            private set => SetValue(LibraryPropertyKey, value); 
        }

        #endregion //Attached Properties

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [InUse("NotifyPropertyChanged", "Used with INotifyPropertyChanged implementation")]
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(this, args);
        }

        #endregion //INotifyPropertyChanged

        /// <summary>
        /// Library is set first and InitializeComponent runs before anything touches
        /// RootCategoriesList, SearchBar or MainSizableColumns, which it creates.
        /// LastFocusedHierarchyListBox starts as the root list, so the create commands have a
        /// target before any list gets focus. The layout definitions then restore the saved grid
        /// layout and the column sizes through the columns' own get and apply methods.
        /// </summary>
        public LibraryEditorPage(Library library) : base(library) 
        {
            Library = library;
            InitializeComponent();
            InitializeCommands();
            InitializeEvents();
            SearchBar.JumpToDelegate = new JumpToDelegate(JumpTo);
            LastFocusedHierarchyListBox = RootCategoriesList;
            RootCategoriesList.SelectionChanged += HierarchyListBox_SelectionChanged;
            RootCategoriesList.GotFocus += HierarchyListBox_GotFocus;
            RootCategoriesList.ItemsSource = Library.Categories;
            Settings.Current.LayoutDefinitions
                .Initialize("ContextHierarchyEditor", MainLayoutGrid)
                .Initialize(
                    "ContextHierarchyEditorColumns",
                    MainSizableColumns,
                    MainSizableColumns.GetLayoutData,
                    MainSizableColumns.ApplyLayoutData
                );
        }

        private void InitializeEvents()
        {
            // When an ItemSaved routed event reaches the page, the search bar's results are
            // cleared and the event is marked handled so it stops here.
            AddHandler(GlobalEvents.ItemSavedEvent, new RoutedEventHandler((s, e) =>
            {
                e.Handled = true;
                SearchBar.ResetSearchResults();
            }));
        }

        protected override void OnLoaded()
        {
            RootCategoriesList.EnsureSelection(true);
        }

        private void InitializeCommands()
        {
            // Cut and Copy share one handler pair and tell each other apart by e.Command; Paste,
            // PasteAsChild and PasteAsSibling likewise share one pair, with the as-child flag
            // taken from the command.
            CommandBindings
                .Add(Commands.AddCategory, CreateCategory_Executed, CreateCategory_CanExecute)
                .Add(Commands.AddNarrative, CreateNarrative_Executed, CreateNarrative_CanExecute)
                .Add(ApplicationCommands.Cut, CutCopy_Executed, CutCopy_CanExecute)
                .Add(ApplicationCommands.Copy, CutCopy_Executed, CutCopy_CanExecute)
                .Add(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute)
                .Add(Commands.PasteAsChild, Paste_Executed, Paste_CanExecute)
                .Add(Commands.PasteAsSibling, Paste_Executed, Paste_CanExecute)
                .Add(Commands.NewReport, CreateReport_Executed)
                .Add(Commands.GeneralInformation, GeneralInformation_Executed)
                .Add(BriroZo.Wpf.Commands.CommonCommands.ResetLayout, ResetLayout_Executed)
            ;
            // Navigation and Delete are bound on the list itself rather than the page, so the
            // sender is always the list. Child columns get the same bindings when they are created
            // in HierarchyListBox_SelectionChanged, so any change here must be made there too.
            RootCategoriesList.CommandBindings
                .Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute)
                .Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute)
                .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
            ;
            Commands.MoveToCommands.ForEach(moveToCommand => 
                RootCategoriesList.CommandBindings.Add(moveToCommand, MoveTo_Executed)
            );
        }

        protected override void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Moving between lists is disabled while the active item editor has unsaved changes.
            e.CanExecute = !IsDirty;
            e.Handled = true;
        }

        private void MoveToPreviousList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender's position in MainSizableColumns.Items is used directly as an index into
            // the filtered list, which relies on every column being a HierarchyListBox. Example:
            // the sender at index 2 selects in column 1, and the sender at index 0 goes back to
            // the root list. The root list is not among the columns, so for it IndexOf gives -1
            // and the command is left unhandled.
            var hierarchyListBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
            var senderIndex = MainSizableColumns.Items.IndexOf(sender);
            if (senderIndex == -1)
                return;
            if (senderIndex == 0)
                RootCategoriesList.EnsureSelection();
            else
                hierarchyListBoxes[senderIndex - 1].EnsureSelection();
            e.Handled = true;
        }

        private void MoveToNextList_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var hierarchyListBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
            // The root list moves to the first child column, if one exists. A child column at
            // index i moves to i + 1; with three columns, a sender at index 2 gives 2 >= 2 and
            // nothing happens.
            if (sender == RootCategoriesList)
            {
                if (hierarchyListBoxes.Count == 0)
                    return;
                hierarchyListBoxes[0].EnsureSelection();
            }
            else
            {
                var senderIndex = MainSizableColumns.Items.IndexOf(sender);
                if (senderIndex >= hierarchyListBoxes.Count - 1)
                    return;
                hierarchyListBoxes[senderIndex + 1].EnsureSelection();
            }
            e.Handled = true;
        }

        protected override void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // MoveToEditor and MoveToList1 are handled by name. Every other command maps to a
            // child column by its position in Commands.MoveToCommands minus 2: a command at
            // position 2 targets the first child column. A command not in the array gives -1 - 2 =
            // -3 and is ignored, as is any index past the last column.
            if (e.Command == Commands.MoveToEditor)
            {
                FocusActiveItemEditor();
                return;
            }
            if (e.Command == Commands.MoveToList1)
            {
                RootCategoriesList.EnsureSelection();
                return;
            }
            var hierarchyListBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
            var targetIndex = Array.IndexOf(Commands.MoveToCommands, e.Command) - 2;
            if (targetIndex < 0 || targetIndex >= hierarchyListBoxes.Count)
                return;
            hierarchyListBoxes[targetIndex].FocusFirst(false);
        }

        #region Create Category

        /// <summary>
        /// Creating needs a list to put the category in and an editor with no pending changes.
        /// </summary>
        private bool CreateCategory_CanExecute() =>
            LastFocusedHierarchyListBox != null && IsDirty == false;

        private void CreateCategory_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CreateCategory_CanExecute();
            e.Handled = true;
        }

        private void CreateCategory_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The condition is checked again because the command can be executed without its
            // CanExecute being queried first.
            if (!CreateCategory_CanExecute())
                return;
            e.Handled = true;
            var owningCategory = LastFocusedHierarchyListBox.OwningCategory;
            // The root list has no owning category, so its new category goes into the library's
            // top level; any other column adds to its owning category's subcategories.
            var categories = owningCategory == null
                ? Library.Categories
                : owningCategory.Subcategories;
            var names = categories.Select(category => category.Name);
            string startWith = "New Category";
            // The name is made unique only against the categories in the same sibling collection.
            var uniqueName = startWith.MakeUnique(names);
            var category = new Category { Name = uniqueName };
            categories.Add(category);
            // The new category is selected and focused in its list, and focus then moves into the
            // active item editor so the new item can be edited at once.
            LastFocusedHierarchyListBox.SelectAndFocusItem(category);
            LastFocusedHierarchyListBox.FocusSelectionIfAny();
            FocusActiveItemEditor();
        }

        #endregion // Create Category

        #region Create Narrative

        /// <summary>
        /// Narratives can only be created in a list that accepts them, and not while the editor is
        /// dirty.
        /// </summary>
        private bool CreateNarrative_CanExecute() =>
            LastFocusedHierarchyListBox?.CanAddNarratives == true && IsDirty == false;

        private void CreateNarrative_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = CreateNarrative_CanExecute();
            e.Handled = true;
        }

        private void CreateNarrative_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (!CreateNarrative_CanExecute())
                return;
            e.Handled = true;
            var owningCategory = LastFocusedHierarchyListBox.OwningCategory;
            // With no owning category there is no collection to hold the narrative, so nothing is
            // created.
            if (owningCategory == null)
                return;
            // Narratives are made unique by Summary, among the owning category's narratives only.
            var names = owningCategory.Narratives.Select(narrative => narrative.Summary);
            string startWith = "New Narrative";
            var uniqueName = startWith.MakeUnique(names);
            var narrative = new Narrative { Summary = uniqueName };
            owningCategory.Narratives.Add(narrative);
            LastFocusedHierarchyListBox.SelectAndFocusItem(narrative);
            FocusActiveItemEditor();
        }

        #endregion // Create Narrative

        private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The cast holds because this binding is only added to HierarchyListBox instances.
            var hierarchyListBox = (HierarchyListBox)sender;
            var selectedContextItems = hierarchyListBox.GetSelectedContextItems();
            e.CanExecute = selectedContextItems.Count > 0;
            e.Handled = true;
        }

        private void Delete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            var hierarchyListBox = (HierarchyListBox)sender;
            var selectedContextItems = hierarchyListBox.GetSelectedContextItems();
            if (selectedContextItems.Count == 0)
                return;
            // Only selected items that implement INamable appear in the listed names.
            var names = selectedContextItems.OfType<INamable>().Select(q => q.Name).Join(Environment.NewLine);
            // One item gets a singular prompt, two to five items are listed by name, and anything
            // larger only shows the count. Example: 7 selected items give "Delete the 7 selected
            // items?" with no names.
            var message = selectedContextItems.Count switch
            {
                1 => $"Delete the following item?\n\n{names}",
                <= 5 => $"Delete the following {selectedContextItems.Count} items?\n\n{names}",
                _ => $"Delete the {selectedContextItems.Count} selected items?",
            };
            if (!Prompts.YesNo("Confirm Delete", message))
                return;
            // Items are removed only after the user answers Yes.
            Delete_Worker(hierarchyListBox, selectedContextItems);
        }

        private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The target list comes from where the command started, falling back to the last
            // focused list.
            var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
            e.CanExecute = hierarchyListBox.GetSelectedContextItems().Count > 0;
            e.Handled = true;
        }

        private void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
            var contextItems = hierarchyListBox.GetSelectedContextItems();
            if (contextItems.Count == 0)
                return;
            // The selection is placed on the clipboard first; a cut then removes items from the
            // list.
            var clipboardObject = new ClipboardObject(contextItems);
            ClipboardHelper.SetData(clipboardObject);
            var isCut = e.Command == ApplicationCommands.Cut;

            if (isCut)
            {
                // The items removed for a cut are read back from the clipboard object's Categories
                // and Narratives, categories first, rather than from the original selection list.
                var cutItems = new List<ContextItem>();
                cutItems.AddMany(clipboardObject.Categories);
                cutItems.AddMany(clipboardObject.Narratives);
                Delete_Worker(hierarchyListBox, cutItems);
            }
            e.Handled = true;
        }

        private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
            // CanExecute runs the same worker in test mode, so the enabled state and the real
            // paste check the same conditions.
            e.CanExecute = Paste_Worker(hierarchyListBox, testOnly: true, wantsPasteAsChild: e.Command == Commands.PasteAsChild);
        }

        private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
            Paste_Worker(hierarchyListBox, testOnly: false, wantsPasteAsChild: e.Command == Commands.PasteAsChild);
        }

        /// <summary>
        /// Returns whether the clipboard content can go into the given list. In test mode it stops
        /// after that check and changes nothing.
        /// </summary>
        private bool Paste_Worker(HierarchyListBox hierarchyListBox, bool testOnly, bool wantsPasteAsChild)
        {
            if (hierarchyListBox == null)
                return false;
            if (!ClipboardHelper.TryGetData(out ClipboardObject clipboardObject))
                return false;
            // Pasting as a child also needs CanPasteAsChild to accept the list.
            if (wantsPasteAsChild && !CanPasteAsChild(hierarchyListBox))
                return false;
            // Categories can always be pasted, but narratives only into a list that accepts them.
            // A clipboard holding only narratives therefore cannot be pasted into a list that
            // refuses narratives.
            var canPaste = clipboardObject.HasCategories || (hierarchyListBox.CanAddNarratives && clipboardObject.HasNarratives);
            if (canPaste && !testOnly)
            {
                // As a child, the selected item becomes the new owner; otherwise the list's own
                // owning category is used, and a null owner means the library's top-level
                // categories.
                var owningCategory = wantsPasteAsChild
                    ? (Category)hierarchyListBox.SelectedItem
                    : hierarchyListBox.OwningCategory;
                var siblingList = owningCategory?.Subcategories ?? Library.Categories;
                // When pasting as a sibling next to an active category, the categories go right
                // after it; otherwise they are appended. Example: with the active category at
                // index 3, pasted categories land at indexes 4, 5 and so on, keeping their
                // clipboard order.
                int? startIndex = wantsPasteAsChild || ActiveItem is not Category activeItemCategory
                    ? null
                    : siblingList.IndexOf(activeItemCategory) + 1;
                // The set starts with the sibling names, and each pasted name is added as it is
                // used, so two pasted categories with the same name do not end up with the same
                // name.
                var categoryNames = (HashSet<string>)siblingList.Select(q => q.Name).ToHashSet(false);
                foreach (var category in clipboardObject.Categories)
                {
                    category.Name = category.Name.MakeUnique(categoryNames);
                    categoryNames.Add(category.Name);
                    if (startIndex.HasValue)
                    {
                        siblingList.Insert(startIndex.Value, category);
                        startIndex = startIndex + 1;
                    }
                    else
                    {
                        siblingList.Add(category);
                    }
                }
                // Narratives are pasted only when there is an owning category; at the top level
                // they are dropped.
                if (owningCategory != null)
                {
                    // Uses the same insertion rule as categories: right after an active narrative,
                    // otherwise at the end.
                    int? insertNarrativesAt = wantsPasteAsChild || ActiveItem is not Narrative activeNarrative
                        ? null
                        : owningCategory.Narratives.IndexOf(activeNarrative) + 1;
                    var narrativeNames = (HashSet<string>)owningCategory.Narratives.Select(q => q.Summary).ToHashSet(false);
                    foreach (var narrative in clipboardObject.Narratives)
                    {
                        narrative.Summary = narrative.Summary.MakeUnique(narrativeNames);
                        narrativeNames.Add(narrative.Summary);
                        if (insertNarrativesAt.HasValue)
                        {
                            owningCategory.Narratives.Insert(insertNarrativesAt.Value, narrative);
                            insertNarrativesAt = insertNarrativesAt + 1;
                        }
                        else
                        {
                            owningCategory.Narratives.Add(narrative);
                        }
                    }
                }
            }
            // The check result is returned in both modes, whether or not anything was pasted.
            return canPaste;
        }

        private void CreateReport_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The report covers the whole library and is owned by the window that hosts this page.
            var owningWindow = Window.GetWindow(this);
            Globals.CreateReport(owningWindow, Library);
        }

        private void ResetLayout_Executed(object sender, ExecutedRoutedEventArgs e) => ResetLayout();

        private void GeneralInformation_Executed(object sender, ExecutedRoutedEventArgs e) => 
            LibraryInfoEditor.Edit(Window.GetWindow(this), Library);

        private Controls.HierarchyListBox GetHierarchyListBox(object originalSource)
        {
            // Finds the nearest HierarchyListBox above the source, searching no higher than this
            // page; when the source is not inside any list, the last focused list is used.
            return (originalSource as FrameworkElement)?.FindAncestorOfType<Controls.HierarchyListBox>(false, this)
                ?? LastFocusedHierarchyListBox;
        }

        private void HierarchyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var hierarchyListBox = sender as HierarchyListBox;
            // Each item's IsSelected flag mirrors the list's selection, so the selection can be
            // restored when this list is rebuilt as a column later.
            foreach (var contextItem in hierarchyListBox.Items.OfType<ContextItem>())
                contextItem.IsSelected = hierarchyListBox.SelectedItems.Contains(contextItem);
            // Every column to the right of the changed list is removed. The root list is not in
            // Items, so IndexOf gives -1, indexToRemove becomes 0, and all child columns are
            // cleared.
            var indexToRemove = MainSizableColumns.Items.IndexOf(hierarchyListBox) + 1;
            while (MainSizableColumns.Items.Count > indexToRemove)
                MainSizableColumns.Items.RemoveAt(MainSizableColumns.Items.Count - 1);
            var selectedContextItems = hierarchyListBox.GetSelectedContextItems();
            // A child column is built only when exactly one item is selected and that item is a
            // category.
            var selectedContextItem = selectedContextItems.Count == 1 ? selectedContextItems.First() : null;
            var category = selectedContextItem as Category;
            // The column shows the category's subcategories first, then its narratives, in one
            // combined collection.
            var collectionToAdd = category == null
                ? null
                : new CompositeCollection()
                    .AddCollections(
                        category.Subcategories,
                        category.Narratives
                    );
            if (collectionToAdd != null)
            {
                var childListBox = new HierarchyListBox
                {
                    ItemsSource = (IEnumerable)collectionToAdd,
                    OwningCategory = selectedContextItem as Category
                };
                // The new column gets the same handlers and bindings as the root list, so a
                // selection in it adds further columns to its right in the same way.
                childListBox.GotFocus += HierarchyListBox_GotFocus;
                childListBox.SelectionChanged += HierarchyListBox_SelectionChanged;
                MainSizableColumns.Items.Add(childListBox);
                childListBox.CommandBindings
                    .Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute)
                    .Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute)
                    .Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute)
                ;
                Commands.MoveToCommands.ForEach(c => 
                    childListBox.CommandBindings.Add(new CommandBinding(c, MoveTo_Executed))
                );
                // A pending search jump takes priority over restoring the remembered selection.
                // When the jump wants focus, it is marked complete and focus moves to the found
                // item.
                if (jumpQueue.TryDequeue(out var foundContextItem))
                {
                    childListBox.SelectedItem = foundContextItem;
                    if (jumpQueue.ShouldFocusCurrent)
                    {
                        jumpQueue.JumpComplete = true;
                        childListBox.FocusSelectionIfAny();
                        System.Diagnostics.Debug.WriteLine($"Jumping to {foundContextItem}");
                    }
                }
                else
                {
                    // Otherwise the items whose IsSelected flags were set earlier are selected
                    // again; if there are none, the first context item is selected, and an empty
                    // category gets no selection.
                    var selectedItems = CollectionViewSource.GetDefaultView(collectionToAdd)
                        .OfType<ISelectable>()
                        .Where(selectableItem => selectableItem.IsSelected)
                        .ToList();
                    if (selectedItems.Count > 0)
                        childListBox.SelectMany(selectedItems);
                    else
                    {
                        var firstItem = CollectionViewSource.GetDefaultView(collectionToAdd)
                            .OfType<ContextItem>()
                            .FirstOrDefault();
                        if (firstItem != null)
                            childListBox.SelectMany(firstItem);
                    }
                }
                // The first selected item is scrolled into view so the column does not open on an
                // unselected region.
                var firstSelection = childListBox.SelectedItems.OfType<object>().FirstOrDefault();
                if (firstSelection != null)
                    childListBox.ScrollIntoView(firstSelection);
            }
            // The active items change only when the list that changed has keyboard focus.
            // Selections made in code on unfocused columns while they are rebuilt therefore do not
            // replace the editor's content.
            if (hierarchyListBox.IsKeyboardFocusWithin)
                SetActiveItems(selectedContextItems);
        }

        protected override void PreClose()
        {
            // The layout and the library are saved before the base close logic runs.
            Settings.Current.LayoutDefinitions.Save(MainLayoutGrid, MainSizableColumns);
            LibraryManager.Shared.Save(Library);
            base.PreClose();
        }

        private void FocusActiveItemEditor()
        {
            // Focus goes into the editor's content when it is a FrameworkElement; otherwise it
            // goes to the presenter itself.
            var objectToFocus = (ActiveItemEditorPresenter.Content as FrameworkElement) ?? ActiveItemEditorPresenter;
            objectToFocus.FocusFirst(true);
        }

        #region ContextEditorPageBase

        /// <summary>
        /// The dirty state comes only from the active editor; content that does not support the
        /// check counts as clean.
        /// </summary>
        public override bool IsDirty =>
            (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.IsDirty ?? false;

        /// <summary>
        /// When the content cannot save, there is nothing pending, so true is reported as success.
        /// </summary>
        public override bool SaveChanges() =>
            (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;

        public override void DiscardChanges()
        {
            if (ActiveItemEditorPresenter.Content is ISupportsIsDirtyCheck supportsIsDirty)
                supportsIsDirty.DiscardChanges();
        }

        protected override Controls.HierarchyListBox GetRootCategoriesList() => RootCategoriesList;

        /// <summary>
        /// The base layout is reset first, then the stored grid and column layout definitions.
        /// </summary>
        public override void ResetLayout()
        {
            base.ResetLayout();
            Settings.Current.LayoutDefinitions.Reset(MainLayoutGrid, MainSizableColumns);
        }

        #endregion //ContextEditorPageBase

        /// <summary>
        /// Writes the library through the shared manager, the same call PreClose makes.
        /// </summary>
        public override void Save() => LibraryManager.Shared.Save(Library);
    }
}
