using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using BriroZo.Wpf;
using Newtonsoft.Json;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Provides an ItemsControl that hosts SizableColumns. The control itself applies default sizings to
/// SizableColumns when they are loaded, and handles the ColumnSized and ColumnSizing for the SizableColumns
/// that the control hosts. Column widths are remembered per column index and can be saved and restored
/// as layout data.
/// </summary>
[TemplatePart(Name = "PART_ItemsArea",       Type = typeof(ContentPresenter))]
[TemplatePart(Name = "PART_ItemsPanel",      Type = typeof(StackPanel))]
[TemplatePart(Name = "PART_ScrollBar",       Type = typeof(ScrollBar))]
[TemplatePart(Name = "PART_ScrollLeftButton",  Type = typeof(Button))]
[TemplatePart(Name = "PART_ScrollRightButton", Type = typeof(Button))]
public class SizableColumnsControl: ItemsControl
{
    // Fields...
    ContentPresenter PART_ItemsArea = null!;
    /// <summary>
    /// Set in OnApplyTemplate through GetRequiredTemplatePart; every handler that reads these
    /// fields assumes a template has been applied.
    /// </summary>
    StackPanel PART_ItemsPanel = null!;
    ScrollBar PART_ScrollBar = null!;
    Button PART_ScrollLeftButton = null!;
    Button PART_ScrollRightButton = null!;

    /// <summary>
    /// Drives UpdateContentOffset: while this is anything but None, the scroll bar and buttons
    /// update but the panel margin is left alone.
    /// </summary>
    enum ColumnSizingMode
    {
        None,       // not in a sizing/collapsing operation
        Single,     // a drag operation on one column is occurring (ColumnSizing)
        All         // all columns are being resized/collapsed (as a result of OnRenderSizeChanged or OnItemsChanged calls)
    }

    static SizableColumnsControl()
    {
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SizableColumnsControl), new FrameworkPropertyMetadata(typeof(SizableColumnsControl)));
    }

    /// <summary>
    /// Creates a SizableColumnsControl instance with instance properties assigned.
    /// </summary>
    public SizableColumnsControl()
    {
        // Column events bubble up from the hosted SizableColumns, so one handler on the control
        // serves every column.
        AddHandler(SizableColumn.ColumnSizingEvent,          new RoutedEventHandler(SizableColumn_ColumnSizing));
        AddHandler(SizableColumn.ColumnSizedEvent,           new RoutedEventHandler(SizableColumn_ColumnSized));
        AddHandler(SizableColumn.RequestResetColumnWidthsEvent, new RoutedEventHandler(SizableColumn_RequestResetColumnWidths));
        Loaded += SizableColumnsControl_Loaded;
    }

    /// <summary>
    /// Gets or sets the width applied to columns that have no stored width.
    /// </summary>
    public double DefaultColumnWidth
    {
        get { return (double)GetValue(DefaultColumnWidthProperty); }
        set { SetValue(DefaultColumnWidthProperty, value); }
    }

    // Public method overrides...
    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call ApplyTemplate. In simplest terms, this means the method is called just before a UI element displays in an application.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // A template can be applied more than once, so handlers on the previous parts are detached
        // before the new parts are fetched, or the old parts would keep calling in.
        PART_ScrollBar?.Scroll -= PART_ScrollBar_Scroll;
        PART_ItemsArea?.SizeChanged -= PART_ItemsArea_SizeChanged;
        PART_ItemsPanel?.SizeChanged -= PART_ItemsPanel_SizeChanged;
        PART_ScrollLeftButton?.Click -= PART_ScrollLeftButton_Click;
        PART_ScrollRightButton?.Click -= PART_ScrollRightButton_Click;

        PART_ItemsArea = this.GetRequiredTemplatePart<ContentPresenter>("PART_ItemsArea");
        PART_ItemsPanel = this.GetRequiredTemplatePart<StackPanel>("PART_ItemsPanel");
        PART_ScrollBar = this.GetRequiredTemplatePart<ScrollBar>("PART_ScrollBar");
        PART_ScrollLeftButton = this.GetRequiredTemplatePart<Button>("PART_ScrollLeftButton");
        PART_ScrollRightButton = this.GetRequiredTemplatePart<Button>("PART_ScrollRightButton");

        PART_ItemsArea.SizeChanged += PART_ItemsArea_SizeChanged;
        PART_ItemsPanel.SizeChanged += PART_ItemsPanel_SizeChanged;
        PART_ScrollBar.Scroll += PART_ScrollBar_Scroll;
        PART_ScrollLeftButton.Click += PART_ScrollLeftButton_Click;
        PART_ScrollRightButton.Click += PART_ScrollRightButton_Click;
    }

    /// <summary>
    /// Determines whether the item is its own container.
    /// </summary>
    /// <returns>
    /// True if the item is a SizableColumn
    /// </returns>
    protected override bool IsItemItsOwnContainerOverride(object item) => item is SizableColumn;

    /// <summary>
    /// Returns DependencyObject for SizableColumn container.
    /// </summary>
    /// <returns>
    /// DependencyObject for SizableColumn container.
    /// </returns>
    protected override DependencyObject GetContainerForItemOverride() => new SizableColumn();

    /// <summary>
    /// Called to prepare an item container for an item.
    /// </summary>
    /// <param name="element">
    /// Container for the item
    /// </param>
    /// <param name="item">
    /// Item to prepare a container for
    /// </param>
    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        // Called when the item is added to the items collection, so here is where we should prepare
        // the container for the item by using any methods on the item. In this case it's just used as
        // an opportunity to set a default ColumnWidth on the SizableColumn.
        SizableColumn sizableColumn = element as SizableColumn;
        base.PrepareContainerForItemOverride(element, item);
        int index = Items.IndexOf(item);
        // Widths are keyed by position in Items, so a stored width follows the slot and not the
        // item; inserting or removing an item shifts which width each later column gets.
        sizableColumn.ColumnWidth = ColumnWidthsLookup.TryGetValue(index, out double columnWidth) ? columnWidth : DefaultColumnWidth;
    }

    /// <summary>
    /// This method is invoked when the ItemsCollection changes.
    /// </summary>
    /// <param name="e">
    /// The <see cref="NotifyCollectionChangedEventArgs"/> describing the changes that were made
    /// to the collection.
    /// </param>
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
        base.OnItemsChanged(e);

        // If this method is called then we should recalculate the sizings for all the columns.
        UpdateScrollBarRange(true);
        // Widths are reapplied to every generated column after any change to Items, since the
        // index keys may now point at different items.
        UpdateColumnWidths();
    }

    /// <summary>
    /// Called when the RenderSize property changes.
    /// </summary>
    /// <remarks>
    /// Overrides: <see cref="System.Windows.UIElement.OnRenderSizeChanged(System.Windows.SizeChangedInfo)"/>
    /// </remarks>
    /// <param name="sizeInfo">
    /// New size information
    /// </param>
    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        // If this method is called then we should update the scroll bar range.
        UpdateScrollBarRange(false);
    }

    // Event handlers...
    private void SizableColumnsControl_Loaded(object sender, RoutedEventArgs e)
        => UpdateScrollBarRange(false);

    /// <summary>
    /// Viewport and content width both feed the scroll range, so a size change on either part
    /// recomputes it.
    /// </summary>
    private void PART_ItemsArea_SizeChanged(object sender, SizeChangedEventArgs e)
        => UpdateScrollBarRange(false);

    private void PART_ItemsPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        => UpdateScrollBarRange(false);

    private void PART_ScrollBar_Scroll(object sender, ScrollEventArgs e)
        => UpdateContentOffset(false);

    // Event handlers from the SizableColumns...
    private void SizableColumn_ColumnSizing(object sender, RoutedEventArgs e)
    {
        // Here the user begins dragging a window column, so change the ColumnSizingOperationInProgress to "single" mode.
        if (sizingMode == ColumnSizingMode.None)
            sizingMode = ColumnSizingMode.Single;
    }

    /// <summary>
    /// Fires both at the end of a user drag and for every width set while sizingMode is All; only a
    /// drag in Single mode triggers an animated range update here.
    /// </summary>
    private void SizableColumn_ColumnSized(object sender, RoutedEventArgs e)
    {
        // Get the actual SizableColumn that generated the event.
        var col = (SizableColumn)e.OriginalSource;

        // Get the column index.
        var index = PART_ItemsPanel.Children.IndexOf(col);

        // Whenever a column is sized, finish any single column sizing operation and store the column width.
        if (sizingMode == ColumnSizingMode.Single)
        {
            // Here we have finished a user drag operation on one sizeable column.
            sizingMode = ColumnSizingMode.None;
            UpdateScrollBarRange(true);
        }
        // The width is stored under the column's position among the panel's children, which is
        // assumed to match its position in Items.
        ColumnWidthsLookup[index] = col.ColumnWidth;
    }

    void SizableColumn_RequestResetColumnWidths(object sender, RoutedEventArgs e)
    {
        ResetColumnWidths();
    }

    void PART_ScrollLeftButton_Click(object sender, RoutedEventArgs e)
    {
        // Jumps straight to the start with an animated margin change, not a step.
        PART_ScrollBar.Value = 0;
        UpdateContentOffset(true);
    }

    void PART_ScrollRightButton_Click(object sender, RoutedEventArgs e)
    {
        PART_ScrollBar.Value = PART_ScrollBar.Maximum;
        UpdateContentOffset(true);
    }

    /// <summary>
    /// Scroll bar units are whole viewports: with a 400 wide viewport and 1000 wide content,
    /// scrollWidth is 600, Maximum is 1.5 and ViewportSize is 1.
    /// </summary>
    void UpdateScrollBarRange(bool animate)
    {
        // Before loading, or before the template parts exist, ActualWidth values are not usable,
        // so nothing is computed.
        if (!IsLoaded)
            return;

        if (PART_ItemsArea is null || PART_ItemsPanel is null)
            return;

        double viewportWidth = PART_ItemsArea.ActualWidth;
        double contentWidth = PART_ItemsPanel.ActualWidth;
        double scrollWidth = Math.Max(0, contentWidth - viewportWidth);

        PART_ScrollBar.ViewportSize = 1;
        // A zero viewport gives Maximum 0 rather than a division by zero.
        PART_ScrollBar.Maximum = viewportWidth > 0 ? scrollWidth / viewportWidth : 0;
        UpdateContentOffset(animate);
    }

    void UpdateContentOffset(bool animated)
    {
        // This is a hack to fix a weird issue with scroll bar values being lost
        PART_ScrollBar.Value = PART_ScrollBar.Value;

        // Each arrow button is hidden when the view is already at that end.
        PART_ScrollLeftButton.Visibility = PART_ScrollBar.IsAtMin() ? Visibility.Collapsed : Visibility.Visible;
        PART_ScrollRightButton.Visibility = PART_ScrollBar.IsAtMax() ? Visibility.Collapsed : Visibility.Visible;

        // During a drag or a bulk width update the margin is not moved, so the content does not
        // shift under the pointer or mid-update.
        if (sizingMode != ColumnSizingMode.None)
            return;

        // Value is in viewports, so it is multiplied back to pixels: Value 1.5 with a 400 wide
        // viewport gives a left margin of -600.
        double scrollLeftOffset = PART_ScrollBar.Value * PART_ItemsArea.ActualWidth;
        Thickness currentMargin = new(-scrollLeftOffset, 0, 0, 0);

        if (animated)
        {
            ThicknessAnimation marginAnimation = new ()
            {
                To = currentMargin,
                Duration = TimeSpan.FromMilliseconds(250),
                EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut }
            };
            PART_ItemsPanel.BeginAnimation(MarginProperty, marginAnimation);
        }
        else
        {
            // A running margin animation would keep overriding the local value, so it is removed
            // before the margin is set directly.
            PART_ItemsPanel.BeginAnimation(MarginProperty, null);
            PART_ItemsPanel.Margin = currentMargin;
        }
    }

    /// <summary>
    /// Mode All makes UpdateContentOffset skip margin moves and makes ColumnSized store widths
    /// without ending a drag while every column is updated.
    /// </summary>
    void UpdateColumnWidths()
    {
        sizingMode = ColumnSizingMode.All;
        for (int i = 0; i < Items.Count; i++)
        {
            object currentItem = Items[i];
            // Items whose container is not yet generated are skipped;
            // PrepareContainerForItemOverride gives them their width when they are realised.
            if (ItemContainerGenerator.ContainerFromItem(currentItem) is not SizableColumn sizableColumn)
                continue;

            // Set the column width.
            sizableColumn.ColumnWidth = ColumnWidthsLookup.TryGetValue(i, out double columnWidth) ? columnWidth : DefaultColumnWidth;
        }
        sizingMode = ColumnSizingMode.None;
        UpdateScrollBarRange(true);
    }

    public void ResetColumnWidths()
    {
        // With the lookup empty, every column falls back to DefaultColumnWidth.
        ColumnWidthsLookup.Clear();
        UpdateColumnWidths();
    }

    // Stored column layout
    internal Dictionary<int, double> ColumnWidthsLookup = new();

    /// <summary>
    /// Null, empty or whitespace text leaves the current layout untouched; text that fails to parse
    /// is ignored.
    /// </summary>
    public void ApplyLayoutData(string json)
    {
        if (string.IsNullOrWhiteSpace(json))
            return;

        try
        {
            // 1. Parse the JSON string into a Dictionary
            ColumnWidthsLookup = JsonConvert.DeserializeObject<Dictionary<int, double>>(json);

            // 2. Call UpdateColumnWidths to update the GUI Columns
            UpdateColumnWidths();
        }
        catch
        {
            // Ignore corrupt layout data
        }
    }

    /// <summary>
    /// Gives a JSON object of column index to width, the same form ApplyLayoutData reads back.
    /// </summary>
    public string GetLayoutData()
    {
        return JsonConvert.SerializeObject(ColumnWidthsLookup);
    }

    // Dependency properties...
    public static readonly DependencyProperty DefaultColumnWidthProperty = DependencyProperty.Register(nameof(DefaultColumnWidth), typeof(double), typeof(SizableColumnsControl), new FrameworkPropertyMetadata(double.NaN));

    private ColumnSizingMode sizingMode = ColumnSizingMode.None;
}
