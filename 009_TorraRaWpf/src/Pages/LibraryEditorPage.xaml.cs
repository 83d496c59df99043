/*
 * Edits one library as cascading columns of hierarchy lists. The fixed root list shows the
 * library's categories. Each time a list has exactly one category selected, a new column to its
 * right shows that category's subcategories and narratives. Selecting in a focused list sets the
 * active items, and a multi-binding turns those into the editor shown in the presenter. Commands
 * for creating, deleting, cut/copy/paste and moving between lists are bound on the page and on
 * each list. The layout is loaded in the constructor, and on close it is saved together with the
 * library.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using TorraRa.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using CommonCommands = BriroZo.Wpf.Commands.CommonCommands;

namespace TorraRa.Wpf.Pages {
	/// <summary>
	/// Interaction logic for LibraryEditorPage.xaml
	/// </summary>
	public partial class LibraryEditorPage : ContextEditorPageBase, INotifyPropertyChanged {
		/// <summary>
		/// Read-only attached property that inherits down the element tree, so any descendant can
		/// read the library through GetLibrary. Only this class holds the key, so only this class
		/// can set it.
		/// </summary>
		private static readonly DependencyPropertyKey LibraryPropertyKey = DependencyProperty.RegisterAttachedReadOnly("Library", typeof(Model.Library), typeof(LibraryEditorPage),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
		public static readonly DependencyProperty LibraryProperty = LibraryPropertyKey.DependencyProperty;

		[AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
		public static Model.Library GetLibrary(FrameworkElement frameworkElement) {
			return (Model.Library) frameworkElement.GetValue(LibraryProperty);
		}
		/// <summary>
		/// Set once in the constructor through the private key; other code can only read it.
		/// </summary>
		public Model.Library Library {
			get { return GetLibrary(this); }
			private set { SetValue(LibraryPropertyKey, value); }
		}

		public event PropertyChangedEventHandler PropertyChanged;
		[InUse("NotifyPropertyChanged", "Used with INotifyPropertyChanged implementation")]
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = null) {
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#region Initialization

		/// <summary>
		/// Library is assigned before InitializeComponent, so the inherited value is already on the
		/// page when the XAML builds its children.
		/// </summary>
		public LibraryEditorPage(Model.Library library) : base(library) {
			Library = library;

			InitializeComponent();
			InitializeCommands();
			InitializeEvents();

			// The search bar calls JumpTo. A pending jump is consumed in
			// HierarchyListBox_SelectionChanged when the matching child column is built.
			SearchBar.JumpToDelegate = new JumpToDelegate(JumpTo);

			// The editor pane follows the active item(s) (see PageBase.GetEditorForItem).
			ActiveItemEditorPresenter.SetBinding(ContentPresenter.ContentProperty, new MultiBinding {
				Converter = new BriroZo.Wpf.Converters.InlineMultiConverter { Convert = GetEditorForItem },
				Bindings = { new Binding { Path = new PropertyPath(ActiveItemProperty), Source = this },
							 new Binding { Path = new PropertyPath(ActiveItemsProperty), Source = this } }
			});

			// Starts as the root list, so creation and paste commands have a target before any
			// list has received focus.
			LastFocusedHierarchyListBox = RootCategoriesList;
			RootCategoriesList.SelectionChanged += HierarchyListBox_SelectionChanged;
			RootCategoriesList.GotFocus += HierarchyListBox_GotFocus;

			// The root list is bound directly to the library's collection, so categories added to
			// or removed from it show up without a refresh.
			RootCategoriesList.ItemsSource = Library.Categories;

			// Load layout
			Settings.Current.LayoutDefinitions
				.Initialize("ContextHierarchyEditor", MainLayoutGrid)
				.Initialize("ContextHierarchyEditorColumns", MainSizableColumns, MainSizableColumns.GetLayoutData, MainSizableColumns.ApplyLayoutData);
		}
		/// <summary>
		/// These bindings sit on the page and resolve their target list themselves. Delete and the
		/// move commands are bound on each list, so their handlers receive that list as sender.
		/// </summary>
		private void InitializeCommands() {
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
				.Add(Commands.Estimate, Estimate_Executed)
				.Add(CommonCommands.ResetLayout, ResetLayout_Executed);

			RootCategoriesList.CommandBindings
				.Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute)
				.Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute)
				.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);
			// Each move-to command is bound without a CanExecute handler of its own.
			Commands.MoveToCommands
				.ForEach((moveToCommand) => RootCategoriesList.CommandBindings
					.Add(moveToCommand, MoveTo_Executed));
		}
		private void InitializeEvents() {
			// The search results are reset after any item is saved, and the event is marked
			// handled here.
			this.AddHandler(GlobalEvents.ItemSavedEvent, new RoutedEventHandler((s, e) => {
				e.Handled = true;
				var savedItem = ((GlobalEvents.ItemSavedEventArgs) e).ContextItem;
				SearchBar.ResetSearchResults();
			}));
		}
		/// <summary>
		/// Makes sure the root list has a selection once the page has loaded.
		/// </summary>
		protected override void OnLoaded() {
			RootCategoriesList.EnsureSelection(true);
		}
		#endregion //Init

		/// <summary>
		/// Reports only the state of the current editor. It is false when there is no editor or the
		/// editor does not support the dirty check.
		/// </summary>
		public override bool IsDirty {
			get { return (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.IsDirty ?? false; }
		}
		/// <summary>
		/// Returns true when there is no editor that can save, so callers treat that case as a
		/// success.
		/// </summary>
		public override bool SaveChanges() {
			return (ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.SaveChanges() ?? true;
		}
		public override void DiscardChanges() {
			(ActiveItemEditorPresenter.Content as ISupportsIsDirtyCheck)?.DiscardChanges();
		}
		public override void ResetLayout() {
			base.ResetLayout();
			Settings.Current.LayoutDefinitions.Reset(MainLayoutGrid, MainSizableColumns);
		}
		protected override HierarchyListBox GetRootCategoriesList() {
			return RootCategoriesList;
		}
		protected override SizableColumnsControl GetCascadedListsColumns() {
			return MainSizableColumns;
		}
		#region Command-related
		/// <summary>
		/// Moving between lists is blocked while the editor has unsaved changes, so the active item
		/// cannot change under a dirty editor.
		/// </summary>
		protected override void MoveTo_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = !IsDirty;
			e.Handled = true;
		}
		/// <summary>
		/// The root list is not one of the columns, so its IndexOf is -1 and it returns here. Index
		/// 0 is the first child column, and its previous list is the root. For example, a sender at
		/// index 2 selects listBoxes[1]. This matching assumes every column is a HierarchyListBox.
		/// </summary>
		private void MoveToPreviousList_Executed(object sender, ExecutedRoutedEventArgs e) {
			var listBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
			var index = MainSizableColumns.Items.IndexOf(sender);
			if(index == -1)
				return;
			if(index == 0)
				RootCategoriesList.EnsureSelection(true);
			else
				listBoxes[index - 1].EnsureSelection(true);
			e.Handled = true;
		}
		/// <summary>
		/// The root list moves to column 0 if one exists. Otherwise the list moves to the next
		/// column. With 3 columns, a sender at index 2 meets 2 &gt;= 2 and stays put.
		/// </summary>
		private void MoveToNextList_Executed(object sender, ExecutedRoutedEventArgs e) {
			var listBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
			if(sender == RootCategoriesList) {
				if(listBoxes.Count == 0)
					return;
				listBoxes[0].EnsureSelection(true);
			} else {
				var index = MainSizableColumns.Items.IndexOf(sender);
				if(index >= listBoxes.Count - 1)
					return;
				listBoxes[index + 1].EnsureSelection(true);
			}
			e.Handled = true;
		}
		/// <summary>
		/// MoveToEditor and MoveToList1 are handled first. The other move-to commands select a
		/// child column by their position in MoveToCommands.
		/// </summary>
		protected override void MoveTo_Executed(object sender, ExecutedRoutedEventArgs e) {
			if(e.Command == Commands.MoveToEditor) {
				FocusActiveItemEditor();
				return;
			}
			if(e.Command == Commands.MoveToList1) {
				RootCategoriesList.EnsureSelection(true);
				return;
			}

			var hierarchyListBoxes = MainSizableColumns.Items.OfType<HierarchyListBox>().ToList();
			// The offset maps array position 2 to child column 0. A command not in the array gives
			// -1 - 2 = -3, which the range check rejects.
			var listIndex = Array.IndexOf(Commands.MoveToCommands, e.Command) - 2;

			if(listIndex < 0 || listIndex >= hierarchyListBoxes.Count)
				return;
			hierarchyListBoxes[listIndex].FocusFirst(false);
		}

		#region Creation/Deletion
		/// <summary>
		/// Shared by the routed CanExecute handler and the Executed handler, so a stale command
		/// state cannot create an item.
		/// </summary>
		bool CreateCategory_CanExecute() {
			return LastFocusedHierarchyListBox != null
					&& !IsDirty;
		}
		private void CreateCategory_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = CreateCategory_CanExecute();
			e.Handled = true;
		}
		private void CreateCategory_Executed(object sender, ExecutedRoutedEventArgs e) {
			if(!CreateCategory_CanExecute())
				return;
			e.Handled = true;

			var owningCategory = LastFocusedHierarchyListBox.OwningCategory;
			// A list without an owning category is the root list, so the new category goes
			// straight into the library.
			CategoryCollection targetList = owningCategory?.Subcategories ?? this.Library.Categories;

			// The default name is made unique against its siblings, ignoring case.
			var uniquedName = "New Category"
				.MakeUnique(targetList.Select(category => category.Name), comparisonType: StringComparison.CurrentCultureIgnoreCase);

			var newCategory = new Category { Name = uniquedName };
			targetList.Add(newCategory);

			// Selecting the new item raises SelectionChanged, which updates the columns and the
			// active item. After that the editor gets focus.
			LastFocusedHierarchyListBox.SelectAndFocusItem(newCategory);
			LastFocusedHierarchyListBox.FocusSelectionIfAny();
			FocusActiveItemEditor();
		}

		private bool CreateNarrative_CanExecute() {
			return (LastFocusedHierarchyListBox?.CanAddNarratives ?? false)
					&& !IsDirty;
		}
		private void CreateNarrative_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.CanExecute = CreateNarrative_CanExecute();
			e.Handled = true;
		}
		private void CreateNarrative_Executed(object sender, ExecutedRoutedEventArgs e) {
			if(!CreateNarrative_CanExecute())
				return;
			e.Handled = true;

			// The handler returns here when the list has no owning category, although the event is
			// already marked handled.
			var owningCategory = LastFocusedHierarchyListBox?.OwningCategory;
			if(owningCategory == null)
				return;

			// Narratives are kept unique by Summary, because they have no Name.
			var uniquedSummary = "New Narrative"
				.MakeUnique(owningCategory.Narratives.Select(narrative => narrative.Summary), comparisonType: StringComparison.CurrentCultureIgnoreCase);

			var newNarrative = new Narrative { Summary = uniquedSummary };
			owningCategory.Narratives.Add(newNarrative);

			LastFocusedHierarchyListBox.SelectAndFocusItem(newNarrative);
			FocusActiveItemEditor();
		}
		private void Delete_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// The cast is valid because this handler is bound only on HierarchyListBox instances.
			var contextItems = ((HierarchyListBox) sender).GetSelectedContextItems();
			e.CanExecute = contextItems.Count > 0;
			e.Handled = true;
		}
		private void Delete_Executed(object sender, ExecutedRoutedEventArgs e) {
			e.Handled = true;
			var selectedHierarchyListBox = (HierarchyListBox) sender;

			var contextItems = selectedHierarchyListBox.GetSelectedContextItems();
			if(contextItems.Count == 0)
				return;
			// Nothing is deleted unless the user confirms. Cut, by contrast, deletes with no
			// prompt.
			if(!HierarchyListBox.ConfirmDelete(contextItems))
				return;

			Delete_Worker(selectedHierarchyListBox, contextItems);
		}
		#endregion //Creation/Deletion

		#region Cut/Copy/Paste
		private void CutCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			// Targets the list that contains the command source, or the last focused list when the
			// source is outside any list.
			var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
			e.CanExecute = hierarchyListBox?.GetSelectedContextItems().Count > 0;
			e.Handled = true;
		}
		private void CutCopy_Executed(object sender, ExecutedRoutedEventArgs e) {
			var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
			if(hierarchyListBox == null)
				return;

			var contextItems = hierarchyListBox.GetSelectedContextItems();
			if(contextItems.Count == 0)
				return;

			// The clipboard object is built before anything is removed. Cut then deletes the
			// categories and narratives held by that object, not the raw selection.
			var clipboardObject = new ClipboardObject(contextItems);
			ClipboardHelper.SetData(clipboardObject);
			if(e.Command == ApplicationCommands.Cut) {
				List<ContextItem> itemsToDelete = new List<ContextItem>();
				itemsToDelete.AddMany(clipboardObject.Categories);
				itemsToDelete.AddMany(clipboardObject.Narratives);
				Delete_Worker(hierarchyListBox, itemsToDelete);
			}
			e.Handled = true;
		}

		private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e) {
			e.Handled = true;
			var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
			// CanExecute runs the same worker in test mode, so one set of rules decides both
			// whether paste is enabled and what it does.
			e.CanExecute = Paste_Worker(hierarchyListBox, true, e.Command == Commands.PasteAsChild);
		}
		private void Paste_Executed(object sender, ExecutedRoutedEventArgs e) {
			e.Handled = true;
			var hierarchyListBox = GetHierarchyListBox(e.OriginalSource);
			Paste_Worker(hierarchyListBox, false, e.Command == Commands.PasteAsChild);
		}
		/// <summary>
		/// With testOnly set, it checks the clipboard, list and target and changes nothing.
		/// Otherwise it inserts the pasted items. Both modes return whether paste is available.
		/// </summary>
		private bool Paste_Worker(HierarchyListBox hierarchyListBox, bool testOnly, bool wantsPasteAsChild) {
			if(hierarchyListBox == null)
				return false;

			if(!ClipboardHelper.TryGetData(out ClipboardObject clipboardObject))
				return false;

			if(wantsPasteAsChild && !CanPasteAsChild(hierarchyListBox))
				return false;

			// Categories can be pasted into any list. Narratives count only when the list accepts
			// narratives.
			var pasteAvailable = clipboardObject.HasCategories || (hierarchyListBox.CanAddNarratives && clipboardObject.HasNarratives);
			if(pasteAvailable && !testOnly) {
				// Paste as child uses the selected item as the parent. CanPasteAsChild has already
				// passed at this point.
				var owningCategory = wantsPasteAsChild ? (Category) hierarchyListBox.SelectedItem : hierarchyListBox.OwningCategory;

				CategoryCollection targetList = owningCategory?.Subcategories ?? this.Library.Categories;

				var selectedCategory = wantsPasteAsChild ? null : ActiveItem as Category;
				// Items go right after the active category. If it sits at index 3, items land at
				// 4, 5 and so on, keeping clipboard order. If it is not in targetList, IndexOf
				// gives -1 and insertion starts at 0. With no active category, items are appended.
				int? insertAt = selectedCategory != null ? targetList.IndexOf(selectedCategory) + 1 : (int?) null;

				// Each pasted name is added to the set, so two pasted items with the same name
				// also end up distinct from each other.
				var categoryNames = targetList.Select(category => category.Name).ToHashSet<string>(false);
				foreach(var category in clipboardObject.Categories) {
					// The pasted category object itself is renamed before it is inserted.
					category.Name = category.Name.MakeUnique(categoryNames, comparisonType: StringComparison.CurrentCultureIgnoreCase);
					categoryNames.Add(category.Name);
					if(insertAt.HasValue) {
						targetList.Insert(insertAt.Value, category);
						insertAt = insertAt + 1;
					} else {
						targetList.Add(category);
					}
				}

				// Narratives are pasted only when an owning category exists. They use the same
				// rules for insert-after and unique naming, keyed by Summary.
				if(owningCategory != null) {
					var selectedNarrative = wantsPasteAsChild ? null : ActiveItem as Narrative;
					int? insertNarrativeAt = selectedNarrative != null ? owningCategory.Narratives.IndexOf(selectedNarrative) + 1 : (int?) null;
					var narrativeNames = owningCategory.Narratives.Select(narrative => narrative.Summary).ToHashSet<string>(false);
					foreach(var narrative in clipboardObject.Narratives) {
						narrative.Summary = narrative.Summary.MakeUnique(narrativeNames, comparisonType: StringComparison.CurrentCultureIgnoreCase);
						narrativeNames.Add(narrative.Summary);
						if(insertNarrativeAt.HasValue) {
							owningCategory.Narratives.Insert(insertNarrativeAt.Value, narrative);
							insertNarrativeAt = insertNarrativeAt + 1;
						} else {
							owningCategory.Narratives.Add(narrative);
						}
					}
				}
			}
			return pasteAvailable;
		}
		#endregion //Cut/Copy/Paste

		#region Ribbon-related commands
		/// <summary>
		/// Builds a report for the whole library, with both optional arguments passed as null.
		/// </summary>
		private void CreateReport_Executed(object sender, ExecutedRoutedEventArgs e) {
			Globals.CreateReport(Window.GetWindow(this), Library, null, null);
		}

		private void ResetLayout_Executed(object sender, ExecutedRoutedEventArgs e) {
			ResetLayout();
		}

		private void GeneralInformation_Executed(object sender, ExecutedRoutedEventArgs e) {
			Editors.LibraryInfoEditor.Edit(Window.GetWindow(this), this.Library);
		}
		private void Estimate_Executed(object sender, ExecutedRoutedEventArgs e) {
			Editors.LibraryEstimateEditor.Edit(Window.GetWindow(this), this.Library);
		}
		#endregion //Ribbon-related commands

		/// <summary>
		/// The ancestor search is bounded by this page. The last focused list is the fallback.
		/// </summary>
		private HierarchyListBox GetHierarchyListBox(object originalSource) {
			return ((originalSource as FrameworkElement)?.FindAncestorOfType<HierarchyListBox>(false, this)) ?? LastFocusedHierarchyListBox;
		}
		#endregion //Command-related

		#region Event Handlers
		private void HierarchyListBox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			var hierarchyListBox = (HierarchyListBox) sender;
			// Copies the list's selection onto the items' IsSelected flags. A column rebuilt later
			// for the same category reads these flags to restore its selection.
			foreach(var item in hierarchyListBox.Items.OfType<ContextItem>())
				item.IsSelected = hierarchyListBox.SelectedItems.Contains(item);
			// Removes every column to the right of this list. For the root list IndexOf is -1, so
			// startIndex is 0 and all columns are cleared.
			var startIndex = MainSizableColumns.Items.IndexOf(hierarchyListBox) + 1;

			while(MainSizableColumns.Items.Count > startIndex)
				MainSizableColumns.Items.RemoveAt(MainSizableColumns.Items.Count - 1);

			var contextItems = hierarchyListBox.GetSelectedContextItems();
			// A child column is created only when exactly one item is selected and that item is a
			// category.
			var selectedContextItem = contextItems.Count == 1 ? contextItems.First() : null;
			var subCategory = selectedContextItem as Category;
			var subitems = subCategory != null
								? new CompositeCollection().AddCollections(subCategory.Subcategories, subCategory.Narratives)
								: null;
			if(subitems != null) {
				// Subcategories come before narratives in the child list. It gets the same
				// handlers as the root list, so selecting in it cascades further.
				var childListBox = new HierarchyListBox { ItemsSource = subitems, OwningCategory = selectedContextItem as Category };
				childListBox.GotFocus += HierarchyListBox_GotFocus;
				childListBox.SelectionChanged += HierarchyListBox_SelectionChanged;
				MainSizableColumns.Items.Add(childListBox);

				childListBox.CommandBindings
					.Add(Commands.MoveToPreviousList, MoveToPreviousList_Executed, MoveTo_CanExecute)
					.Add(Commands.MoveToNextList, MoveToNextList_Executed, MoveTo_CanExecute)
					.Add(ApplicationCommands.Delete, Delete_Executed, Delete_CanExecute);
				Commands.MoveToCommands
					.ForEach((c) => childListBox.CommandBindings
						.Add(new CommandBinding(c, MoveTo_Executed)));

				// A pending search jump takes priority. Otherwise the column restores the items
				// flagged IsSelected, and if there are none it selects the first item.
				if(jumpQueue.TryDequeue(out ContextItem itemToJump)) {
					childListBox.SelectedItem = itemToJump;
					if(jumpQueue.ShouldFocusCurrent) {
						jumpQueue.JumpComplete = true;
						childListBox.FocusSelectionIfAny();
					}
				} else {
					var selectedViewItems = CollectionViewSource.GetDefaultView(subitems).OfType<ISelectable>().Where((selectableItem) => selectableItem.IsSelected).ToList();
					if(selectedViewItems.Count > 0) {
						childListBox.SelectMany(selectedViewItems);
					} else {
						var firstItem = CollectionViewSource.GetDefaultView(subitems).OfType<ContextItem>().FirstOrDefault();
						if(firstItem != null) {
							childListBox.SelectMany(new object[] { firstItem });
						}
					}
				}

				var firstSelectedItem = childListBox.SelectedItems.OfType<object>().FirstOrDefault();
				if(firstSelectedItem != null) {
					childListBox.ScrollIntoView(firstSelectedItem);
				}
			}

			// Only the list holding keyboard focus updates the active items. Selections made in a
			// freshly built, unfocused child column do not replace the editor.
			if(hierarchyListBox.IsKeyboardFocusWithin) {
				SetActiveItems(contextItems);

				BringIntoViewWithNextList(hierarchyListBox);
			}
		}
		#endregion //Event Handlers

		#region Helper Methods
		/// <summary>
		/// The layout and the library are both saved before the base close logic runs.
		/// </summary>
		protected override void PreClose() {
			// Save layout
			Settings.Current.LayoutDefinitions
				.Save(MainLayoutGrid, MainSizableColumns);

			Model.LibraryManager.Shared.Save(Library);
			base.PreClose();
		}
		/// <summary>
		/// Falls back to the presenter itself when its content is not a FrameworkElement.
		/// </summary>
		private void FocusActiveItemEditor() {
			(ActiveItemEditorPresenter.Content as FrameworkElement ?? ActiveItemEditorPresenter).FocusFirst(true);
		}
		#endregion //Helper Methods

		/// <summary>
		/// Writes the library through the shared manager. It does not call SaveChanges on the
		/// editor first.
		/// </summary>
		public override void Save() {
			Model.LibraryManager.Shared.Save(Library);
		}

	}
}
