using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using static System.Math;
namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Adds support for easily using XAML for adorners.
/// </summary>
public class XamlAdorner : ContentControl
{

    /// <summary>
    /// Gets or sets a value indicating whether the adorner is visible.
    /// </summary>
    /// <value>
    /// <c>true</c> if the adorner is visible; otherwise, <c>false</c>.
    /// </value>
    public bool IsAdornerVisible
    {
        get => (bool)GetValue(IsAdornerVisibleProperty);
        set => SetValue(IsAdornerVisibleProperty, value);
    }

    /// <summary>
    /// Updates the adorner.
    /// </summary>
    private void UpdateAdorner()
    {
        // Content that is not a UIElement cannot be adorned, so visibility changes are ignored
        // until a UIElement is set.
        if (Content is not UIElement content)
        {
            return;
        }

        AdornerLayer al = AdornerLayer.GetAdornerLayer(content);
        if (al is null)
        {
            return;
        }

        // Each switch to visible adds a new InnerAdorner; nothing here removes an earlier one
        // first, so the visible state is expected to come from a hidden one.
        if (IsAdornerVisible)
        {
            var adorner = new InnerAdorner(content, AdornerItems);
            al.Add(adorner);
        }
        else
        {
            // Only InnerAdorner instances are taken, so adorners added by other code on the same
            // element are left in place.
            var adorners = al.GetAdorners(content)?.OfType<InnerAdorner>() ?? Enumerable.Empty<InnerAdorner>();
            foreach (var adorner in adorners)
            {
                // Children are cleared before removal so the shared AdornerItems elements lose
                // their visual parent and can be hosted again by the next InnerAdorner.
                adorner.ClearChildren();
                al.Remove(adorner);
            }
        }
    }

    #region Dependency properties

    /// <summary>
    /// Identifies the <see cref="IsAdornerVisibleProperty"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsAdornerVisibleProperty =
        DependencyProperty.Register("IsAdornerVisible", typeof(bool), typeof(XamlAdorner), 
new FrameworkPropertyMetadata(true, (s, e) => ((XamlAdorner)s).UpdateAdorner()));

    #endregion

    /// <summary>
    /// Gets the adorner items.
    /// </summary>
    public Collection<UIElement> AdornerItems { get; } = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="XamlAdorner"/> class.
    /// </summary>
    public XamlAdorner()
    {
    }

    /// <summary>
    /// Called when the <see cref="ContentControl.Content" /> property changes.
    /// </summary>
    /// <param name="oldContent">The old value of the <see cref="ContentControl.Content" /> property.</param>
    /// <param name="newContent">The new value of the <see cref="ContentControl.Content" /> property.</param>
    protected override void OnContentChanged(object oldContent, object newContent)
    {
        // The base call runs first so the content change is fully applied before the adorner layer
        // is touched.
        base.OnContentChanged(oldContent, newContent);

        // While hidden, no adorner exists on the old content to remove and none should be added to
        // the new one.
        if (!IsAdornerVisible)
        {
            return;
        }

        // Remove old adorner
        if (oldContent is UIElement oldElement)
        {
            var al = AdornerLayer.GetAdornerLayer(oldElement);
            var oldAdorners = al?.GetAdorners(oldElement)?.OfType<InnerAdorner>() ?? Enumerable.Empty<InnerAdorner>();
            foreach (var adorner in oldAdorners)
            {
                adorner.ClearChildren();
                al.Remove(adorner);
            }
        }

        // Set new adorner when content is loaded
        if (newContent is FrameworkElement frameworkElement)
        {
            // An element that is not yet loaded may have no adorner layer above it, so adding
            // waits for Loaded.
            if (frameworkElement.IsLoaded)
            {
                AddInnerAdorner();
            }
            else
            {
                // The handler detaches itself after one call, so a reload of the same element does
                // not add a second adorner.
                frameworkElement.Loaded += OnLoaded;
            }
        }
        else
        {
            // Non-FrameworkElement content, including null, turns the adorner off; later setting
            // IsAdornerVisible to true goes through UpdateAdorner instead.
            IsAdornerVisible = false;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            frameworkElement.Loaded -= OnLoaded;
            if (IsAdornerVisible)
            {
                AddInnerAdorner();
            }
        }

        void AddInnerAdorner()
        {
            var adorner = new InnerAdorner(frameworkElement, AdornerItems);
            var al = (AdornerLayer)AdornerLayer.GetAdornerLayer(frameworkElement);
            al.Add(adorner);
        }
    }

    #region Position attached property
    /// <summary>
    /// Position of the adorning element.
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Aligned with the top left corner.
        /// </summary>
        TopLeft,
        /// <summary>
        /// Horizontally aligned to the element, but over the top of it.
        /// </summary>
        Top,
        /// <summary>
        /// Aligned with the top right corner.
        /// </summary>
        TopRight,
        /// <summary>
        /// Vertically aligned with the element, but to the left of it.
        /// </summary>
        Left,
        /// <summary>
        /// Over the top of the higher element.
        /// </summary>
        Over,
        /// <summary>
        /// Vertically aligned with the element, but to the right of it.
        /// </summary>
        Right,
        /// <summary>
        /// Aligned with the bottom left corner.
        /// </summary>
        BottomLeft,
        /// <summary>
        /// Horizontally aligned to the element, but under it.
        /// </summary>
        Bottom,
        /// <summary>
        /// Aligned with the bottom right corner.
        /// </summary>
        BottomRight
    }

    /// <summary>
    /// Identifies the <see cref="PositionProperty"/> attached dependency property.
    /// </summary>
    public static readonly DependencyProperty PositionProperty =
        DependencyProperty.RegisterAttached("Position", typeof(Position), typeof(XamlAdorner), 
            new PropertyMetadata(Position.Over));

    /// <summary>
    /// Gets the <see cref="Position"/> of the adorning element.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <returns>The <see cref="Position"/>.</returns>
    public static Position GetPosition(DependencyObject obj) => (Position)obj.GetValue(PositionProperty);

    /// <summary>
    /// Sets the <see cref="Position"/> of the adorning element.
    /// </summary>
    /// <param name="obj">The object.</param>
    /// <param name="value">The value.</param>
    public static void SetPosition(DependencyObject obj, Position value) => obj.SetValue(PositionProperty, value);
    #endregion

    /// <summary>
    /// Inner adorner class.
    /// </summary>
    public class InnerAdorner : CompositeAdorner<UIElement>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InnerAdorner"/> class.
        /// </summary>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="adornerItems">The adorner items.</param>
        public InnerAdorner(UIElement adornedElement, params UIElement[] adornerItems)
            : this(adornedElement, (IEnumerable<UIElement>)adornerItems)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InnerAdorner"/> class.
        /// </summary>
        /// <param name="adornedElement">The adorned element.</param>
        /// <param name="adornerItems">The adorner items.</param>
        public InnerAdorner(UIElement adornedElement, IEnumerable<UIElement>? adornerItems) : base(adornedElement)
        {
            // The same UIElement instances are shared by every InnerAdorner built from
            // AdornerItems, so only one adorner may hold them at a time.
            foreach (var item in adornerItems)
            {
                Children.Add(item);
            }
        }

        /// <summary>
        /// Releases the shared adorner items so they can be parented by another adorner.
        /// </summary>
        public void ClearChildren() => Children.Clear();

        /// <summary>
        /// Position child elements and determines a size for a <see cref="FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Only FrameworkElement children are arranged, because the alignment properties below
            // exist only on FrameworkElement.
            foreach (FrameworkElement item in Children.OfType<FrameworkElement>())
            {
                double x;
                double y;
                double width;
                double height;

                // The horizontal and vertical parts are decided separately; for example TopLeft
                // places the item left of the element and above it.
                Position position = GetPosition(item);
                switch (position)
                {
                    case Position.TopLeft:
                    case Position.Left:
                    case Position.BottomLeft:
                        // A negative x puts the item wholly outside the left edge; with a desired
                        // width of 20 it spans -20 to 0.
                        x = -item.DesiredSize.Width;
                        width = item.DesiredSize.Width;
                        break;

                    case Position.TopRight:
                    case Position.Right:
                    case Position.BottomRight:
                        // Starting at the adorned width puts the item just past the right edge.
                        x = finalSize.Width;
                        width = item.DesiredSize.Width;
                        break;

                    // Top, Over and Bottom follow the item's own HorizontalAlignment within the
                    // adorned width; Stretch fills the full width.
                    default:
                        switch (item.HorizontalAlignment)
                        {
                            case HorizontalAlignment.Left: x = 0; width = item.DesiredSize.Width; break;
                            case HorizontalAlignment.Right: x = finalSize.Width - item.DesiredSize.Width; width = item.DesiredSize.Width; break;
                            // With an adorned width of 100 and a desired width of 30, the item
                            // starts at 35.
                            case HorizontalAlignment.Center: x = (finalSize.Width - item.DesiredSize.Width) / 2; width = item.DesiredSize.Width; break;
                            default: x = 0; width = finalSize.Width; break;
                        }
                        break;
                }

                switch (position)
                {
                    case Position.TopLeft:
                    case Position.Top:
                    case Position.TopRight:
                        // A negative y puts the item wholly above the top edge.
                        y = -item.DesiredSize.Height;
                        height = item.DesiredSize.Height;
                        break;

                    case Position.BottomLeft:
                    case Position.Bottom:
                    case Position.BottomRight:
                        y = finalSize.Height;
                        height = item.DesiredSize.Height;
                        break;

                    // Left, Over and Right follow the item's own VerticalAlignment within the
                    // adorned height; Stretch fills the full height.
                    default:
                        switch (item.VerticalAlignment)
                        {
                            case VerticalAlignment.Top: y = 0; height = item.DesiredSize.Height; break;
                            case VerticalAlignment.Bottom: y = finalSize.Height - item.DesiredSize.Height; height = item.DesiredSize.Height; break;
                            case VerticalAlignment.Center: y = (finalSize.Height - item.DesiredSize.Height) / 2; height = item.DesiredSize.Height; break;
                            default: y = 0; height = finalSize.Height; break;
                        }
                        break;
                }

                var rect = new Rect(x, y, width, height);
                item.Arrange(rect);
            }

            // The adorner keeps the adorned size even though items may be drawn outside it.
            return finalSize;
        }
    }
}
