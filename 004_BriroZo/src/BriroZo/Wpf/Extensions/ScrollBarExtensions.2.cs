/*
 * Tells whether a scroll bar sits exactly at its minimum or maximum value, by exact equality.
 */
namespace BriroZo.Wpf.Extensions;

public static class ScrollBarExtensions
{
	public static bool IsAtMin(this ScrollBar scrollBar) => scrollBar.Value == scrollBar.Minimum;

	public static bool IsAtMax(this ScrollBar scrollBar) => scrollBar.Value == scrollBar.Maximum;
}
