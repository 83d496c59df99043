/*
 * Saves and restores a Grid's row heights and column widths as text. GetRows and GetCols each
 * produce a comma-separated list of GridLength strings, and GetLayout joins them as "rows|cols".
 * SetLayout splits that text and rebuilds both definition collections through ParseGridLengths.
 * For example, a grid with rows Auto and 2* and one 100-pixel column gives "Auto,2*|100".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BriroZo.Wpf.Extensions;

public static class GridExtensions
{
    public static string GetLayout(this Grid grid)
    {
        string rows = grid.GetRows();
        string cols = grid.GetCols();
        string layoutData = $"{rows}|{cols}";
        return layoutData;
    }
    
    public static void SetLayout(this Grid grid, string layoutData)
    {
        var components = layoutData.Split('|').ToArray();
        if (components.Length != 2)
        {
            // Text without exactly one '|' is rejected before the grid is changed, so the existing
            // rows and columns stay as they were.
            throw new ArgumentException($"{nameof(layoutData)} was not in the correct format.");
        }
        (string rows, string cols) = (components[0], components[1]);
        grid.SetRows(rows);
        grid.SetCols(cols);
    }

    public static string GetRows(this Grid grid)
    {
        return IEnumerable_Extensions.Join(grid.RowDefinitions.Select(rd => rd.Height.ToString()), ",");
    }

    public static void SetRows(this Grid grid, string rowsData)
    {
        // The lengths are parsed lazily inside the loop, so a malformed entry throws after the old
        // rows were cleared, leaving only those added before it.
        var rowSizes = ParseGridLengths(rowsData);
        grid.RowDefinitions.Clear();
        foreach (var size in rowSizes)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = size });
        }
    }

    public static string GetCols(this Grid grid)
    {
        return IEnumerable_Extensions.Join(grid.ColumnDefinitions.Select(cd => cd.Width.ToString()), ",");
    }

    public static void SetCols(this Grid grid, string colsData)
    {
        var columnSizes = ParseGridLengths(colsData);
        grid.ColumnDefinitions.Clear();
        foreach (var size in columnSizes)
        {
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = size });
        }
    }
    
    private static IEnumerable<GridLength> ParseGridLengths(string value)
    {
        var gridLengthConverter = new GridLengthConverter();
        // An empty string means no definitions; Split would otherwise return one empty entry
        // rather than none.
        if (value.Length == 0)
        {
            return Enumerable.Empty<GridLength>();
        }
        // Entries are converted with the invariant culture, so decimal separators do not depend on
        // the user's locale.
        return value.Split(',').Select(v => (GridLength) gridLengthConverter.ConvertFromInvariantString(v)!);
    }
}
