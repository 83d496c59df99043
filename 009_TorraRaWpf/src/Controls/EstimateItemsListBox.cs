using TorraRa.Model;
using TorraRa.Printing.ViewModel;
using TorraRa.Wpf.Dialogs;
using TorraRa.Wpf.Editors;
using BriroZo.Core;
using BriroZo.Wpf;
using BriroZo.Wpf.Commands;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace TorraRa.Wpf.Controls;

/// <summary>
/// Grouped estimate item list. Displays narrative items grouped by root category
/// or narrative section, followed by the general items in their own group.
/// </summary>
public class EstimateItemsListBox : ListBox
{
    static EstimateItemsListBox()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(EstimateItemsListBox),
            new FrameworkPropertyMetadata(typeof(EstimateItemsListBox)));
    }

    public EstimateItemsListBox()
    {
        InitializeCommands();

        // Handlers stay attached only while the control is loaded, so an unloaded list does not
        // keep reacting to the report's collections.
        Loaded += delegate { Attach(Report); Rebuild(); };
        Unloaded += delegate { Attach(null); };
    }

    public event EventHandler? Rebuilt;

    /// <summary>
    /// Jumps to the narrative or other item that a narrative estimate row belongs to.
    /// </summary>
    public Action<ContextItem>? JumpToItem
    {
        get;
        set;
    }

    /// <summary>
    /// Routed command for jumping to an estimate item's source narrative.
    /// </summary>
    public static readonly RoutedUICommand JumpToNarrative =
        new("Jump to Narrative", "JumpToNarrative", typeof(EstimateItemsListBox));

    public static readonly DependencyProperty ReportProperty = DependencyProperty.Register(
        nameof(Report), typeof (Report), typeof (EstimateItemsListBox),
        new FrameworkPropertyMetadata(null,
            (d, _) => ((EstimateItemsListBox)d).OnReportChanged()));

    #region commands
    private void InitializeCommands()
    {
        CommandBindings
            .Add(CommonCommands.MoveUp, MoveUp_Executed, MoveUp_CanExecute)
            .Add(CommonCommands.MoveDown, MoveDown_Executed, MoveDown_CanExecute)
            .Add(ApplicationCommands.New, New_Executed, HasReport_CanExecute)
            .Add(ApplicationCommands.Delete, Remove_Executed, HasSelection_CanExecute)
            .Add(JumpToNarrative, JumpToNarrative_Executed, JumpToNarrative_CanExecute)
            .Add(ApplicationCommands.Cut, Cut_Executed, OnlyGeneralRowsSelected_CanExecute)
            .Add(ApplicationCommands.Copy, Copy_Executed, HasSelection_CanExecute)
            .Add(ApplicationCommands.Paste, Paste_Executed, Paste_CanExecute)
            .Add(CommonCommands.EditItem, EditItem_Executed, EditItem_CanExecute)
            .Add(CommonCommands.ItemChosen, ItemChosen_Executed);
    }

    private bool OnlyGeneralRowsSelected =>
        Report is not null && SelectedRows is { Count: > 0 } rows &&
            rows.All(row => row.IsGeneral);

    /// <summary>
    /// A RowGroup parameter comes from a group header and narrows the selection to that group's
    /// rows. Any other parameter targets the whole selection.
    /// </summary>
    private List<Row> GetTargetRows(object? commandParameter) =>
        commandParameter is RowGroup group
            ? SelectedRows.Where(row => row.Group == group).ToList()
            : SelectedRows;

    private List<EstimateItem> GetTargetItems(object? commandParameter) =>
        GetTargetRows(commandParameter).Select(row => row.EstimateItem).ToList();

    private void HasReport_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        // Marked handled so these commands stop at this list and do not reach handlers further up
        // the tree.
        e.Handled = true;
        e.CanExecute = Report is not null;
    }

    private void HasSelection_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = GetTargetRows(e.Parameter).Count > 0;
    }

    private void OnlyGeneralRowsSelected_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = OnlyGeneralRowsSelected;
    }

    /// <summary>
    /// Builds the new contiguous order of the visible general items after moving the
    /// target rows up or down one position. Returns null if any target row is not a
    /// general item or the move would be a no-op.
    /// </summary>
    private List<EstimateItem>? GetMovedGeneralItems(bool moveUp, object? commandParameter)
    {
        var targetRows = GetTargetRows(commandParameter);
        if (Report is null || targetRows.Count == 0 || !targetRows.All(row => row.IsGeneral))
            return null;

        var shown = Rows
            .Where(row => row.IsGeneral)
            .Select(row => row.EstimateItem)
            .ToList();
        var target = targetRows
            .Select(row => row.EstimateItem)
            .ToHashSet(false);

        // Swap in movement order so targets do not push each other apart.
        if (!moveUp)
            shown.Reverse();

        var moved = false;
        // Swaps each target with the non-target just above it. With [A,B,C,D] and targets {B,C},
        // i=1 gives [B,A,C,D] and i=2 gives [B,C,A,D], so the block moves up as a unit. A target
        // whose upper neighbour is also a target is skipped, so [A,B] with both targeted at the
        // top never moves and null comes back.
        for (var i = 1; i < shown.Count; i++)
        {
            var item = shown[i];
            var previous = shown[i - 1];
            if (!target.Contains(item) || target.Contains(previous))
                continue;

            shown[i - 1] = item;
            shown[i] = previous;
            moved = true;
        }

        if (!moved)
            return null;

        if (!moveUp)
            shown.Reverse();

        return shown;
    }

    /// <summary>
    /// Applies a resequenced visible general item order. The visible items take over
    /// their former positions in Estimate.Items; hidden items keep theirs.
    /// </summary>
    private void ApplyGeneralItemOrder(
        List<EstimateItem> shownItemsInNewOrder, List<EstimateItem> itemsToSelect)
    {
        if (Report is not { } report)
            return;

        var items = report.Estimate.Items;
        // These are the slots in Estimate.Items that the visible items hold now, in ascending
        // order. The visible items are written back into those same slots. With Items [A,X,B,C], X
        // hidden, and new order [B,A,C], the slots are 0,2,3 and newOrder becomes [B,X,A,C], so X
        // stays at 1. Every visible item must be in Items, because IndexOf returns -1 for a
        // missing one.
        var sortedValues = shownItemsInNewOrder
            .Select(items.IndexOf)
            .Order()
            .ToList();
        var newOrder = items.ToList();
        for (var i = 0; i < sortedValues.Count; i++)
            newOrder[sortedValues[i]] = shownItemsInNewOrder[i];

        // Read and cleared by the next Rebuild. Because that rebuild runs later on the dispatcher,
        // it sees this list rather than the selection it finds on screen.
        _itemsToSelectAfterRebuild = itemsToSelect;

        // Move() changes indices as it goes, so reposition by item rather than index.
        for (var newIndex = 0; newIndex < newOrder.Count; newIndex++)
        {
            var oldIndex = items.IndexOf(newOrder[newIndex]);
            if (oldIndex != newIndex)
                items.Move(oldIndex, newIndex);
        }
    }

    private void MoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = GetMovedGeneralItems(moveUp: true, e.Parameter) != null;
    }

    private void MoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        // The order is recomputed here rather than reused from CanExecute, because the list may
        // have changed in between.
        if (GetMovedGeneralItems(moveUp: true, e.Parameter) is { } order)
            ApplyGeneralItemOrder(order, GetTargetItems(e.Parameter));
    }

    private void MoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = GetMovedGeneralItems(moveUp: false, e.Parameter) != null;
    }

    private void MoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (GetMovedGeneralItems(moveUp: false, e.Parameter) is { } order)
            ApplyGeneralItemOrder(order, GetTargetItems(e.Parameter));
    }

    private void New_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (Report is not { } report)
            return;

        // Only a narrative group header is redirected. The general header, or no parameter at all,
        // opens the picker.
        if (e.Parameter is RowGroup { IsGeneral: false } narrativeGroup)
        {
            ExplainAddingNarrativeItems(narrativeGroup);
            return;
        }

        /*
         * New on the general row group opens the picker, which either returns
         * the items to include or asks for a new item to be created.
         */
        switch (GeneralEstimateItemPicker.Pick(Window.GetWindow(this), report))
        {
            case GeneralEstimateItemPicker.Result.Picked picked:
                IncludeGeneralItems(picked.Items);

                break;
            case GeneralEstimateItemPicker.Result.CreateNew:
                CreateGeneralItem();

                break;
        }
    }

    /// <summary>
    /// Handles New on a narrative row group, which is not an add target for the Estimate Items pane.
    /// </summary>
    /// <param name="narrativeGroup">The clicked narrative group header.</param>
    private void ExplainAddingNarrativeItems(RowGroup narrativeGroup)
    {
        const string guidance = "These items are added from a narrative's Estimate Items tab.";

        // With no root category there is nothing to jump to, so only the guidance is shown.
        if (narrativeGroup.RootCategory is not { } category)
        {
            Prompts.Message("Add Estimate Item", guidance);

            return;
        }

        var categoryTypeName = category.DisplayTypeName.ToLowerInvariant();
        var explanation = $"Items for a {categoryTypeName} are added from a narrative's Estimate Items tab.";

        if (JumpToItem is not { } jumpToItem)
        {
            Prompts.Message("Add Estimate Item", explanation);

            return;
        }

        var question = $"{explanation}\n\nWould you like to jump to that {categoryTypeName} now?";

        if (!Prompts.YesNo("Add Estimate Item", question))
            return;

        jumpToItem(category);
    }

    private void IncludeGeneralItems(IReadOnlyList<EstimateItem> estimateItems)
    {
        _itemsToSelectAfterRebuild = estimateItems.ToList();
        foreach (var estimateItem in estimateItems)
            estimateItem.IsIncluded = true;
    }

    private void CreateGeneralItem()
    {
        var estimateItem = new EstimateItem();

        if (EstimateItemEditor.Edit(Window.GetWindow(this), estimateItem,
            "Add General Item", "Add") == true)
            AddGeneralItems(new[] { estimateItem });
    }

    /* Edits the single selected row; general and narrative rows both qualify, the
     * placeholder row does not. */
    private void EditItem_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = SelectedItem is Row { IsPlaceholder: false };
    }

    private void EditItem_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;

        if (SelectedItem is Row { IsPlaceholder: false } row)
            EditItem(row.EstimateItem);
    }

    private void ItemChosen_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Leaves the event unhandled for the placeholder or a non-row, so it keeps routing.
        if (e.Parameter is not Row { IsPlaceholder: false } row)
            return;

        e.Handled = true;
        EditItem(row.EstimateItem);
    }

    private void EditItem(EstimateItem estimateItem)
    {
        EstimateItemEditor.Edit(Window.GetWindow(this), estimateItem, "Edit Item", "Save");
    }

    private void Remove_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var rows = GetTargetRows(e.Parameter);
        // General items are removed from Estimate.Items. Narrative items are only excluded,
        // because they belong to their narrative's collection.
        var generalItems = rows.Where(row => row.IsGeneral).Select(row => row.EstimateItem).ToList();
        var narrativeItems = rows.Where(row => !row.IsGeneral).Select(row => row.EstimateItem);

        // An empty list means nothing is selected after the rebuild.
        _itemsToSelectAfterRebuild = new List<EstimateItem>();
        RemoveGeneralItems(generalItems);
        foreach (var estimateItem in narrativeItems)
            estimateItem.IsIncluded = false;
    }

    private void JumpToNarrative_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = JumpToItem is not null && e.Parameter is Row { Narrative: not null };
    }

    /// <summary>
    /// Jumps to the narrative of the row given as the command parameter.
    /// </summary>
    /// <param name="sender">Event source.</param>
    /// <param name="e">Command event arguments.</param>
    private void JumpToNarrative_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (e.Parameter is Row row && row.Narrative is { } narrative)
            JumpToItem?.Invoke(narrative);
    }

    private void Cut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var rows = SelectedRows;
        var items = rows.Select(row => row.EstimateItem).ToList();
        if (items.Count == 0)
            return;

        ClipboardHelper.SetData(items.ToArray());
        _itemsToSelectAfterRebuild = new List<EstimateItem>();
        // OnlyGeneralRowsSelected gates Cut, so every cut item is a general item held in
        // Estimate.Items.
        RemoveGeneralItems(items);
    }

    private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        var items = GetTargetRows(e.Parameter).Select(row => row.EstimateItem).ToArray();
        if (items.Length > 0)
            ClipboardHelper.SetData(items);
    }

    private void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        e.Handled = true;
        e.CanExecute = Report is not null && ClipboardHelper.ContainsData<EstimateItem[]>();
    }

    private void Paste_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        e.Handled = true;
        if (!ClipboardHelper.TryGetData(out EstimateItem[] items) || items.Length == 0)
            return;

        AddGeneralItems(items);
    }

    /// <summary>
    /// Adds items to the general estimate pool, positioned after the selected
    /// general item or at the end of the visible general pool.
    /// </summary>
    private void AddGeneralItems(IReadOnlyList<EstimateItem> newItems)
    {
        if (Report is not { } report)
            return;

        var items = report.Estimate.Items;
        // SelectedRows is in display order, so this is the lowest selected general row on screen,
        // not the one clicked last.
        var lastSelectedGeneral = SelectedRows.LastOrDefault(row => row.IsGeneral);
        var insertIndex = lastSelectedGeneral is not null
            ? items.IndexOf(lastSelectedGeneral.EstimateItem) + 1
            : items.Count;

        _itemsToSelectAfterRebuild = newItems.ToList();
        foreach (var estimateItem in newItems)
        {
            estimateItem.IsIncluded = true;
            // The post-increment keeps the new items together and in order. Selecting the general
            // item at index 3 and pasting two places them at 4 and 5. With no general row
            // selected, they are appended at the end.
            items.Insert(insertIndex++, estimateItem);
        }
    }

    private void RemoveGeneralItems(IReadOnlyList<EstimateItem> itemsToRemove)
    {
        if (Report is not { } report)
            return;

        foreach (var estimateItem in itemsToRemove)
            report.Estimate.Items.Remove(estimateItem);
    }
    #endregion commands

    public Report? Report
    {
        get => (Report?) GetValue(ReportProperty);
        set => SetValue(ReportProperty, value);
    }

    private void OnReportChanged()
    {
        // While the control is not loaded, the Loaded handler does the attaching. The rows are
        // still rebuilt either way.
        if (IsLoaded)
            Attach(Report);
        Rebuild();
    }

    /// <summary>
    /// View model of the most recently built estimate; null when there is no report.
    /// </summary>
    public EstimateViewModel? EstimateViewModel
    {
        get;
        private set;
    }

    private List<EstimateItem.Collection> AttachedItemCollections
    {
        get;
    } = new();

    /// <summary>
    /// The placeholder row is left out, so no command or selection logic ever acts on its throwaway
    /// EstimateItem.
    /// </summary>
    private List<Row> Rows => Items.OfType<Row>().Where(row => !row.IsPlaceholder).ToList();

    private List<Row> SelectedRows
    {
        get
        {
            var selectedItems = SelectedItems.OfType<Row>().ToHashSet(false);
            // Filters Rows rather than SelectedItems so the result follows display order and never
            // includes the placeholder.
            return Rows.Where(selectedItems.Contains).ToList();
        }
    }

    /*
     * Uses the template's GroupStyle resource unless a group style has
     * already been set.
     */
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        if (GroupStyle.Count == 0 && Template?.Resources["GroupStyle"] is GroupStyle groupStyle)
            GroupStyle.Add(groupStyle);
    }
    #region attach

    private Report? AttachedReport
    {
        get;
        set;
    }

    private void Attach(Report? report)
    {
        // Every earlier subscription is dropped first, so repeated Loaded events or report changes
        // never attach a handler twice.
        foreach (var estimateItems in AttachedItemCollections)
        {
            estimateItems.CollectionChanged -= EstimateItems_CollectionChanged;
            estimateItems.ItemPropertyChanged -= EstimateItems_ItemPropertyChanged;
        }
        AttachedItemCollections.Clear();

        AttachedReport = report;
        if (AttachedReport is null)
            return;

        var narrativeEstimateItems = AttachedReport.AllNarratives.Select(narrative => narrative.EstimateItems);

        // Narrative collections are watched as well, because including or excluding a narrative
        // item changes the rows shown here.
        AttachedItemCollections.Add(AttachedReport.Estimate.Items);
        AttachedItemCollections.AddRange(narrativeEstimateItems);
        foreach (var estimateItems in AttachedItemCollections)
        {
            estimateItems.CollectionChanged += EstimateItems_CollectionChanged;
            estimateItems.ItemPropertyChanged += EstimateItems_ItemPropertyChanged;
        }
    }

    private void EstimateItems_CollectionChanged(object? sender,
        NotifyCollectionChangedEventArgs e) => ScheduleRebuild();

    private void EstimateItems_ItemPropertyChanged(object? sender,
        PropertyChangedEventArgs e) => ScheduleRebuild();
    #endregion attach

    /*
     * Coalesces the change events of the attached item collections into a
     * single rebuild that runs on the dispatcher.
     */
    private bool _isRebuildScheduled;

    private void ScheduleRebuild()
    {
        if (_isRebuildScheduled)
            return;

        _isRebuildScheduled = true;
        // Background priority lets a whole batch of changes finish first, such as the Move loop or
        // setting IsIncluded on many items. The flag is cleared before Rebuild, so changes made
        // during or after it schedule a fresh rebuild.
        Dispatcher.BeginInvoke(DispatcherPriority.Background, () =>
        {
            _isRebuildScheduled = false;
            Rebuild();
        });
    }

    /* Selection to restore after the next rebuild, set by the mutations whose
     * own rebuild would otherwise select nothing (included filter, Cut, Delete).
     * Null means keep whatever is selected across a rebuild. */
    private List<EstimateItem>? _itemsToSelectAfterRebuild;

    private void Rebuild()
    {
        // The selection has to be captured before ItemsSource is replaced, because the new rows
        // are new objects and the old selection would not carry over. Rows are matched back by
        // EstimateItem in SelectItems.
        var selectedItems = _itemsToSelectAfterRebuild ?? SelectedRows.Select(row => row.EstimateItem).ToList();
        // Cleared so an explicit selection applies to one rebuild only.
        _itemsToSelectAfterRebuild = null;

        if (Report is { } report)
        {
            var narrativesViewModel = new NarrativesViewModel(report, true);

            EstimateViewModel = new EstimateViewModel(report, narrativesViewModel);
            ItemsSource = CreateRowsView(EstimateViewModel);
        }
        else
        {
            EstimateViewModel = null;
            ItemsSource = null;
        }

        SelectItems(selectedItems);
        Rebuilt?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// One visual group heading with an optional title and total line. TotalText is
    /// null when the group has no total.
    /// </summary>
    public sealed class RowGroup(string? title, string totalLabel, decimal? total, bool isGeneral,
        Category? rootCategory)
    {
        public string? Title
        {
            get;
        } = title;

        public string TotalLabel
        {
            get;
        } = totalLabel;

        public decimal? Total
        {
            get;
        } = total;

        public bool IsGeneral
        {
            get;
        } = isGeneral;

        public Category? RootCategory
        {
            get;
        } = rootCategory;

        public bool HasTitle => Title != null;

        /// <summary>
        /// Currency is formatted with two decimals in the current culture.
        /// </summary>
        public string? TotalText => Total is { } total ? $"{TotalLabel}: {total:C2}" : null;
    }

    /// <summary>
    /// One list entry. The placeholder row stands in for an empty general group.
    /// </summary>
    public sealed record Row(
        EstimateItem EstimateItem,
        Narrative? Narrative,
        string? NarrativeNumber,
        RowGroup Group,
        bool IsGeneral,
        bool IsPlaceholder = false);

    /// <summary>
    /// Builds the grouped view: one group per estimate item group, then the general
    /// group, which gets a placeholder row when it has no items.
    /// </summary>
    private static ListCollectionView CreateRowsView(EstimateViewModel estimateViewModel)
    {
        var rows = new List<Row>();

        foreach (var group in estimateViewModel)
        {
            var listGroup = new RowGroup(group.Title, group.SubtotalLabel,
                group.Title is null ? null : group.Subtotal, false, group.RootCategory);
            foreach (var item in group.Items)
            {
                // Rows in one group share the same RowGroup instance, and PropertyGroupDescription
                // groups on that value. RowGroup does not override equality, so each instance
                // forms exactly one group.
                var row = new Row(item.EstimateItem, item.Narrative, item.NarrativeNumber, listGroup, IsGeneral: false);

                rows.Add(row);
            }
        }

        /*
         * The general group only shows a subtotal when there are root category groups.
         */
        var generalListGroup = new RowGroup(EstimateViewModel.GeneralItemsTitle,
            EstimateViewModel.GeneralItemsSubtotalLabel,
            estimateViewModel.HasRootCategoryGroups ? estimateViewModel.GeneralSubtotal : null,
            true,
            null);
        foreach (var item in estimateViewModel.GeneralItems)
        {
            var row = new Row(item.EstimateItem, null, null, generalListGroup, IsGeneral: true);

            rows.Add(row);
        }

        // Groups exist only through their rows, so the placeholder keeps the general header and
        // its New target visible when there are no general items.
        if (estimateViewModel.GeneralItems.Count == 0)
        {
            var row = new Row(new EstimateItem(), null, null, generalListGroup, IsGeneral: true, true);

            rows.Add(row);
        }

        var listCollectionView = new ListCollectionView(rows);
        var groupDescription = new PropertyGroupDescription(nameof(Row.Group));

        listCollectionView.GroupDescriptions.Add(groupDescription);

        return listCollectionView;
    }

    private void SelectItems(IReadOnlyCollection<EstimateItem> estimateItems)
    {
        var rows = Rows.Where(row => estimateItems.Contains(row.EstimateItem)).ToList();

        SelectedItems.Clear();
        foreach (var row in rows)
            SelectedItems.Add(row);

        // Bring the first selected row into view.
        if (rows.Count == 0)
            return;

        var firstRow = rows[0];
        ScrollIntoView(firstRow);

        /*
         * Also move keyboard focus there, but only when keyboard focus is
         * already within this list.
         */
        if (!IsKeyboardFocusWithin)
            return;

        // Forces containers to be generated after ScrollIntoView. Without it, a virtualized row
        // that was just scrolled to may have no container yet.
        UpdateLayout();
        if (ItemContainerGenerator.ContainerFromItem(firstRow) is ListBoxItem firstContainer)
            firstContainer.Focus();
    }
}
