/*
 * Saves and restores a Grid's row heights and column widths as text, with each set written as a
 * comma-joined list of GridLength strings and the two lists joined by '|'. SetLayout splits that
 * text and rebuilds both definition sets, replacing any existing rows and columns.
 */
namespace BriroZo.Wpf.Extensions;

public static class GridExtensions
{
	public static string GetLayout(this Grid grid)
	{
		string rowsData = grid.GetRows();
		string colsData = grid.GetCols();
		string value = $"{rowsData}|{colsData}";
		return value;
	}

	public static void SetLayout(this Grid grid, string layoutData)
	{
		// Example: "Auto,2*|100,*" gives rowsData "Auto,2*" and colsData "100,*"; text with no '|'
		// or with more than one is rejected.
		var split = layoutData.Split('|').ToArray();
		if (split.Length != 2)
			throw new ArgumentException("layoutData was not in the correct format.");
		string rowsData = split[0];
		string colsData = split[1];

		grid.SetRows(rowsData);
		grid.SetCols(colsData);
	}

	public static string GetRows(this Grid grid)
		=> grid.RowDefinitions.Select(rd => rd.Height.ToString()).Join(",");

	public static void SetRows(this Grid grid, string rowsData)
	{
		IEnumerable<GridLength> lengths = ParseGridLengths(rowsData);
		// Parsing is lazy, so a bad length throws inside the loop after Clear, leaving only the
		// rows added before it.
		grid.RowDefinitions.Clear();
		foreach (GridLength length in lengths)
			grid.RowDefinitions.Add(new() { Height = length });
	}

	public static string GetCols(this Grid grid)
		=> grid.ColumnDefinitions.Select(cd => cd.Width.ToString()).Join(",");

	public static void SetCols(this Grid grid, string colsData)
	{
		IEnumerable<GridLength> lengths = ParseGridLengths(colsData);
		grid.ColumnDefinitions.Clear();
		foreach (GridLength length in lengths)
			grid.ColumnDefinitions.Add(new() { Width = length });
	}

	private static IEnumerable<GridLength> ParseGridLengths(string value)
	{
		var gridLengthConverter = new GridLengthConverter();
		// An empty string means no definitions; without this check Split would yield one empty
		// entry to convert.
		if (value.Length == 0)
			return Enumerable.Empty<GridLength>();
		return value.Split(',').Select(v => (GridLength)gridLengthConverter.ConvertFromInvariantString(v)!);
	}
}
