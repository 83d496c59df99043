/*
 * Computes how much a Viewbox scales its child by dividing the viewbox's actual size by the
 * child's, separately for each axis.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Core.Media;

namespace BriroZo.Wpf.Extensions;

public static class ViewboxExtensions
{
    public static Scale2D GetViewScale(this Viewbox viewbox)
    {
        if (viewbox.Child is not FrameworkElement childFE)
        {
            // Without a FrameworkElement child there is no size to compare, so Scale2D.Void is
            // returned.
            return Scale2D.Void;
        }
        
        // A zero child size gives NaN for that axis instead of infinity; a 200-wide viewbox around
        // a 100-wide child gives scaleX 2.
        double scaleX = childFE.ActualWidth == 0 ? double.NaN : viewbox.ActualWidth / childFE.ActualWidth;
        double scaleY = childFE.ActualHeight == 0 ? double.NaN : viewbox.ActualHeight / childFE.ActualHeight;
        return new(scaleX, scaleY);
    }
}
