/*
 * Lays out elements in one row or column: LeftChildren stack from the leading edge, RightChildren
 * stack from the trailing edge, and an optional CenterChild fills the space left between them. The
 * three sources are merged into one cached list (left, center, right). That list backs the
 * visual-child overrides and measuring, and it is dropped whenever visual children change.
 * Measuring sums the visible children along the orientation, plus spacing and padding. Arranging
 * uses up a shrinking padded rectangle from both ends, and the background is painted over the full
 * render size beneath the children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using BriroZo.Wpf;

namespace BriroZo.Wpf.Controls;

/// <summary>
/// Elements written directly inside this element in XAML go into LeftChildren.
/// </summary>
[ContentProperty(nameof(LeftChildren))]
public class AdvancedStackPanel : FrameworkElement
{
    /// <summary>
    /// AffectsRender only, so a new brush repaints without a new measure or arrange pass.
    /// </summary>
    public static readonly DependencyProperty BackgroundProperty = Control.BackgroundProperty.AddOwner(typeof(AdvancedStackPanel),
                                                                                                       new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    /// CenterChild is a plain property rather than a collection member, so its change callback must
    /// attach and detach it as a visual child itself.
    /// </summary>
    public static readonly DependencyProperty CenterChildProperty = DependencyProperty.Register(nameof(CenterChild), typeof(FrameworkElement), typeof(AdvancedStackPanel), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure, CenterChild_Changed));
    public static readonly DependencyProperty ChildSpacingProperty = DependencyProperty.Register(nameof(ChildSpacing), typeof(double), typeof(AdvancedStackPanel), new FrameworkPropertyMetadata(default(double), FrameworkPropertyMetadataOptions.AffectsMeasure));
    public static readonly DependencyProperty OrientationProperty = StackPanel.OrientationProperty.AddOwner(typeof(AdvancedStackPanel), new FrameworkPropertyMetadata(Orientation.Horizontal, FrameworkPropertyMetadataOptions.AffectsMeasure));
    public static readonly DependencyProperty PaddingProperty = Control.PaddingProperty.AddOwner(typeof(AdvancedStackPanel), new FrameworkPropertyMetadata(default(Thickness), FrameworkPropertyMetadataOptions.AffectsMeasure));

    public AdvancedStackPanel()
    {
        // Passing this panel as visual parent makes each collection register its elements as
        // visual children here; the null logical parent keeps them out of the logical tree.
        LeftChildren = new(this, null);
        RightChildren = new(this, null);
    }

    public UIElementCollection LeftChildren { get; }
    public UIElementCollection RightChildren { get; }

    public Brush Background
    {
        get => (Brush)GetValue(BackgroundProperty);
        set => SetValue(BackgroundProperty, value);
    }

    /// <summary>
    /// Detaches the old element before attaching the new one; both calls raise
    /// OnVisualChildrenChanged, which discards the cached Children list.
    /// </summary>
    private static void CenterChild_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        AdvancedStackPanel panel = (AdvancedStackPanel)sender;

        if (e.OldValue is FrameworkElement oldValue)
        {
            panel.RemoveVisualChild(oldValue);
        }

        if (e.NewValue is FrameworkElement newValue)
        {
            panel.AddVisualChild(newValue);
        }
    }

    public FrameworkElement? CenterChild
    {
        get => (FrameworkElement)GetValue(CenterChildProperty);
        set => SetValue(CenterChildProperty, value);
    }

    public double ChildSpacing
    {
        get => (double)GetValue(ChildSpacingProperty);
        set => SetValue(ChildSpacingProperty, value);
    }

    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }

    private IReadOnlyList<FrameworkElement>? _children;

    /// <summary>
    /// Built lazily in the order left, center, right, and only FrameworkElement items are included;
    /// this order is the visual-child index order, so later entries draw over earlier ones.
    /// </summary>
    public IReadOnlyList<FrameworkElement> Children
    {
        get
        {
            if (_children is null)
            {
                List<FrameworkElement> list = [.. LeftChildren.OfType<FrameworkElement>()];

                if (CenterChild is not null)
                {
                    list.Add(CenterChild);
                }

                list.AddRange(RightChildren.OfType<FrameworkElement>());

                _children = list.AsReadOnly();
            }

            return _children;
        }
    }

    protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
    {
        // Cleared before the base call so that the next VisualChildrenCount or GetVisualChild
        // rebuilds from the current collections.
        _children = null;
        base.OnVisualChildrenChanged(visualAdded, visualRemoved);
    }

    protected override int VisualChildrenCount => Children.Count;

    protected override Visual GetVisualChild(int index) => Children[index];

    /// <summary>
    /// Example: horizontal, padding 5 on every side, children 30x20 and 40x10, spacing 4 gives
    /// width 10+30+40+4 = 84 and height max(20+10, 10+10) = 30.
    /// </summary>
    protected override Size MeasureOverride(Size availableSize)
    {
        double paddingHorizontal = Padding.GetHorizontalTotal();
        double paddingVertical = Padding.GetVerticalTotal();
        Size desired = new(paddingHorizontal, paddingVertical);

        int visible = 0;

        foreach (FrameworkElement child in Children)
        {
            child.Measure(availableSize);

            // Collapsed children are still measured but add neither size nor a spacing gap.
            if (child.Visibility == Visibility.Collapsed) continue;

            visible++;

            if (Orientation == Orientation.Horizontal)
            {
                desired.Width += child.DesiredSize.Width;
                double height = child.DesiredSize.Height + paddingVertical;
                if (height > desired.Height) desired.Height = height;
            }
            else
            {
                double width = child.DesiredSize.Width + paddingHorizontal;
                if (width > desired.Width) desired.Width = width;
                desired.Height += child.DesiredSize.Height;
            }
        }

        // n visible children have n-1 gaps between them, so a single child gets no spacing.
        if (visible > 1)
        {
            double spacing = ChildSpacing * (visible - 1);
            if (Orientation == Orientation.Horizontal) desired.Width += spacing;
            else desired.Height += spacing;
        }

        return desired;
    }

    /// <summary>
    /// Example: width 100, no padding, spacing 4, one left child 30 wide and one right child 20
    /// wide. Left goes to 0..30, leaving X=34 and width 66. Right goes to 80..100, leaving width
    /// 42. The center gets 34..76.
    /// </summary>
    protected override Size ArrangeOverride(Size finalSize)
    {
        IEnumerable<UIElement> left = LeftChildren.OfType<UIElement>().Where(child => child.Visibility != Visibility.Collapsed);
        // Reversed so the last right child is placed at the far edge first, keeping right children
        // in declared order on screen.
        IEnumerable<UIElement> right = RightChildren.OfType<UIElement>().Where(child => child.Visibility != Visibility.Collapsed).Reverse();
        Rect rect = new(Padding.Left, Padding.Top, finalSize.Width - Padding.GetHorizontalTotal(), finalSize.Height - Padding.GetVerticalTotal());

        if (Orientation == Orientation.Horizontal)
        {
            foreach (UIElement child in left)
            {
                Rect childRect = new(rect.Left, rect.Top, child.DesiredSize.Width, rect.Height);
                child.Arrange(childRect);

                // Spacing is consumed after every child, including the last, so the center stays
                // ChildSpacing away from both sides.
                double useWidth = child.DesiredSize.Width + ChildSpacing;
                rect.X += useWidth;
                // Width is clamped at zero, because Rect rejects a negative width.
                rect.Width -= System.Math.Min(rect.Width, useWidth);
            }

            foreach (UIElement child in right)
            {
                Rect childRect = new(rect.Right - child.DesiredSize.Width, rect.Y, child.DesiredSize.Width, rect.Height);
                child.Arrange(childRect);

                double useWidth = child.DesiredSize.Width + ChildSpacing;
                rect.Width -= System.Math.Min(rect.Width, useWidth);
            }
        }
        else
        {
            foreach (UIElement child in left)
            {
                Rect childRect = new(rect.Left, rect.Top, rect.Width, child.DesiredSize.Height);
                child.Arrange(childRect);

                double useHeight = child.DesiredSize.Height + ChildSpacing;
                rect.Y += useHeight;
                rect.Height -= System.Math.Min(rect.Height, useHeight);
            }

            foreach (UIElement child in right)
            {
                Rect childRect = new(rect.Left, rect.Bottom - child.DesiredSize.Height, rect.Width, child.DesiredSize.Height);
                child.Arrange(childRect);

                double useHeight = child.DesiredSize.Height + ChildSpacing;
                rect.Height -= System.Math.Min(rect.Height, useHeight);
            }
        }

        // The center is arranged last, into whatever rectangle both loops left over.
        if (CenterChild is not null && CenterChild.Visibility != Visibility.Collapsed)
        {
            CenterChild.Arrange(rect);
        }

        return finalSize;
    }

    /// <summary>
    /// The background is filled before the base rendering; visual children render above this
    /// content.
    /// </summary>
    protected override void OnRender(DrawingContext drawingContext)
    {
        drawingContext.FillRectangle(Background, new Rect(RenderSize));

        base.OnRender(drawingContext);
    }
}
