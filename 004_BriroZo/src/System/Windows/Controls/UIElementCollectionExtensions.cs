/*
 * Bulk add and trailing-range removal for UIElementCollection.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace System.Windows.Controls;

public static class UIElementCollectionExtensions
{
    [DebuggerHidden]
    public static void AddMany(this UIElementCollection target, params UIElement[] uiElements)
    {
        target.AddMany((IEnumerable<UIElement>)uiElements);
    }
    
    [DebuggerHidden]
    public static void AddMany(this UIElementCollection target, IEnumerable<UIElement> uiElements)
    {
        uiElements.ForEach(uiElement => target.Add(uiElement));
    }

    /// <summary>
    /// Removes the items from index to the end. For example, with Count 5 and index 2, three items
    /// are removed, while index 5 throws because nothing is left to remove.
    /// </summary>
    public static void RemoveToEnd(this UIElementCollection target, int index)
    {
        var rangeToRemove = target.Count - index;

        if (rangeToRemove <= 0)
        {
            throw new IndexOutOfRangeException(nameof(index));
        }

        target.RemoveRange(index, rangeToRemove);
    }
}
