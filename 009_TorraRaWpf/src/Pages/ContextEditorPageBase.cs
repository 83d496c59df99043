/*
 * Abstract base page for editing a Context. It runs hierarchical searches over the context's
 * categories and pushes result, print-configuration or document pages onto the owning window. It
 * selects an item through a queue built from the item's hierarchy, and it auto-saves on a
 * five-minute background timer. Any key or mouse preview event arms the timer. On each tick it
 * either saves at once or, if a text box has keyboard focus, waits until that box loses focus.
 * Derived pages supply the root category list, the cascaded columns control and Save, and PreClose
 * stops the timer.
 */
using BriroZo.Core;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Search;
using BriroZo.Wpf;
using BriroZo.Wpf.Controls;
using TorraRa.Model;
using TorraRa.Model.Interfaces;
using TorraRa.Wpf.Controls;
using TorraRa.Wpf.Windows;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace TorraRa.Wpf.Pages;

public abstract class ContextEditorPageBase : PageBase, ISupportsSave
{
	#region Construction and Destruction

	// Constructor
	public ContextEditorPageBase(Context context) : base(context)
	{
		InitializeCommands();
		// Field initializers run before this constructor body, so autoSaveTimer already exists
		// when its Tick handler is attached here.
		ConfigureAutoSave();
	}

	#endregion

	#region Constants

	/// <summary>
	/// The timer counts from when it is armed, not from the latest input, so a save can land
	/// mid-session five minutes after the first keystroke.
	/// </summary>
	private static readonly TimeSpan AutoSaveInterval = TimeSpan.FromMinutes(5);

	#endregion

	#region Public Properties

	/// <summary>
	/// True only for exactly one selected item that is a Category; two selected categories, or one
	/// Narrative, give false.
	/// </summary>
	public bool CanPasteAsChild(HierarchyListBox hierarchyListBox) =>
		hierarchyListBox.SelectedItems.Count == 1 &&
		hierarchyListBox.SelectedItem is Category;

	#endregion

	#region Public Methods

	/// <summary>
	/// Fills jumpQueue with the item's hierarchy and selects the first dequeued entry in the root
	/// list; the remaining entries stay in the protected jumpQueue for derived pages.
	/// </summary>
	public void JumpTo(ContextItem contextItem)
	{
		// A null hierarchy leaves both the queue and the current selection untouched.
		if (contextItem.GetHierarchy()
			is not { } hierarchy) return;

		// Reset discards any leftover entries from an earlier jump and sets JumpComplete to false,
		// which ShouldFocusCurrent needs in order to become true.
		jumpQueue.Reset();

		foreach (ContextItem item in hierarchy)
		{
			jumpQueue.Enqueue(item);
		}

		if (jumpQueue.TryDequeue(out var lastItem))
		{
			RootCategoriesList.ClearSelection();
			RootCategoriesList.SelectedItem = lastItem;

			// If there were no other items that we need to dequeue for selection, then give this item focus
			if (jumpQueue.ShouldFocusCurrent)
			{
				// Setting this first makes ShouldFocusCurrent false, so a later check cannot apply
				// focus a second time for the same jump.
				jumpQueue.JumpComplete = true;
				RootCategoriesList.FocusSelectionIfAny();
			}
		}
	}

	#endregion

	#region ISupportsSave Implementation

	public abstract void Save();

	private void ConfigureAutoSave()
	{
		autoSaveTimer.Tick += AutoSaveTimer_Tick;
		// Preview events tunnel down from the page, so input is seen even when a child control
		// handles it.
		PreviewKeyDown += ArmAutoSaveTimer;
		PreviewMouseDown += ArmAutoSaveTimer;
	}

	private void ArmAutoSaveTimer(object sender, RoutedEventArgs e)
	{
		// Input is ignored while the timer is running or a deferred save is waiting. The interval
		// therefore runs from the first input after the last save.
		if (isAutoSavePending || autoSaveTimer.IsEnabled) return;
		autoSaveTimer.Start();
	}

	private void AutoSaveTimer_Tick(object? sender, EventArgs e)
	{
		// Stopping makes the tick one-shot. The pending flag then blocks re-arming until
		// PerformAutoSave clears it.
		autoSaveTimer.Stop();
		isAutoSavePending = true;
		if (Keyboard.FocusedElement is TextBoxBase activeTextBox)
		{
			// The save is held until the focused text box loses keyboard focus.
			activeTextBox.LostKeyboardFocus += DeferredAutoSave_LostKeyboardFocus;
		}
		else
		{
			PerformAutoSave();
		}
	}

	private void DeferredAutoSave_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
	{
		TextBoxBase textBox = (TextBoxBase) sender;
		// Unsubscribing means each deferral triggers exactly one save and later focus changes on
		// this box do nothing.
		textBox.LostKeyboardFocus -= DeferredAutoSave_LostKeyboardFocus;
		PerformAutoSave();
	}

	/// <summary>
	/// Calls SaveChanges and then Save under a wait cursor. Exceptions are logged rather than
	/// rethrown, and the finally block clears the pending flag so a failed save does not stop later
	/// auto-saves.
	/// </summary>
	private void PerformAutoSave()
	{
		try
		{
			using var _ = new WaitCursor();
			SaveChanges();
			Save();
		}
		catch (Exception ex)
		{
			Serilog.Log.Error(ex, "Autosave failed");
		}
		finally
		{
			isAutoSavePending = false;
		}
	}

	#endregion

	#region Event Handlers

	#region Event Handlers - Commands

	private void InitializeCommands()
	{
		CommandBindings
			.Add(Commands.ShowIncludedItems, ShowIncluded_Executed)
			.Add(Commands.ShowWithImages, ShowItemsWithImages_Executed)
			.Add(Commands.ShowWithNotes, ShowItemsWithNotes_Executed)
			.Add(Commands.ShowWithEstimates, ShowItemsWithEstimates_Executed)
			.Add(Commands.Documents, Documents_Executed)
			.Add(ApplicationCommands.Print, PrintConfiguration_Executed);
	}

	/// <summary>
	/// Searches the root categories with the predicate. With no matches it shows the message pair;
	/// otherwise it builds a title from the count and pushes a results page that receives JumpTo as
	/// its callback.
	/// </summary>
	private void ShowSearchResults(Predicate<ContextItem> predicate, GetMessageInfo getNoResultsMessageInfo, GetTitle getTitle)
	{
		// A null PageContext searches an empty set, which yields zero results and the no-results
		// message.
		IEnumerable<Category> roots = PageContext?.Categories ?? Enumerable.Empty<Category>();
		var search = new HierarchicalSearch<ContextItem>(predicate);
		var results = search.Search(roots);

		if (results.Count == 0)
		{
			var (title, message) = getNoResultsMessageInfo();
			Prompts.Message(title, message);
			return;
		}

		var resultsTitle = getTitle(results.Count);

		// If GetPageContext finds no context, the method returns silently after the search has
		// run.
		if (FrameworkElementExtensions.GetPageContext(this) is not { } editContext) return;
		var resultsPage = new SearchResultsPage(editContext, resultsTitle, results, JumpTo);

		// The page must be hosted in a ContextEditorWindow, otherwise this cast throws.
		var window = (ContextEditorWindow) Window.GetWindow(this);
		window.PushContent(resultsPage);
	}

	private void ShowIncluded_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		bool searchPredicate(ContextItem item)
		{
			return item is Narrative { IsIncluded: true };
		}

		MessageInfo noResultsMessageInfo()
		{
			return new MessageInfo("No Included Narratives", "There are no included narratives");
		}

		string resultsTitle(int count)
		{
			// Example: a count of 1 gives "1 Included Narrative" and a count of 3 gives "3
			// Included Narratives"; the handlers below follow the same pattern.
			return (count == 1) ? $"{count} Included Narrative" : $"{count} Included Narratives";
		}

		ShowSearchResults(searchPredicate, noResultsMessageInfo, resultsTitle);
	}

	private void ShowItemsWithImages_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		bool searchPredicate(ContextItem item)
		{
			return item is ISupportsImages { HasImages: true };
		}

		MessageInfo noResultsMessageInfo()
		{
			return new MessageInfo("No Images", "There are no items with images");
		}

		string resultsTitle(int count)
		{
			return (count == 1) ? $"{count} Item with Images" : $"{count} Items with Images";
		}

		ShowSearchResults(searchPredicate, noResultsMessageInfo, resultsTitle);
	}

	private void ShowItemsWithNotes_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		bool searchPredicate(ContextItem item)
		{
			return item is ISupportsNotes { HasNotes: true };
		}

		MessageInfo noResultsMessageInfo()
		{
			return new MessageInfo("No Notes", "There are no items with notes");
		}

		string resultsTitle(int count)
		{
			return (count == 1) ? $"{count} Item with Notes" : $"{count} Items with Notes";
		}

		ShowSearchResults(searchPredicate, noResultsMessageInfo, resultsTitle);
	}

	private void ShowItemsWithEstimates_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		bool searchPredicate(ContextItem item)
		{
			// Only a Narrative with at least one estimate item matches; other item types never do.
			return item is Narrative narrative && narrative.EstimateItems.Any();
		}

		MessageInfo noResultsMessageInfo()
		{
			return new MessageInfo("No Estimates", "There are no items with estimates");
		}

		string resultsTitle(int count)
		{
			return (count == 1) ? $"{count} Item with Estimates" : $"{count} Items with Estimates";
		}

		ShowSearchResults(searchPredicate, noResultsMessageInfo, resultsTitle);
	}

	private void PrintConfiguration_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		// The command is marked handled even when there is no context and nothing is shown.
		e.Handled = true;
		var context = PageContext;
		if (context is null) return;

		var printConfigPage = new PrintConfigurationPage(context);
		OwningWindow.PushContent(printConfigPage);
	}

	private void Documents_Executed(object sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = true;
		var context = FrameworkElementExtensions.GetPageContext(this);
		if (context is null) return;

		var page = new DocumentEditorPage(context);
		OwningWindow.PushContent(page);
	}

	#endregion

	#region Event Handlers - HierarchyListBox

	protected void HierarchyListBox_GotFocus(object sender, RoutedEventArgs e)
	{
		// The field is updated on every focus event and becomes null if the sender is not a
		// HierarchyListBox. Active items and scrolling change only when keyboard focus is within
		// the list.
		LastFocusedHierarchyListBox = sender as HierarchyListBox;
		if (LastFocusedHierarchyListBox is null
			|| !LastFocusedHierarchyListBox.IsKeyboardFocusWithin) return;

		var selection = LastFocusedHierarchyListBox.GetSelectedContextItems();
		SetActiveItems(selection);
		BringIntoViewWithNextList(LastFocusedHierarchyListBox);
	}

	protected abstract HierarchyListBox GetRootCategoriesList();
	private HierarchyListBox RootCategoriesList => GetRootCategoriesList();
	protected readonly JumpQueue jumpQueue = new();

	/// <summary>
	/// Removes each item from its siblings and then jumps to the entry at the lowest former index,
	/// clamped to the list's current last index. Example: deleting indexes 3 and 4 from five items
	/// gives minIndex 3; if three items remain, maxIndex is 2 and jumpIndex is 2.
	/// </summary>
	protected void Delete_Worker(HierarchyListBox hierarchyListBox, IList<ContextItem> itemsToDelete)
	{
		if (!itemsToDelete.Any()) return;

		// Indexes of -1, for items not found in this list, are dropped before the minimum is
		// taken.
		int? minIndex = itemsToDelete
			.Select(item => hierarchyListBox.Items.IndexOf(item))
			.Where(index => index != -1)
			.Min();

		foreach (ContextItem item in itemsToDelete)
		{
			// Only Category and Narrative items are removed; other ContextItem types are skipped.
			switch (item)
			{
				case Category category:
					category.Siblings?.Remove(category);
					break;
				case Narrative narrative:
					narrative.Siblings?.Remove(narrative);
					break;
			}
		}

		var maxIndex = hierarchyListBox.Items.Count - 1;
		var jumpIndex = minIndex.HasValue ? Math.Min(minIndex.Value, maxIndex) : maxIndex;

		// A negative jumpIndex, meaning the list is now empty, falls back to the owning category;
		// if that is not a ContextItem, nothing is selected.
		if (((jumpIndex >= 0) ? hierarchyListBox.Items[jumpIndex]
			: hierarchyListBox.OwningCategory) is ContextItem itemToSelect)
		{
			JumpTo(itemToSelect);
		}
	}

	#endregion

	protected override void PreClose()
	{
		// Stopping here prevents a tick from starting a save on a page that is closing.
		autoSaveTimer.Stop();
		base.PreClose();
	}

	#endregion

	#region Private and Internal Properties

	protected abstract SizableColumnsControl GetCascadedListsColumns();

	/// <summary>
	/// These let each search command supply its own no-results text and count-based title to
	/// ShowSearchResults.
	/// </summary>
	private record MessageInfo(string Title, string Message);
	private delegate MessageInfo GetMessageInfo();
	private delegate string GetTitle(int count);

	/// <summary>
	/// At Background priority, ticks are dispatched on the UI thread after higher-priority work
	/// such as input and rendering.
	/// </summary>
	private readonly DispatcherTimer autoSaveTimer = new DispatcherTimer(DispatcherPriority.Background)
	{
		Interval = AutoSaveInterval
	};

	#endregion

	#region Private and Internal Fields

	/// <summary>
	/// JumpComplete starts as true, so ShouldFocusCurrent stays false until Reset prepares a new
	/// jump.
	/// </summary>
	protected class JumpQueue : Queue<ContextItem>
	{
		public bool ShouldFocusCurrent => (Count == 0) && !JumpComplete;
		public void Reset()
		{
			Clear();
			JumpComplete = false;
		}

		public bool JumpComplete = true;
	}

	#endregion

	#region Public and Protected Properties

	protected HierarchyListBox? LastFocusedHierarchyListBox { get; set; }

	#endregion

	#region Public and Protected Methods

	/// <summary>
	/// Shows the list's column together with the next one; for example, index 2 brings columns 2
	/// and 3 into view. A list missing from the columns (index -1) maps to columns 0 and 0.
	/// </summary>
	protected void BringIntoViewWithNextList(HierarchyListBox hierarchyListBox)
	{
		var columns = GetCascadedListsColumns();
		var index = columns.Items.IndexOf(hierarchyListBox);
		var viewColumn = Math.Max(index, 0);
		var viewWithColumn = index + 1;
		columns.BringColumnsIntoView(viewColumn, viewWithColumn);
	}

	#endregion

	#region Private and Internal Fields

	/// <summary>
	/// This is true from a timer tick until PerformAutoSave finishes, including while a save waits
	/// for a text box to lose focus.
	/// </summary>
	private bool isAutoSavePending;

	#endregion
}
