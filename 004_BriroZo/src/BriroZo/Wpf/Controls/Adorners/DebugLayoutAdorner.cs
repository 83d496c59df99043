/*
 * Draws a layout debugging overlay over one element, shown only while the mouse is directly over
 * that element. The constructor hooks the element's IsMouseDirectlyOverChanged event so that each
 * enter and leave triggers a re-render. OnRender then outlines two rectangles with shared frozen
 * pens: the margin box, built from the desired size, and the box built from the actual width and
 * height.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Represents an adorner used for graphical debugging of an element's <see cref="UIElement.DesiredSize"/>, <see cref="FrameworkElement.ActualWidth"/>, <see cref="FrameworkElement.ActualHeight"/>, and <see cref="FrameworkElement.Margin"/> properties.
/// </summary>
public class DebugLayoutAdorner : Adorner
{
    public static readonly Pen MarginPen;
    public static readonly Pen BoundsPen;
    public static readonly Pen ActualPen;
    #region Constructors
    /// <summary>
    /// Overriding IsHitTestVisible to false lets the mouse pass through the overlay to the element
    /// below, which the mouse-over check depends on. Frozen pens can be shared by every instance
    /// without change tracking.
    /// </summary>
    static DebugLayoutAdorner()
    {
        IsHitTestVisibleProperty.OverrideMetadata(typeof(DebugLayoutAdorner), new FrameworkPropertyMetadata(false));
        MarginPen = new(Brushes.Magenta, 1) { DashStyle = new([10, 10], 0) };
        MarginPen.Freeze();
        BoundsPen = new(Brushes.Blue, 1);
        BoundsPen.Freeze();
        ActualPen = new(Brushes.DarkGreen, 1) { DashStyle = new([2, 2], 0) };
        ActualPen.Freeze();
    }
    public DebugLayoutAdorner(UIElement adornedElement) : base(adornedElement)
    {
        adornedElement.IsMouseDirectlyOverChanged += AdornedElement_IsMouseDirectlyOverChanged;
    }
    private void AdornedElement_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e) => InvalidateVisual();
    #endregion

    protected override void OnRender(DrawingContext drawingContext)
    {
        base.OnRender(drawingContext);

        if (!AdornedElement.IsMouseDirectlyOver)
            return;

        FrameworkElement fe = AdornedElement as FrameworkElement;
        var margin = fe?.Margin ?? new Thickness();
        // For a FrameworkElement, DesiredSize includes the margins, so shifting the origin back by
        // the left and top margins makes this rectangle cover the whole margin box.
        var marginRect = new Rect(new Point(-margin.Left, -margin.Top), AdornedElement.DesiredSize);
        // For an element that is not a FrameworkElement, both sizes fall back to zero, and the
        // area check below skips this outline.
        var actualSize = new Size(fe?.ActualWidth ?? 0, fe?.ActualHeight ?? 0);
        var actualRect = new Rect(new Point(), actualSize);

        if (marginRect.GetArea() > 0)
            drawingContext.OutlineRectangle(MarginPen, marginRect);

        if (actualRect.GetArea() > 0)
            drawingContext.OutlineRectangle(ActualPen, actualRect);
    }
}
