using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Controls
{
/// <summary>
/// Centers every child on the panel, so several children overlap at the center.
/// </summary>
public class CenteringPanel : Panel
{
    /// <summary>
    /// Children that are not FrameworkElements are neither measured nor arranged.
    /// </summary>
    private IEnumerable<FrameworkElement> ChildElements => Children.OfType<FrameworkElement>();

    protected override Size MeasureOverride(Size availableSize)
    {
        // Let the panel children know that they have infinite space, because
        // they will be centered on this panel.
        foreach (FrameworkElement child in ChildElements) { child.Measure(Constants.InfiniteSize); }
        // Panel's base measure asks for zero size, so the panel's size comes from its parent's
        // layout.
        return base.MeasureOverride(availableSize);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Arrange the size of the panel children.
        foreach (FrameworkElement child in ChildElements)
        {
            // A 50x20 child in a 200x100 panel is placed at (75,40). A child larger than the panel
            // gets a negative offset and overflows equally on both sides.
            Rect bounds = new(
                (finalSize.Width - child.DesiredSize.Width) / 2,
                (finalSize.Height - child.DesiredSize.Height) / 2,
                child.DesiredSize.Width, child.DesiredSize.Height);
            child.Arrange(bounds);
        }
        return base.ArrangeOverride(finalSize);
    }
}
}
