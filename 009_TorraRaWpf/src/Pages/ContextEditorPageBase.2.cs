/*
 * Base page for editing a context that wires up commands to list items with images, items with
 * notes or included narratives, to print, and to open the document editor. Each search runs over
 * the context's categories and, if it finds anything, pushes a results page whose selection
 * callback is JumpTo. JumpTo loads the item's hierarchy into the protected jumpQueue, selects the
 * first entry in the root categories list and leaves the rest queued. Delete_Worker removes items
 * and then jumps to a neighbouring item. Focus tracking records the last hierarchy list and
 * reports its selection as the active items.
 */
using static TorraRa.Wpf.Extensions;
using BriroZo.Wpf;
using TorraRa.Wpf.Windows;
using BriroZo.Core.Interfaces;
using BriroZo.Core.Search;
using TorraRa.Wpf.Controls;

namespace TorraRa.Wpf.Pages;

public abstract class ContextEditorPageBase : PageBase, ISupportsSave
{
    public ContextEditorPageBase(Context context) : base(context)
    {
        InitializeCommands();
    }

    private void InitializeCommands()
    {
        CommandBindings.Add(Commands.ShowIncludedItems, ShowIncluded_Executed)
            .Add(Commands.ShowWithImages, ShowWithImages_Executed)
            .Add(Commands.ShowWithNotes, ShowWithNotes_Executed)
            .Add(Commands.Documents, Documents_Executed)
            .Add(ApplicationCommands.Print, PrintConfiguration_Executed);
    }

    private delegate MessageInfo GetMessageInfo();

    private delegate string GetTitle(int count);

    /// <summary>
    /// Runs a HierarchicalSearch with the predicate over PageContext.Categories. An empty result
    /// shows a message and nothing else. Otherwise a SearchResultsPage is pushed with JumpTo as its
    /// callback, so choosing a result selects that item in this page's lists.
    /// </summary>
    private void ShowResults(Predicate<ContextItem> predicate, GetMessageInfo getNoResultsMessageInfo, GetTitle getTitle)
    {
        var search = new HierarchicalSearch<ContextItem>(predicate);
        var results = search.Search(PageContext.Categories);

        if (results.Count == 0)
        {
            var (title, message) = getNoResultsMessageInfo();
            Prompts.Message(title, message);
        }
        else
        {
            var title = getTitle(results.Count);
            var context = this.GetPageContext();
            var page = new SearchResultsPage(context, title, results, JumpTo);
            // The explicit cast requires the hosting window to be a ContextEditorWindow; any other
            // window throws InvalidCastException.
            var window = (ContextEditorWindow)Window.GetWindow(this);
            window.PushContent(page);
        }
    }

    private record MessageInfo(string Title, string Message);

    private void ShowWithImages_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The title is singular only for one result: 1 gives "1 Item with Images" and 3 gives "3
        // Items with Images".
        ShowResults(item => item is ISupportsImages { HasImages: true },
            () => new MessageInfo("No Images", "There are no items with images"),
            count => count == 1 ? $"{count} Item with Images" : $"{count} Items with Images");
    }

    private void ShowWithNotes_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ShowResults(item => item is ISupportsNotes { HasNotes: true },
            () => new MessageInfo("No Notes", "There are no items with notes"),
            count => count == 1 ? $"{count} Item with Notes" : $"{count} Items with Notes");
    }

    private void ShowIncluded_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ShowResults(item => item is Narrative { IsIncluded: true },
            () => new MessageInfo("No Included Narratives", "There are no included narratives"),
            count => count == 1 ? $"{count} Included Narrative" : $"{count} Included Narratives");
    }

    private void PrintConfiguration_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Marking the command handled stops it from routing further up the element tree.
        e.Handled = true;
        var page = new PrintConfigurationPage(PageContext);
        OwningWindow.PushContent(page);
    }

    private void Documents_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var context = this.GetPageContext();
        // Without a page context the command does nothing, although it is still marked handled.
        if(context is null)
            return;

        var page = new DocumentEditorPage(context);
        OwningWindow.PushContent(page);
    }

    protected readonly JumpQueue jumpQueue = new();

    /// <summary>
    /// Holds the hierarchy levels still to be selected for a pending jump. JumpComplete starts
    /// true, meaning no jump is in progress.
    /// </summary>
    protected class JumpQueue : Queue<ContextItem>
    {
        /// <summary>
        /// True only once every level has been dequeued and the jump has not yet been marked
        /// complete, which is the moment to focus the selection.
        /// </summary>
        public bool ShouldFocusCurrent => Count == 0 && !JumpComplete;

        public void Reset()
        {
            Clear();
            JumpComplete = false;
        }

        public bool JumpComplete = true;
    }

    private HierarchyListBox RootCategoriesList => GetRootCategoriesList();

    protected abstract HierarchyListBox GetRootCategoriesList();

    /// <summary>
    /// Pasting as a child is allowed only when exactly one item is selected and that item is a
    /// Category.
    /// </summary>
    public bool CanPasteAsChild(HierarchyListBox hierarchyListBox) =>
        hierarchyListBox.SelectedItems.Count == 1 &&
        hierarchyListBox.SelectedItem is Category;

    /// <summary>
    /// With a one-level hierarchy, that item is dequeued and selected, and the queue is left empty.
    /// ShouldFocusCurrent is then true, so the jump is marked complete and focus moves to it. With
    /// three levels, only the first is selected here: two stay queued and JumpComplete stays false.
    /// </summary>
    public void JumpTo(ContextItem contextItem)
    {
        var hierarchy = contextItem.GetHierarchy();
        // An item without a hierarchy leaves the selection and the queue untouched.
        if (hierarchy is null)
            return;

        // Clears leftovers from any earlier jump and marks a new jump as pending.
        jumpQueue.Reset();

        foreach (var item in hierarchy)
            jumpQueue.Enqueue(item);

        if (jumpQueue.TryDequeue(out var result))
        {
            RootCategoriesList.ClearSelection();
            RootCategoriesList.SelectedItem = result;
            if (jumpQueue.ShouldFocusCurrent)
            {
                jumpQueue.JumpComplete = true;
                RootCategoriesList.FocusSelectionIfAny();
                System.Diagnostics.Debug.WriteLine($"Jumping to {result} in root");
            }
        }
    }

    protected void Delete_Worker(HierarchyListBox hierarchyListBox, IList<ContextItem> itemsToDelete)
    {
        // An empty list leaves both the items and the selection unchanged.
        if (itemsToDelete.Count == 0)
            return;

        // Get the minimum index of deleted items
        int? minIndex = itemsToDelete
            .Select(item => hierarchyListBox.Items.IndexOf(item))
            .Where(index => index != -1)
            .Select(index => (int?)index)
            .Min();

        // Delete items
        foreach (var item in itemsToDelete)
        {
            switch (item)
            {
                case Category category:
                    // The item is removed from its Siblings collection. If Siblings is null, the
                    // item is silently skipped.
                    category.Siblings?.Remove(category);
                    break;
                case Narrative narrative:
                    narrative.Siblings?.Remove(narrative);
                    break;
            }
        }

        // Calculate next item to select
        int maxIndex = hierarchyListBox.Items.Count - 1;
        // Items at indexes 3 and 4 of five give a minIndex of 3. With three items left, maxIndex
        // is 2, so index 2 is selected. A null minIndex falls back to the last item.
        int newIndex = minIndex.HasValue ? Math.Min(minIndex.Value, maxIndex) : maxIndex;

        // If the list is empty, maxIndex is -1, so the owning category is chosen instead.
        var nextItem = newIndex >= 0 ? hierarchyListBox.Items[newIndex] : hierarchyListBox.OwningCategory;

        if (nextItem is ContextItem nextContextItem)
        {
            JumpTo(nextContextItem);
        }
    }

    protected HierarchyListBox? LastFocusedHierarchyListBox { get; set; }

    protected void HierarchyListBox_GotFocus(object sender, RoutedEventArgs e)
    {
        // The sender is recorded even when it turns out not to hold keyboard focus.
        LastFocusedHierarchyListBox = sender as HierarchyListBox;

        // Active items are updated only from the list that actually holds keyboard focus. A null
        // sender also stops here.
        if (LastFocusedHierarchyListBox is not { IsKeyboardFocusWithin: true })
            return; // Not the 'active' list

        var selectedItems = LastFocusedHierarchyListBox.GetSelectedContextItems();
        SetActiveItems(selectedItems);
    }

    public abstract void Save();
}
