using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

#nullable enable annotations
#pragma warning disable CS8765

namespace BriroZo.Wpf.Controls;

/// <summary>
///     A panel that arranges children based on a specified <see cref="Orientation"/> with
///     two stacks of children at either end and one center element, if assigned.
/// </summary>
/// <remarks>
///     <see cref="CenterChild"/> is not duplicated in the <see cref="LeftChildren"/> or
///     <see cref="RightChildren"/> collections, but properties and methods dependent
///     on the <see cref="Children"/> collection will include <see cref="CenterChild"/>.
/// </remarks>
[ContentProperty(nameof(LeftChildren))]
public class AdvancedStackPanel : FrameworkElement
{
    #region Visual Children

    ///<summary>
    ///    The Dependency property for the <see cref="CenterChild"/> property; this
    ///    field is <b>readonly</b>.
    ///</summary>
    public static readonly DependencyProperty CenterChildProperty =
        DependencyProperty.Register(nameof(CenterChild),
            typeof(FrameworkElement), typeof(AdvancedStackPanel),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    CenterChild_Changed));

    // This is used to store our ordered list of child elements,
    // allowing us to access the elements from the left stack, through the center, to the right stack.
    // Null if the list of children is invalid.
    private IReadOnlyList<FrameworkElement>? _children;

    // Constructs an AdvancedStackPanel instance.
    // Also initializes the child collections with this panel as their parent.
    public AdvancedStackPanel()
    {
        // Passing this panel as the visual parent makes each collection add its items as visual
        // children of the panel. With no logical parent given, the items are not attached to the
        // logical tree here.
        LeftChildren = new UIElementCollection(this, null);
        RightChildren = new UIElementCollection(this, null);
    }

    // The child elements of this panel part on the left side.
    public UIElementCollection LeftChildren { get; }

    // The child elements of this panel part on the right side.
    public UIElementCollection RightChildren { get; }

    #endregion Visual Children
    #region Mapped Properties

    /// <summary>
    ///    The Dependency property for the <see cref="Background"/> property.
    /// </summary>
    public static readonly DependencyProperty BackgroundProperty =
        Control.BackgroundProperty.AddOwner(typeof(AdvancedStackPanel), new FrameworkPropertyMetadata(Brushes.Transparent, FrameworkPropertyMetadataOptions.AffectsRender));

    /// <summary>
    ///     Gets or sets a brush that is applied to the background of the <see cref="AdvancedStackPanel"/>.
    /// </summary>
    public Brush Background
    {
        get => (Brush)GetValue(BackgroundProperty);
        set => SetValue(BackgroundProperty, value);
    }

    ///<summary>
    ///    Called when the <see cref="CenterChild"/> property changes; removes the
    ///    previous center child and adds the new one as a visual child.
    ///</summary>
    private static void CenterChild_Changed(object sender, DependencyPropertyChangedEventArgs e)
    {
        // The property is typed FrameworkElement, so both old and new values are either null or a
        // FrameworkElement.
        var panel = (AdvancedStackPanel)sender;
        var oldChild = (FrameworkElement)e.OldValue;
        var newChild = (FrameworkElement)e.NewValue;

        // If we already had a center child, remove it as a visual child
        if (oldChild != null)
            panel.RemoveVisualChild(oldChild);

        // If we have a new center child, add it as a visual child
        if (newChild != null)
            panel.AddVisualChild(newChild);
    }

    /// <summary>
    ///    The element placed in the space between the left and right children.
    /// </summary>
    public FrameworkElement? CenterChild
    {
        get => (FrameworkElement)GetValue(CenterChildProperty);
        set => SetValue(CenterChildProperty, value);
    }

    /// <summary>
    ///     The Dependency property for the <see cref="ChildSpacing"/> property.
    /// </summary>
    public static readonly DependencyProperty ChildSpacingProperty =
        DependencyProperty.Register(nameof(ChildSpacing), typeof(double), typeof(AdvancedStackPanel),
            new FrameworkPropertyMetadata(0.0,
                FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>
    ///     The amount of space between child elements in the panel.
    /// </summary>
    public double ChildSpacing
    {
        get => (double)GetValue(ChildSpacingProperty);
        set => SetValue(ChildSpacingProperty, value);
    }

    /// <summary>
    ///     The Dependency property for the <see cref="Orientation"/> property.
    /// </summary>
    public static readonly DependencyProperty OrientationProperty =
        StackPanel.OrientationProperty.AddOwner(typeof(AdvancedStackPanel),
            new FrameworkPropertyMetadata(Orientation.Horizontal,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    /// <summary>
    ///     The orientation in which child elements are arranged.
    /// </summary>
    public Orientation Orientation
    {
        get => (Orientation)GetValue(OrientationProperty);
        set => SetValue(OrientationProperty, value);
    }

    /// <summary>
    ///     The Dependency property for the <see cref="Padding"/> property.
    /// </summary>
    public static readonly DependencyProperty PaddingProperty =
        Control.PaddingProperty.AddOwner(typeof(AdvancedStackPanel),
            new FrameworkPropertyMetadata(new Thickness(),
                FrameworkPropertyMetadataOptions.AffectsMeasure));
    /// <summary>
    ///     Gets or sets the distance between the border and its child object.
    /// </summary>
    public Thickness Padding
    {
        get => (Thickness)GetValue(PaddingProperty);
        set => SetValue(PaddingProperty, value);
    }

    #endregion Mapped Properties
    #region Public Properties

    /// <summary>
    ///     A sorted, read-only list of <see cref="System.Windows.FrameworkElement"/>
    ///     child objects.
    /// </summary>
    public IReadOnlyList<FrameworkElement> Children
    {
        get
        {
            if (_children == null)
            {
                // Only FrameworkElement items are listed. The order is left stack, then the center
                // child, then the right stack, and visual child indexes follow this order.
                var children = new List<FrameworkElement>(LeftChildren.OfType<FrameworkElement>());
                if (CenterChild != null)
                    children.Add(CenterChild);
                children.AddRange(RightChildren.OfType<FrameworkElement>());

                // The cached list is reused until a visual child change clears it. That keeps
                // VisualChildrenCount and GetVisualChild consistent with each other.
                _children = children.AsReadOnly();
            }

            return _children;
        }
    }

    #endregion Public Properties
    #region Visual Children Overrides

    /// <summary>
    ///     Called when the <see cref="UIElementCollection"/> of a visual object is modified.
    /// </summary>
    /// <param name="visualAdded">The <see cref="DependencyObject"/> that was added.</param>
    /// <param name="visualRemoved">The <see cref="DependencyObject"/> that was removed.</param>
    protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
    {
        // Adding or removing a visual child lands here. That covers both child collections and the
        // center child's AddVisualChild/RemoveVisualChild calls. Clearing the cache makes Children
        // rebuild its left, center, right order on the next read.
        _children = null;
        base.OnVisualChildrenChanged(visualAdded, visualRemoved);
    }

    /// <summary>
    ///     Gets the number of visual child elements within this element.
    /// </summary>
    /// <value>The number of visual child elements for this element.</value>
    protected override int VisualChildrenCount => Children.Count;

    /// <summary>
    ///     Overrides <see cref="Visual.GetVisualChild"/>, and returns a child at the specified index from a collection of child elements.
    /// </summary>
    /// <param name="index">The zero-based index of the requested child element in the collection.</param>
    /// <returns>The requested child element. This should not return <see langword="null"/>; 
    /// if the provided index is out of range, an exception is thrown.</returns>
    protected override Visual GetVisualChild(int index) => Children[index];

    #endregion Visual Children Overrides
    #region Layout Overrides

    /// <summary>
    ///     Called to measure the layout of the panel.
    /// </summary>
    /// <param name="availableSize">The available space for the panel.</param>
    /// <returns>The size of the panel.</returns>
    protected override Size MeasureOverride(Size availableSize)
    {
        var horizontalTotal = Padding.GetHorizontalTotal();
        var verticalTotal = Padding.GetVerticalTotal();
        // The padding alone is the desired size when there are no visible children.
        var desiredSize = new Size(horizontalTotal, verticalTotal);
        int visibleChildren = 0;

        foreach (var child in Children)
        {
            // Every child, collapsed or not, is measured against the full available size. The
            // stacks do not narrow the size offered to later children.
            child.Measure(availableSize);

            // Skip collapsed children
            if (child.Visibility == Visibility.Collapsed) continue;
            visibleChildren++;

            // Vertical orientation
            if (Orientation == Orientation.Vertical)
            {
                desiredSize.Height += child.DesiredSize.Height;
                // Across the stacking axis the panel is as wide as its widest child plus the
                // horizontal padding.
                if (child.DesiredSize.Width + horizontalTotal > desiredSize.Width)
                    desiredSize.Width = child.DesiredSize.Width + horizontalTotal;
            }
            // Horizontal orientation
            else
            {
                desiredSize.Width += child.DesiredSize.Width;
                // Across the stacking axis the panel is as tall as its tallest child plus the
                // vertical padding.
                if (child.DesiredSize.Height + verticalTotal > desiredSize.Height)
                    desiredSize.Height = child.DesiredSize.Height + verticalTotal;
            }
        }

        // Add spacing between children
        if (visibleChildren > 1)
        {
            // Spacing only goes between visible children. For example, 3 visible children with
            // ChildSpacing 4 add 4 * 2 = 8 along the stacking axis.
            double totalSpacing = ChildSpacing * (visibleChildren - 1);
            if (Orientation == Orientation.Vertical)
                desiredSize.Height += totalSpacing;
            else
                desiredSize.Width += totalSpacing;
        }

        return desiredSize;
    }

    /// <summary>
    ///     Called to arrange the layout of the panel.
    /// </summary>
    /// <param name="finalSize">The final arranged size of the panel.</param>
    /// <returns>The size of the panel.</returns>
    protected override Size ArrangeOverride(Size finalSize)
    {
        var leftChildren = LeftChildren.OfType<UIElement>().Where(child => child.Visibility != Visibility.Collapsed);
        // Reversed so the last right child sits at the far edge and each earlier one is placed
        // inward. Right children therefore read in collection order from left to right (top to
        // bottom when vertical). For example, items A, B, C are placed C first at the edge, then
        // B, then A.
        var rightChildren = RightChildren.OfType<UIElement>().Where(child => child.Visibility != Visibility.Collapsed).Reverse();

        var arrangeRect = new Rect(
            Padding.Left,
            Padding.Top,
            finalSize.Width - Padding.GetHorizontalTotal(),
            finalSize.Height - Padding.GetVerticalTotal());

        // Arrange left-aligned children
        if (Orientation == Orientation.Horizontal)
        {
            foreach (var child in leftChildren)
            {
                // Left children get their desired width but stretch to the full remaining height.
                var childRect = new Rect(arrangeRect.Left, arrangeRect.Top, child.DesiredSize.Width, arrangeRect.Height);
                child.Arrange(childRect);
                var spacingOffset = child.DesiredSize.Width + ChildSpacing;
                arrangeRect.X += spacingOffset;
                // Rect throws on a negative width, so the remaining width is clamped at zero once
                // the children overflow. X keeps advancing, so later children can be placed past
                // the padding edge.
                arrangeRect.Width -= Math.Min(arrangeRect.Width, spacingOffset);
            }

            foreach (var child in rightChildren)
            {
                // Each right child is anchored to the current right edge of the remaining
                // rectangle.
                var childRect = new Rect(arrangeRect.Right - child.DesiredSize.Width, arrangeRect.Y, child.DesiredSize.Width, arrangeRect.Height);
                child.Arrange(childRect);
                var spacingOffset = child.DesiredSize.Width + ChildSpacing;
                // Only the width shrinks here, because right children are placed against
                // arrangeRect.Right. Keeping X fixed leaves the center's start where the left
                // stack ended.
                arrangeRect.Width -= Math.Min(arrangeRect.Width, spacingOffset);
            }
        }
        // Arrange top-aligned children
        else
        {
            foreach (var child in leftChildren)
            {
                // In vertical orientation, children stretch to the full remaining width and use
                // their desired height.
                var childRect = new Rect(arrangeRect.Left, arrangeRect.Top, arrangeRect.Width, child.DesiredSize.Height);
                child.Arrange(childRect);
                var spacingOffset = child.DesiredSize.Height + ChildSpacing;
                arrangeRect.Y += spacingOffset;
                // Same zero clamp as the horizontal case, since a negative Rect height also
                // throws.
                arrangeRect.Height -= Math.Min(arrangeRect.Height, spacingOffset);
            }

            foreach (var child in rightChildren)
            {
                // Each bottom-stack child is anchored to the current bottom edge of the remaining
                // rectangle.
                var childRect = new Rect(arrangeRect.Left, arrangeRect.Bottom - child.DesiredSize.Height, arrangeRect.Width, child.DesiredSize.Height);
                child.Arrange(childRect);
                var spacingOffset = child.DesiredSize.Height + ChildSpacing;
                arrangeRect.Height -= Math.Min(arrangeRect.Height, spacingOffset);
            }
        }

        // Arrange center element
        if (CenterChild != null && CenterChild.Visibility != Visibility.Collapsed)
            CenterChild.Arrange(arrangeRect);

        // The panel always reports the full final size it was given, whatever space the children
        // used.
        return finalSize;
    }

    #endregion Overrides
    #region On Events

    /// <summary>
    ///     Called when the panel is rendered.
    /// </summary>
    /// <param name="drawingContext">The drawing context to render the panel.</param>
    protected override void OnRender(DrawingContext drawingContext)
    {
        // The background is filled before the base render, so it lies under the children. The
        // Transparent default still gives the whole panel area a brush, which makes the area
        // hit-testable.
        drawingContext.FillRectangle(Background, new Rect(RenderSize));
        base.OnRender(drawingContext);
    }

    #endregion On Events
}
