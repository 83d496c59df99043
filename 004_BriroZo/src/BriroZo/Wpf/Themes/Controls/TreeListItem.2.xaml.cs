/*
 * Converters for the tree list item resources: one indents by depth, the other unwraps the item.
 */
using System.Windows;
using System.Windows.Controls;
using BriroZo.Wpf.Controls;

namespace BriroZo.Wpf.Themes.Controls;

public partial class TreeListItem : ResourceDictionary
{
    /// <summary>
    /// Depth 2 gives a left margin of 48, and other values give zero.
    /// </summary>
    private object IndentConverter(object value) => value is not TreeListItemViewModel item
        ? default(Thickness)
        : new Thickness(item.HierarchyDepth * 24, 0, 0, 0);
    
    private object ItemConverter(object value) => (value as TreeListItemViewModel)?.Item;
}
