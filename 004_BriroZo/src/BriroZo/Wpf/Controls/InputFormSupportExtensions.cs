/*
 * Fluent helper that attaches a LabeledItemPanel label to any FrameworkElement and returns the
 * same element, so it can be chained.
 */
using System.Windows;

namespace BriroZo.Wpf.Controls;

public static class InputFormSupportExtensions
{
    public static TElement WithLabel<TElement>(this TElement element, string label)
    where TElement : FrameworkElement
    {
        LabeledItemPanel.SetLabel(element, label);
        return element;
    }
}
