/*
 * Static Set methods marked with AttachedPropertyBrowsableForType, so grid layout strings can be
 * written as attributes in XAML. Each method forwards the string to an extension method of the
 * same name on the target, where the parsing happens. The class name shadows the WPF Grid, which
 * is why that type is fully qualified.
 */
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.MarkupMethods
{
    public static class Grid
    {
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Grid))]
        public static void SetLayout(System.Windows.Controls.Grid grid, string layoutData)
        {
            grid.SetLayout(layoutData);
        }
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Grid))]
        public static void SetRows(System.Windows.Controls.Grid grid, string rowsData)
        {
            grid.SetRows(rowsData);
        }
        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.Grid))]
        public static void SetCols(System.Windows.Controls.Grid grid, string colsData)
        {
            grid.SetCols(colsData);
        }

        /// <summary>
        /// Unlike the others, this one applies to any FrameworkElement, namely a child placed in a
        /// cell.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static void SetCell(FrameworkElement frameworkElement, string cellData)
        {
            frameworkElement.SetCell(cellData);
        }
    }
}
