/*
 * Removes all adorners that an adorner layer holds for one element.
 */
using System.Windows;
using System.Windows.Documents;

namespace BriroZo.Wpf;

public static class AdornerLayerExtensions
{
    public static void RemoveAdorners(this AdornerLayer adornerLayer, UIElement element)
    {
        // A null result means there is nothing to remove; the adorners are copied into a list
        // before the layer is changed.
        var adorners = adornerLayer.GetAdorners(element)?.ToList();
        if (adorners == null)
        {
            return;
        }

        foreach (var adorner in adorners)
        {
            adornerLayer.Remove(adorner);
        }
    }
}
