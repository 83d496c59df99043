/*
 * Static setters shaped like attached-property setters, so XAML can apply layout strings to a
 * WpfGrid or a child element; each forwards its string to the matching extension method on the
 * target.
 */
namespace BriroZo.Wpf.MarkupMethods
{
	public static class Grid
	{
		[AttachedPropertyBrowsableForType(typeof(WpfGrid))]
		public static void SetLayout(WpfGrid grid, string layoutData) => grid.SetLayout(layoutData);
		[AttachedPropertyBrowsableForType(typeof(WpfGrid))]
		public static void SetRows(WpfGrid grid, string rowsData) => grid.SetRows(rowsData);
		[AttachedPropertyBrowsableForType(typeof(WpfGrid))]
		public static void SetCols(WpfGrid grid, string colsData) => grid.SetCols(colsData);
		[AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
		public static void SetCell(FrameworkElement frameworkElement, string cellData) => frameworkElement.SetCell(cellData);
	}
}
