/*
 * Shows a set of UI elements around or over a ContentControl's content by placing them in the
 * content's adorner layer. AdornerItems holds the elements, and IsAdornerVisible adds or removes
 * an InnerAdorner that carries them. When the content changes, the adorner moves from the old
 * content to the new one, waiting for Loaded if the new content is not yet loaded. Each item's
 * attached Position picks one of nine places, and InnerAdorner turns that place, the item's
 * alignment and its desired size into a rectangle relative to the adorned element.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace BriroZo.Wpf.Controls.Adorners;

public class XamlAdorner : ContentControl
{
    /// <summary>
    /// The nine values form a 3×3 grid around the adorned element. The outer eight place an item
    /// just outside an edge or corner of the element, and Over places it on the element.
    /// </summary>
    public enum Position
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Over,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    #region IsAdornerVisible

    public bool IsAdornerVisible
    {
        get => (bool)GetValue(IsAdornerVisibleProperty);
        set => SetValue(IsAdornerVisibleProperty, value);
    }
    /// <summary>
    /// Defaults to true, and every change calls UpdateAdorner to add or remove the adorner for the
    /// current content.
    /// </summary>
    public static readonly DependencyProperty IsAdornerVisibleProperty =
        DependencyProperty.Register(nameof(IsAdornerVisible), typeof(bool), typeof(XamlAdorner),
                                    new FrameworkPropertyMetadata(true,
                                                                  (s, e) => ((XamlAdorner)s).UpdateAdorner()));

    #endregion

    /// <summary>
    /// The collection is read only when an InnerAdorner is created. Items added later appear only
    /// after the next adorner is made.
    /// </summary>
    public Collection<UIElement> AdornerItems { get; } = [];

    public class InnerAdorner : CompositeAdorner<UIElement>
    {
        public InnerAdorner(UIElement adornedElement, params UIElement[] adornerItems)
            : this(adornedElement, (IEnumerable<UIElement>)adornerItems) { }
        public InnerAdorner(UIElement adornedElement, IEnumerable<UIElement> adornerItems)
            : base(adornedElement)
        {
            foreach (UIElement item in adornerItems)
            {
                Children.Add(item);
            }
        }

        /// <summary>
        /// Empties the adorner before it is dropped, so the AdornerItems are no longer its children
        /// when a later InnerAdorner takes them.
        /// </summary>
        public void ClearChildren() => Children.Clear();

        /// <summary>
        /// Lays out each FrameworkElement child in the adorned element's coordinates; UIElement
        /// children that are not FrameworkElements are not arranged here. Horizontal and vertical
        /// placement are chosen independently. Example with finalSize 200×100 and a child whose
        /// desired size is 40×20: TopRight gives left 200 and top −20, so the Rect (200, −20, 40,
        /// 20) sits above the right corner. Over with Center alignments gives left (200−40)/2 = 80
        /// and top (100−20)/2 = 40.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // ReSharper disable once AssignNullToNotNullAttribute
            foreach (FrameworkElement child in Children.OfType<FrameworkElement>())
            {
                double left, top, width, height;

                switch (child.GetValue(PositionProperty))
                {
                    // In the left column a negative x equal to the item's width makes its right
                    // edge touch the element's left edge.
                    case Position.TopLeft:
                    case Position.Left:
                    case Position.BottomLeft:
                        left  = -child.DesiredSize.Width;
                        width = child.DesiredSize.Width;
                        break;

                    case Position.TopRight:
                    case Position.Right:
                    case Position.BottomRight:
                        left  = finalSize.Width;
                        width = child.DesiredSize.Width;
                        break;

                    // Top, Over and Bottom sit within the element's width, placed by
                    // HorizontalAlignment. Stretch falls to the default branch and spans the full
                    // width.
                    default:
                    {
                        switch (child.HorizontalAlignment)
                        {
                            case HorizontalAlignment.Left:
                                left  = 0;
                                width = child.DesiredSize.Width;
                                break;

                            case HorizontalAlignment.Right:
                                left  = finalSize.Width - child.DesiredSize.Width;
                                width = child.DesiredSize.Width;
                                break;

                            case HorizontalAlignment.Center:
                                left  = (finalSize.Width - child.DesiredSize.Width) / 2;
                                width = child.DesiredSize.Width;
                                break;
                            default:
                                left  = 0;
                                width = finalSize.Width;
                                break;
                        }

                        break;
                    }
                }

                // ReSharper disable once ConvertSwitchStatementToSwitchExpression
                switch (child.GetValue(PositionProperty))
                {
                    // In the top row a negative y equal to the item's height puts the item
                    // directly above the element.
                    case Position.TopLeft:
                    case Position.Top:
                    case Position.TopRight:

                        top    = -child.DesiredSize.Height;
                        height = child.DesiredSize.Height;
                        break;

                    case Position.BottomLeft:
                    case Position.Bottom:
                    case Position.BottomRight:

                        top    = finalSize.Height;
                        height = child.DesiredSize.Height;
                        break;

                    // Left, Over and Right sit within the element's height, placed by
                    // VerticalAlignment. Stretch fills the full height.
                    default:
                    {
                        switch (child.VerticalAlignment)
                        {
                            case VerticalAlignment.Top:

                                top    = 0;
                                height = child.DesiredSize.Height;
                                break;

                            case VerticalAlignment.Bottom:

                                top    = finalSize.Height - child.DesiredSize.Height;
                                height = child.DesiredSize.Height;
                                break;

                            case VerticalAlignment.Center:

                                top    = (finalSize.Height - child.DesiredSize.Height) / 2;
                                height = child.DesiredSize.Height;
                                break;

                            default:
                                top    = 0;
                                height = finalSize.Height;
                                break;
                        }

                        break;
                    }
                }

                Rect adornerRect = new Rect(left,
                                            top,
                                            width,
                                            height);

                child.Arrange(adornerRect);
            }

            // Items placed outside the element are not counted in the size returned.
            return finalSize;
        }
    }

    /// <summary>
    /// Showing adds a new InnerAdorner holding the current AdornerItems. Hiding removes every
    /// InnerAdorner on the content, emptying each one first. Content that is not a UIElement is
    /// left alone.
    /// </summary>
    private void UpdateAdorner()
    {
        if (Content is not UIElement adorned)
        {
            return;
        }

        AdornerLayer layer = AdornerLayer.GetAdornerLayer(adorned);

        // Content that is not loaded yet has no adorner layer to use.
        if (layer is null)
        {
            return;
        }

        if (IsAdornerVisible)
        {
            InnerAdorner ad = new InnerAdorner(adorned, AdornerItems);
            layer.Add(ad);
        }
        else
        {
            foreach (InnerAdorner ad in layer.GetAdorners(adorned)?.OfType<InnerAdorner>() ?? Enumerable.Empty<InnerAdorner>())
            {
                ad.ClearChildren();
                layer.Remove(ad);
            }
        }
    }

    /// <summary>
    /// While the adorner is hidden, only the base call runs. Content swapped in then gets no
    /// adorner until IsAdornerVisible is set true again, which runs UpdateAdorner.
    /// </summary>
    protected override void OnContentChanged(object oldContent, object newContent)
    {
        base.OnContentChanged(oldContent, newContent);

        if (!IsAdornerVisible)
        {
            return;
        }

        // Removes the adorners from the outgoing content. An old element with no layer gives an
        // empty sequence, so the loop is skipped.
        if (oldContent is UIElement oldElement)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(oldElement);

            foreach (InnerAdorner ad in layer?.GetAdorners(oldElement)?.OfType<InnerAdorner>() ?? Enumerable.Empty<InnerAdorner>())
            {
                ad.ClearChildren();
                layer.Remove(ad);
            }
        }

        if (newContent is FrameworkElement frameworkElement)
        {
            void CreateAndAddAdorner()
            {
                InnerAdorner ad = new InnerAdorner(frameworkElement, AdornerItems);

                AdornerLayer layer = AdornerLayer.GetAdornerLayer(frameworkElement);

                layer.Add(ad);
            }

            if (frameworkElement.IsLoaded)
            {
                CreateAndAddAdorner();
            }
            else
            {
                void OnLoaded(object sender, RoutedEventArgs e)
                {
                    // Unsubscribes first, so a later Loaded event on the same element does not add
                    // a second adorner.
                    frameworkElement.Loaded -= OnLoaded;

                    // Hiding before the load cancels the pending adorner.
                    if (IsAdornerVisible)
                        CreateAndAddAdorner();
                }

                frameworkElement.Loaded += OnLoaded;
            }
        }
        else
        {
            // Content that is not a FrameworkElement, including null, turns visibility off, which
            // runs UpdateAdorner. Because of the early return above, later content then stays
            // unadorned until visibility is set true.
            IsAdornerVisible = false;
        }
    }

    /// <summary>
    /// Attached to each adorner item with Over as the default, and read by ArrangeOverride on every
    /// layout pass.
    /// </summary>
    public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached("Position", typeof(Position), typeof(XamlAdorner), new PropertyMetadata(Position.Over));
    public static Position GetPosition(DependencyObject obj) => (Position)obj.GetValue(PositionProperty);
    public static void SetPosition(DependencyObject obj, Position value) => obj.SetValue(PositionProperty, value);
}
