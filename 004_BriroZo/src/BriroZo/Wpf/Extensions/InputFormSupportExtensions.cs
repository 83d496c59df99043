/*
 * Attaches a LabeledItemPanel label to any element and returns that element, so it can be labeled
 * inline while a form is built.
 */
using BriroZo.Wpf.Controls;

namespace BriroZo.Wpf.Extensions;

public static class InputFormSupportExtensions
{
	public static TElement WithLabel<TElement>(this TElement element, string label)
		where TElement : FrameworkElement
	{
		LabeledItemPanel.SetLabel(element, label);
		return element;
	}
}
