/*
 * Helper conversions for the tree list dictionary: an indent by hierarchy depth, and unwrapping a
 * view model to its item.
 */
using BriroZo.Wpf.Controls;
using System.Windows;
using System.Windows.Markup;

namespace BriroZo.Wpf.Themes.Controls
{
    public partial class TreeListItem : ResourceDictionary
    {
        private object IndentConverter(object value)
        {
            // HierarchyDepth 2 gives a left margin of 48. Any non-view-model value gives an empty
            // Thickness.
            return value is TreeListItemViewModel viewModel ? new Thickness(viewModel.HierarchyDepth * 24, 0, 0, 0) : new Thickness();
        }

        /// <summary>
        /// Returns null for anything that is not a TreeListItemViewModel.
        /// </summary>
        private object ItemConverter(object value) => (value as TreeListItemViewModel)?.Item;
    }
}
