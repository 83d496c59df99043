/*
 * A content control whose width the user changes by dragging a thumb in its template. A drag
 * records the starting width and mouse position. Each move sets ColumnWidth from the total mouse
 * offset and raises the bubbling ColumnSizing event, and ColumnSized is raised once at the end.
 * Double-clicking the thumb either resets this column to its content's width or, with Alt held,
 * raises RequestResetColumnWidths for an ancestor to handle. ColumnWidth starts as NaN, meaning no
 * fixed width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using BriroZo.Windows;

namespace BriroZo.Wpf.Controls;

[TemplatePart(Name = "PART_SizingThumb", Type = typeof(Thumb))]
[TemplatePart(Name = "PART_ContentPresenter", Type = typeof(ContentPresenter))]
public class SizableColumn : ContentControl
{
    /// <summary>
    /// Template parts, replaced each time a template is applied.
    /// </summary>
    private Thumb? PART_SizingThumb;
    private ContentPresenter? PART_ContentPresenter;
    
    public static RoutedEvent ColumnSizingEvent = EventManager.RegisterRoutedEvent(
        name: "ColumnSizing",
        routingStrategy: RoutingStrategy.Bubble,
        handlerType: typeof(RoutedEventHandler),
        ownerType: typeof(SizableColumn));

    public event RoutedEventHandler ColumnSizing
    {
        add => AddHandler(ColumnSizingEvent, value);
        remove => RemoveHandler(ColumnSizingEvent, value);
    }

    protected void OnColumnSizing()
    {
        var routedEventArgs = new RoutedEventArgs(ColumnSizingEvent);
        RaiseEvent(routedEventArgs);
    }

    public static RoutedEvent ColumnSizedEvent = EventManager.RegisterRoutedEvent(
        name: "ColumnSized",
        routingStrategy: RoutingStrategy.Bubble,
        handlerType: typeof(RoutedEventHandler),
        ownerType: typeof(SizableColumn));
    
    public event RoutedEventHandler ColumnSized
    {
        add => AddHandler(ColumnSizedEvent, value);
        remove => RemoveHandler(ColumnSizedEvent, value);
    }

    protected void OnColumnSized()
    {
        var routedEventArgs = new RoutedEventArgs(ColumnSizedEvent);
        RaiseEvent(routedEventArgs);
    }

    public static RoutedEvent RequestResetColumnWidthsEvent = EventManager.RegisterRoutedEvent(
        name: "RequestResetColumnWidths",
        routingStrategy: RoutingStrategy.Bubble,
        handlerType: typeof(RoutedEventHandler),
        ownerType: typeof(SizableColumn));

    public event RoutedEventHandler RequestResetColumnWidths
    {
        add => AddHandler(RequestResetColumnWidthsEvent, value);
        remove => RemoveHandler(RequestResetColumnWidthsEvent, value);
    }
    
    protected virtual void OnRequestResetColumnWidths()
    {
        var routedEventArgs = new RoutedEventArgs(RequestResetColumnWidthsEvent);
        RaiseEvent(routedEventArgs);
    }
    
    public static readonly DependencyProperty ColumnWidthProperty = DependencyProperty.Register(
        nameof(ColumnWidth),
        typeof(double),
        typeof(SizableColumn),
        new FrameworkPropertyMetadata(double.NaN));

    static SizableColumn()
    {
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(SizableColumn),
            new FrameworkPropertyMetadata(typeof(SizableColumn)));
    }

    public override void OnApplyTemplate()
    {
        // Read before the base call; a positive value is written back after the new parts are
        // found, while NaN or zero leaves the property alone.
        var currentWidth = ColumnWidth;
        base.OnApplyTemplate();

        // Unhooks the previous thumb, so a re-applied template leaves no handlers on the old part
        // and none attached twice to the new one.
        if (PART_SizingThumb is not null)
        {
            PART_SizingThumb.DragStarted -= PART_Thumb_DragStarted;
            PART_SizingThumb.DragDelta -= PART_Thumb_DragDelta;
            PART_SizingThumb.DragCompleted -= PART_Thumb_DragCompleted;
            PART_SizingThumb.PreviewMouseDoubleClick -= PART_Thumb_PreviewMouseDoubleClick;
        }

        PART_SizingThumb = this.GetRequiredTemplatePart<Thumb>(nameof(PART_SizingThumb));
        PART_ContentPresenter = this.GetRequiredTemplatePart<ContentPresenter>(nameof(PART_ContentPresenter));

        if (currentWidth > 0)
        {
            ColumnWidth = currentWidth;
        }
        
        PART_SizingThumb.DragStarted += PART_Thumb_DragStarted;
        PART_SizingThumb.DragDelta += PART_Thumb_DragDelta;
        PART_SizingThumb.DragCompleted += PART_Thumb_DragCompleted;
        PART_SizingThumb.PreviewMouseDoubleClick += PART_Thumb_PreviewMouseDoubleClick;
    }

    public double ColumnWidth
    {
        get => (double)GetValue(ColumnWidthProperty);
        set => SetValue(ColumnWidthProperty, value);
    }

    /// <summary>
    /// The presenter's laid-out width once the template exists, otherwise the requested
    /// ColumnWidth, which may still be NaN.
    /// </summary>
    public double ActualColumnWidth => PART_ContentPresenter?.ActualWidth ?? ColumnWidth;

    private SizableColumnsControl? SizableColumnsControl => Parent as SizableColumnsControl;

    DragInfo? dragInfo;

    private void PART_Thumb_DragStarted(object sender, DragStartedEventArgs e)
    {
        dragInfo = new DragInfo(ActualColumnWidth);
    }

    /// <summary>
    /// Uses the mouse offset since the drag started rather than the event's own change, so the
    /// width follows the pointer directly.
    /// </summary>
    private void PART_Thumb_DragDelta(object sender, DragDeltaEventArgs e)
    {
        if (dragInfo is null) return;

        ColumnWidth = dragInfo.NewWidth;
        
        OnColumnSizing();
    }

    private void PART_Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        // Ignored without a matching DragStarted; otherwise the drag ends and ColumnSized is
        // raised once.
        if (dragInfo is null) return;

        dragInfo = null;
        
        OnColumnSized();
    }

    private void PART_Thumb_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (e.LeftButton == MouseButtonState.Pressed)
        {
            e.Handled = true;

            // Only Alt alone counts, since the modifiers must equal Alt exactly; Alt with Shift
            // falls through to a plain reset.
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                OnRequestResetColumnWidths();
            }
            else
            {
                ResetWidth();
            }
        }
    }

    public void ResetWidth()
    {
        OnColumnSizing();

        // Clearing the local value falls back to the default NaN or a styled value, so the content
        // can size the column.
        ClearValue(ColumnWidthProperty);

        Action action = () =>
        {
            ColumnWidth = ActualColumnWidth + 8;                    
            OnColumnSized();
        };

        // Invoke queues the action at Render priority and waits for it, so the width is read after
        // work queued ahead of it at that priority; a content width of 100 becomes a ColumnWidth
        // of 108.
        Dispatcher.Invoke(action, DispatcherPriority.Render);
    }

    class DragInfo
    {
        public DragInfo(double startWidth)
        {
            StartWidth = startWidth;
            StartMousePos = Mouse.GetPosition(null);
        }
        
        public readonly Point StartMousePos;
        public readonly double StartWidth;
        
        /// <summary>
        /// Start width plus horizontal mouse movement, floored at zero: from 120, a move of 50 to
        /// the left yields 70, and a move of 150 to the left yields 0 rather than -30.
        /// </summary>
        public double NewWidth
        {
            get
            {
                var mousePosition = Mouse.GetPosition(null);
                var dx = mousePosition.X - StartMousePos.X;
                var newWidth = StartWidth + dx;
                return Math.Max(newWidth, 0);
            }
        }
    }
}
