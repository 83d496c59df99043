/*
 * Checks whether a scroll bar's value is exactly at its minimum or maximum, using exact
 * floating-point equality.
 */
using System.Windows.Controls.Primitives;

namespace BriroZo.Wpf.Extensions;

public static class ScrollBarExtensions
{
    public static bool IsAtMin(this ScrollBar scrollBar)
    {
        return scrollBar.Value == scrollBar.Minimum;
    }
    
    public static bool IsAtMax(this ScrollBar scrollBar)
    {
        return scrollBar.Value == scrollBar.Maximum;
    }
}
