using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using BriroZo.Win32;
using Newtonsoft.Json;


namespace BriroZo.Wpf.Controls;

/// <summary>Represents a ItemsControl with resizable columns that can be scrolled horizontally.</summary>
[TemplatePart(Name = "PART_ItemsArea", Type = typeof(ContentPresenter))]
[TemplatePart(Name = "PART_ItemsPanel", Type = typeof(StackPanel))]
[TemplatePart(Name = "PART_ScrollBar", Type = typeof(ScrollBar))]
[TemplatePart(Name = "PART_ScrollLeftButton", Type = typeof(Button))]
[TemplatePart(Name = "PART_ScrollRightButton", Type = typeof(Button))]
public class SizableColumnsControl : ItemsControl
{
	// ================================================================================ Properties

	/// <summary>Gets or sets the default width of the items.</summary>
	public double DefaultColumnWidth
	{
		get => (double)GetValue(DefaultColumnWidthProperty);
		set => SetValue(DefaultColumnWidthProperty, value);
	}

	/// <summary>Identifies the <see cref="DefaultColumnWidth" /> dependency property.</summary>
	public static readonly DependencyProperty DefaultColumnWidthProperty = DependencyProperty.Register("DefaultColumnWidth", typeof(double), typeof(SizableColumnsControl), new FrameworkPropertyMetadata(Double.NaN));


	// ================================================================================ Data

	private ContentPresenter? PART_ItemsArea;         // Required
	private StackPanel? PART_ItemsPanel;              // Required
	private ScrollBar? PART_ScrollBar;                // Required
	private Button? PART_ScrollLeftButton;            // Required
	private Button? PART_ScrollRightButton;           // Required

	private ColumnSizingMode sizingMode;
	/// <summary>
	/// Holds only the most recent request; while one is pending, later calls overwrite the range
	/// and no second callback is queued.
	/// </summary>
	private (int FirstColumnIndex, int LastColumnIndex)? _pendingBringIntoView;

	/// <summary>
	/// Keyed by item index, not by item, so inserting or removing items shifts which widths apply
	/// to which columns. Indexes without an entry use DefaultColumnWidth.
	/// </summary>
	internal Dictionary<int, double> ColumnWidthsLookup = new( );


	// ================================================================================ Constructor
	static SizableColumnsControl( )
	{
		DefaultStyleKeyProperty.OverrideMetadata(typeof(SizableColumnsControl), new FrameworkPropertyMetadata(typeof(SizableColumnsControl)));
	}

	/// <summary>Initializes a new instance of the <see cref="SizableColumnsControl" /> class.</summary>
	public SizableColumnsControl( ) : base( )
	{
		// The resize events are routed events raised by the columns, so they are caught here on
		// their way up.
		AddHandler(SizableColumn.ColumnSizingEvent, new RoutedEventHandler(SizableColumn_ColumnSizing));
		AddHandler(SizableColumn.ColumnSizedEvent, new RoutedEventHandler(SizableColumn_ColumnSized));
		AddHandler(SizableColumn.RequestResetColumnWidthsEvent, new RoutedEventHandler(SizableColumn_RequestResetColumnWidths));

		Loaded += SizableColumnsControl_Loaded;
	}


	// ================================================================================ Control

	/// <summary>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.</summary>
	[SuppressMessage("ReSharper", "RouteEventHandlerSourceSenderValidator")]
	public override void OnApplyTemplate( )
	{
		base.OnApplyTemplate( );

		// Handlers are detached from the previous parts first, so reapplying a template neither
		// leaks handlers on old parts nor subscribes twice.
		if (PART_ScrollBar is not null)
		{
			PART_ScrollBar.Scroll -= PART_ScrollBar_Scroll;
		}
		if (PART_ItemsArea is not null)
		{
			PART_ItemsArea.SizeChanged -= PART_ItemsArea_SizeChanged;
		}
		if (PART_ItemsPanel is not null)
		{
			PART_ItemsPanel.SizeChanged -= PART_ItemsPanel_SizeChanged;
		}
		if (PART_ScrollLeftButton is not null)
		{
			PART_ScrollLeftButton.Click -= PART_ScrollLeftButton_Click;
		}
		if (PART_ScrollRightButton is not null)
		{
			PART_ScrollRightButton.Click -= PART_ScrollRightButton_Click;
		}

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


	// ================================================================================ Items

	/// <summary>Returns a value that indicates whether the corresponding items is an item container.</summary>
	/// <param name="item">An item in the items list.</param>
	/// <returns>true if the corresponding item container is its own item container; otherwise, false.</returns>
	protected override bool IsItemItsOwnContainerOverride(object item) => item is SizableColumn;

	/// <summary>Creates the element that is used to display an item.</summary>
	/// <returns>A new column container.</returns>
	protected override DependencyObject GetContainerForItemOverride( ) => new SizableColumn( );

	/// <summary>Prepares the specified container to display the specified item.</summary>
	/// <param name="element">The element that is used to display the specified item.</param>
	/// <param name="item">The item to display.</param>
	protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
	{
		var container = (SizableColumn)element;
		base.PrepareContainerForItemOverride(element, item);
		var itemIndex = Items.IndexOf(item);
		// DefaultColumnWidth defaults to NaN, so a column without a stored width receives NaN
		// unless a default is set.
		container.ColumnWidth = ColumnWidthsLookup.TryGetValue(itemIndex, out var width) ? width : DefaultColumnWidth;
	}

	/// <summary>Called when the item collection of an <see cref="ItemsControl" /> is changed.</summary>
	/// <param name="e">The event data.</param>
	protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
	{
		base.OnItemsChanged(e);
		UpdateScrollBarRange(true);
		UpdateColumnWidths( );
	}

	/// <summary>Reevaluates the size of the target element.</summary>
	protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
	{
		base.OnRenderSizeChanged(sizeInfo);
		UpdateScrollBarRange(false);
	}


	// ================================================================================ Events

	private void SizableColumnsControl_Loaded(Object sender, RoutedEventArgs e) => UpdateScrollBarRange(false);

	private void PART_ItemsArea_SizeChanged(Object sender, SizeChangedEventArgs e) => UpdateScrollBarRange(false);

	private void PART_ItemsPanel_SizeChanged(Object sender, SizeChangedEventArgs e) => UpdateScrollBarRange(false);

	private void PART_ScrollBar_Scroll(Object sender, ScrollEventArgs e) => UpdateContentOffset(false);

	private void SizableColumn_ColumnSizing(Object sender, RoutedEventArgs e)
	{
		// Only None moves to Single. While UpdateColumnWidths holds All, width changes it makes
		// are not treated as a user resize.
		if (sizingMode is ColumnSizingMode.None)
		{
			sizingMode = ColumnSizingMode.Single;
		}
	}

	private void SizableColumn_ColumnSized(Object sender, RoutedEventArgs e)
	{
		var sizingColumn = (SizableColumn)e.OriginalSource;
		// The column's position among the panel's children is the key its width is stored under.
		var columnIndex = PART_ItemsPanel!.Children.IndexOf(sizingColumn);
		// Only a user resize updates the range here. In All mode, UpdateColumnWidths updates it
		// once, after all widths are set.
		if (sizingMode is ColumnSizingMode.Single)
		{
			sizingMode = ColumnSizingMode.None;
			UpdateScrollBarRange(true);
		}

		ColumnWidthsLookup[columnIndex] = sizingColumn.ColumnWidth;
	}

	private void SizableColumn_RequestResetColumnWidths(Object sender, RoutedEventArgs e) => ResetColumnWidths( );

	private void PART_ScrollLeftButton_Click(Object sender, RoutedEventArgs e)
	{
		// Jumps all the way to the start rather than scrolling by one step.
		PART_ScrollBar!.Value = 0;
		UpdateContentOffset(true);
	}

	private void PART_ScrollRightButton_Click(Object sender, RoutedEventArgs e)
	{
		PART_ScrollBar!.Value = PART_ScrollBar.Maximum;
		UpdateContentOffset(true);
	}

	// ================================================================================ Workers

	private enum ColumnSizingMode { None, Single, All }

	private void UpdateScrollBarRange(Boolean animate)
	{
		// Widths are not meaningful before Loaded; the Loaded handler runs this again.
		if (!IsLoaded)
		{
			return;
		}

		if (PART_ItemsArea is null || PART_ItemsPanel is null)
		{
			return;
		}

		var areaWidth = PART_ItemsArea.ActualWidth;
		var panelWidth = PART_ItemsPanel.ActualWidth;
		var maxOffset = Math.Max(0, panelWidth - areaWidth);

		// Scroll bar units are viewport widths. For example, a panel 1500 wide in an area 600 wide
		// overflows by 900, so Maximum is 1.5, and Value 1.0 shifts the panel 600 to the left.
		PART_ScrollBar!.ViewportSize = 1;
		// A zero-width area yields 0 instead of a division by zero.
		PART_ScrollBar.Maximum = areaWidth > 0 ? maxOffset / areaWidth : 0;

		UpdateContentOffset(animate);
	}

	private void UpdateContentOffset(Boolean animated)
	{
		// Clamp value
		PART_ScrollBar!.Value = PART_ScrollBar.Value;

		// Hidden rather than Collapsed, so showing or hiding a button does not change the layout.
		PART_ScrollLeftButton!.Visibility = PART_ScrollBar.IsAtMin( ) ? Visibility.Hidden : Visibility.Visible;
		PART_ScrollRightButton!.Visibility = PART_ScrollBar.IsAtMax( ) ? Visibility.Hidden : Visibility.Visible;

		// While any sizing is in progress, only the buttons are refreshed and the panel offset
		// stays where it is. The range update at the end of the sizing applies the new offset.
		if (sizingMode is not ColumnSizingMode.None)
		{
			return;
		}

		// Pixel offset equals Value times area width; a negative left margin slides the panel.
		var offset = PART_ScrollBar.Value * PART_ItemsArea!.ActualWidth;
		var margin = new Thickness(-offset, 0, 0, 0);
		if (animated)
		{
			var animation = new ThicknessAnimation
			{
				To = margin,
				Duration = TimeSpan.FromMilliseconds(250L),
				EasingFunction = new SineEase { EasingMode = EasingMode.EaseInOut },
			};
			PART_ItemsPanel!.BeginAnimation(MarginProperty, animation);
		}
		else
		{
			// The running or held animation must be removed first, or it keeps overriding the
			// local Margin value.
			PART_ItemsPanel!.BeginAnimation(MarginProperty, null);
			PART_ItemsPanel!.Margin = margin;
		}
	}

	private void UpdateColumnWidths( )
	{
		// All suppresses per-column range updates and offset moves while widths are reassigned.
		// Mode returns to None before the single final update.
		sizingMode = ColumnSizingMode.All;

		// Refresh containers, so changes to ColumnWidthsLookup take effect.
		var lastItemIndex = Items.Count - 1;
		for (var itemIndex = 0; itemIndex <= lastItemIndex; ++itemIndex)
		{
			var item = Items[itemIndex];
			// Items without a generated container return null here; they get their width in
			// PrepareContainerForItemOverride when created.
			var container = (SizableColumn)ItemContainerGenerator.ContainerFromItem(item);
			if (container is not null)
			{
				container.ColumnWidth = ColumnWidthsLookup.TryGetValue(itemIndex, out var width) ? width : DefaultColumnWidth;
			}
		}

		sizingMode = ColumnSizingMode.None;

		UpdateScrollBarRange(true);
	}


	// ================================================================================ API

	/// <summary>Resets all column widths, overriding the ones created by a user resizing them.</summary>
	public void ResetColumnWidths( )
	{
		ColumnWidthsLookup.Clear( );
		UpdateColumnWidths( );
	}

	/// <summary>Scrolls the columns in the specified index range into view.</summary>
	public void BringColumnsIntoView(Int32 firstColumnIndex, Int32 lastColumnIndex)
	{
		var previousPendingValue = _pendingBringIntoView;
		_pendingBringIntoView = (firstColumnIndex, lastColumnIndex);
		if (previousPendingValue.HasValue)
		{
			return;
		}

		// Loaded priority runs the callback after pending layout, so container positions and
		// ActualWidth are current.
		Dispatcher.BeginInvoke(BringPendingColumnsIntoView, System.Windows.Threading.DispatcherPriority.Loaded);
	}

	private void BringPendingColumnsIntoView( )
	{
		int firstColumnIndex, lastColumnIndex;
		if (_pendingBringIntoView is { } pendingValue)
		{
			(firstColumnIndex, lastColumnIndex) = pendingValue;
		}
		else
		{
			return;
		}
		// Cleared before the early returns, so a request that cannot be served is dropped, and the
		// next call schedules anew.
		_pendingBringIntoView = null;

		if (!IsLoaded || PART_ItemsArea is null || Items.Count is 0)
		{
			return;
		}

		var lastIndex = Items.Count - 1;
		firstColumnIndex = Math.Clamp(firstColumnIndex, 0, lastIndex);
		// The last index is clamped to at least the first, so a reversed range collapses to one
		// column.
		lastColumnIndex = Math.Clamp(lastColumnIndex, firstColumnIndex, lastIndex);

		var firstColumn = ItemContainerGenerator.ContainerFromIndex(firstColumnIndex) as SizableColumn;
		if (firstColumn is null)
		{
			return;
		}

		var lastColumn = ItemContainerGenerator.ContainerFromIndex(lastColumnIndex) as SizableColumn;
		if (lastColumn is null)
		{
			return;
		}

		var viewportWidth = PART_ItemsArea.ActualWidth;
		if (viewportWidth <= 0)
		{
			return;
		}

		var lastColumnRightPosition = new Point(lastColumn.ActualWidth, 0);
		var startLeft = firstColumn.TranslatePoint(new Point(), PART_ItemsPanel!).X;
		var endRight = lastColumn.TranslatePoint(lastColumnRightPosition, PART_ItemsPanel!).X;

		// Calculate dynamic button widths based on actual button width
		var leftButtonWidth = PART_ScrollLeftButton!.ActualWidth;
		var rightButtonWidth = PART_ScrollRightButton!.ActualWidth;
		// Scroll bar units converted to pixels.
		var maxOffset = PART_ScrollBar!.Maximum * viewportWidth;
		var currentOffset = PART_ScrollBar.Value * viewportWidth;
		var targetOffset = currentOffset;

		// Each button only covers content while it is shown, that is, when not at that end. The
		// 0.5 tolerance absorbs rounding.
		Double GetVisibleLeft( )
		{
			var leftContribution = targetOffset > 0.5
				? leftButtonWidth
				: 0;
			return targetOffset + leftContribution;
		}

		Double GetVisibleRight( )
		{
			var rightContribution = targetOffset < maxOffset - 0.5
				? rightButtonWidth
				: 0;
			return targetOffset + viewportWidth - rightContribution;
		}

		// Right end beyond the visible area? Scroll so that it becomes visible.
		if (endRight > GetVisibleRight( ) + 0.5)
		{
			// This is an upper boundary, so don't include button widths
			var desiredOffset = endRight - viewportWidth;
			targetOffset = Math.Min(desiredOffset, maxOffset);

			// Adjust for visibility of right button at new position
			if (targetOffset < maxOffset - 0.5)
			{
				// The right button stays visible at this offset and covers its width. Example:
				// right end 1000, viewport 600, button 30 gives 400, then 430. Visible right is
				// 430 + 600 - 30 = 1000.
				var adjustment = targetOffset + rightButtonWidth;
				targetOffset = Math.Min(adjustment, maxOffset);
			}
		}

		// Checked after the right end, so when the range is wider than the viewport, its start
		// wins.
		if (startLeft < GetVisibleLeft( ) - 0.5)
		{
			// This is a lower boundary, so include button widths
			var desiredOffset = startLeft - leftButtonWidth;
			targetOffset = Math.Max(desiredOffset, 0);
		}

		// Moves of half a pixel or less are ignored.
		if (Math.Abs(targetOffset - currentOffset) is <= 0.5)
		{
			return;
		}

		PART_ScrollBar.Value = targetOffset / viewportWidth;
		UpdateContentOffset(true);
	}

	/// <summary>Restores column widths from JSON string.</summary>
	public void ApplyLayoutData(String json)
	{
		if (String.IsNullOrWhiteSpace(json))
		{
			return;
		}

		try
		{
			// Replaces the whole lookup; JSON null gives an empty one. If parsing throws, the
			// existing widths are kept and nothing is refreshed.
			ColumnWidthsLookup = JsonConvert.DeserializeObject<Dictionary<int, double>>(json) ?? new Dictionary<int, double>( );
			UpdateColumnWidths( );
		}
		catch
		{
			// Suppress errors. (If something happens, we take the default from the view, not from here)
		}
	}

	/// <summary>Serializes current column widths to JSON string.</summary>
	public String GetLayoutData( ) => JsonConvert.SerializeObject(ColumnWidthsLookup);
}
