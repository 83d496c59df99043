/*
 * A content control whose template must supply a Thumb and a ContentPresenter. Dragging the thumb
 * sets ColumnWidth from the mouse's horizontal travel, raising ColumnSizing on each move and
 * ColumnSized when the drag ends. A left double-click on the thumb resets this column to auto
 * width and then fixes it at the measured width plus 8. With Alt alone held down, the double-click
 * instead raises RequestResetColumnWidths. All three events bubble, so an ancestor can react to
 * them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BriroZo.Wpf.Controls;

[TemplatePart(Name = "PART_SizingThumb", Type = typeof(Thumb))]
[TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
public class SizableColumn : ContentControl
{
    /// <summary>
    /// Null until OnApplyTemplate runs. ActualColumnWidth uses the null-conditional operator for
    /// this reason.
    /// </summary>
    private Thumb PART_SizingThumb = null!;
    private ContentPresenter PART_ContentPresenter = null!;

    static SizableColumn()
    {
        ColumnSizingEvent = EventManager.RegisterRoutedEvent("ColumnSizing", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SizableColumn));
        ColumnSizedEvent = EventManager.RegisterRoutedEvent("ColumnSized", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SizableColumn));
        RequestResetColumnWidthsEvent = EventManager.RegisterRoutedEvent("RequestResetColumnWidths", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SizableColumn));

        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SizableColumn), new FrameworkPropertyMetadata(typeof(SizableColumn)));
    }

    public static RoutedEvent ColumnSizingEvent;
    public event RoutedEventHandler ColumnSizing { add => AddHandler(ColumnSizingEvent, value); remove => RemoveHandler(ColumnSizingEvent, value); }
    protected void OnColumnSizing()
    {
        var args = new RoutedEventArgs(ColumnSizingEvent);
        RaiseEvent(args);
    }

    public static RoutedEvent ColumnSizedEvent;
    public event RoutedEventHandler ColumnSized { add => AddHandler(ColumnSizedEvent, value); remove => RemoveHandler(ColumnSizedEvent, value); }
    protected void OnColumnSized()
    {
        var args = new RoutedEventArgs(ColumnSizedEvent);
        RaiseEvent(args);
    }

    public static RoutedEvent RequestResetColumnWidthsEvent;
    public event RoutedEventHandler RequestResetColumnWidths { add => AddHandler(RequestResetColumnWidthsEvent, value); remove => RemoveHandler(RequestResetColumnWidthsEvent, value); }
    protected virtual void OnRequestResetColumnWidths()
    {
        var args = new RoutedEventArgs(RequestResetColumnWidthsEvent);
        RaiseEvent(args);
    }

    public override void OnApplyTemplate()
    {
        // Read before the template is applied. A positive width is written back once the parts are
        // fetched. NaN, the auto default, and zero are not written back.
        var columnWidth = ColumnWidth;
        base.OnApplyTemplate();
        // When the template is applied again, the handlers are detached from the previous thumb so
        // it no longer drives this column.
        if (PART_SizingThumb != null)
        {
            PART_SizingThumb.DragStarted -= PART_Thumb_DragStarted;
            PART_SizingThumb.DragDelta -= PART_Thumb_DragDelta;
            PART_SizingThumb.DragCompleted -= PART_Thumb_DragCompleted;
            PART_SizingThumb.PreviewMouseDoubleClick -= PART_Thumb_PreviewMouseDoubleClick;
        }
        PART_SizingThumb = this.GetRequiredTemplatePart<Thumb>(nameof(PART_SizingThumb));
        PART_ContentPresenter = this.GetRequiredTemplatePart<ContentPresenter>(nameof(PART_ContentPresenter));

        if (columnWidth > 0) ColumnWidth = columnWidth;

        PART_SizingThumb.DragStarted += PART_Thumb_DragStarted;
        PART_SizingThumb.DragDelta += PART_Thumb_DragDelta;
        PART_SizingThumb.DragCompleted += PART_Thumb_DragCompleted;
        PART_SizingThumb.PreviewMouseDoubleClick += PART_Thumb_PreviewMouseDoubleClick;
    }

    /// <summary>
    /// Records the width and the mouse position at drag start. NewWidth adds the total horizontal
    /// travel since then and clamps at 0. For example, a start width of 100 at X 50 gives 80 at X
    /// 30, and 0 at X -100.
    /// </summary>
    private class DragInfo
    {
        public readonly Point StartMousePos;
        public readonly double StartWidth;
        public DragInfo(double startWidth)
        {
            StartWidth = startWidth;
            StartMousePos = Mouse.GetPosition(null);
        }
        public double NewWidth {
            get {
                var mousePos = Mouse.GetPosition(null);
                var newWidth = Math.Max(StartWidth + (mousePos.X - StartMousePos.X), 0);
                return newWidth;
            }
        }
    }
    private DragInfo? dragInfo = null;
    private void PART_Thumb_DragStarted(object sender, DragStartedEventArgs e)
    {
        // Uses the rendered width, so a column that was auto-sized (NaN) starts dragging from its
        // visible width.
        dragInfo = new DragInfo(ActualColumnWidth);
    }
    private void PART_Thumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (dragInfo != null)
        {
            // The width is recomputed from the total travel since drag start, not by accumulating
            // each incremental delta.
            ColumnWidth = dragInfo.NewWidth;
            OnColumnSizing();
        }
    }
    private void PART_Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        // ColumnSized is raised only for a drag whose start was recorded.
        if (dragInfo != null)
        {
            dragInfo = null;
            OnColumnSized();
        }
    }
    private void PART_Thumb_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            e.Handled = true;
            // This is an exact match, so Alt combined with another modifier performs a
            // single-column reset instead.
            bool resetAll = Keyboard.Modifiers == ModifierKeys.Alt;
            if (resetAll)
                OnRequestResetColumnWidths();
            else
                ResetWidth();
        }
    }


    public double ColumnWidth {
        get => (double)GetValue(ColumnWidthProperty);
        set => SetValue(ColumnWidthProperty, value);
    }
    public static readonly DependencyProperty ColumnWidthProperty =
        DependencyProperty.Register(
            "ColumnWidth", typeof(double), typeof(SizableColumn),
            new FrameworkPropertyMetadata(double.NaN));

    /// <summary>
    /// Before the template is applied, this falls back to ColumnWidth, which may be NaN.
    /// </summary>
    public double ActualColumnWidth => PART_ContentPresenter?.ActualWidth ?? ColumnWidth;
    private SizableColumnsControl? SizableColumnsControl => base.Parent as SizableColumnsControl;

    public void ResetWidth()
    {
        OnColumnSizing();
        ClearValue(ColumnWidthProperty); // Back to auto-sizing.
        // Reads the new width through the dispatcher at Render priority rather than straight after
        // ClearValue. The column is then fixed at that width plus 8; for example, content 120 wide
        // gives a ColumnWidth of 128. ColumnSized then closes the pair opened by ColumnSizing.
        Action resetWidth = () => {
            ColumnWidth = ActualColumnWidth + 8;
            OnColumnSized();
        };
        Dispatcher.Invoke(resetWidth, System.Windows.Threading.DispatcherPriority.Render);
    }
}
