using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

using BriroZo.Core;

namespace BriroZo.Wpf.Controls.Adorners;

/// <summary>
/// Represents an <see cref="Adorner"/> created via composition of one or more <see cref="UIElement"/>s.
/// </summary>
/// <typeparam name="T">The type of element being adorned.</typeparam>
public abstract class CompositeAdorner<T> : Adorner where T : UIElement
{
    #region Protected Fields
    /// <summary>
    /// Owned by this adorner as visual parent. Children must be added here to be rendered,
    /// hit-tested and laid out.
    /// </summary>
    protected readonly VisualCollection Children;
    #endregion

    #region Constructors

    public CompositeAdorner(T adornedElement) : base(adornedElement)
    {
        Children = new(this);
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the visual object for which the adorner is attached.
    /// </summary>
    public new T AdornedElement => (T)base.AdornedElement;

    #endregion

    #region Protected Methods

    /// <summary>
    /// These two overrides expose Children to WPF. Without them the composed elements would never
    /// be drawn.
    /// </summary>
    protected override Visual GetVisualChild(int index) => Children[index];

    protected override int VisualChildrenCount => Children.Count;


    /// <summary>
    /// Measures the child <see cref="UIElement"/> elements to prepare for arranging them during the <see cref="ArrangeOverride(System.Windows.Size)"/> pass.
    /// </summary>
    /// <param name="availableSize">An upper limit <see cref="Size"/> that should not be exceeded</param>
    /// <returns>The size that this element determines it needs during layout, based on its calculations of the container's size.</returns>
    protected override Size MeasureOverride(Size availableSize)
    {
        // Every UIElement child gets the full available size. The adorner itself reports the
        // adorned element's DesiredSize, so it keeps that size whatever the children want.
        foreach (UIElement child in Children.OfType<UIElement>())
            child.Measure(availableSize);

        return AdornedElement.DesiredSize;
    }

    /// <summary>
    /// When overridden in a derived class, positions child elements and determines a size for a <see cref="Adorner"/> derived class.
    /// </summary>
    /// <param name="finalSize">The final area within the parent that this adorner should use to arrange itself and its children.</param>
    /// <returns>The actual size that is used after the element is arranged in layout.</returns>
    protected abstract override Size ArrangeOverride(Size finalSize);

    #endregion
}
