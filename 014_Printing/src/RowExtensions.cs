/*
 * Finds a row's cell under a given column by the column's index in the row's table. It returns
 * null when the row has no table, the column is null, or the column is not in that table.
 */
using BriroZo.Core.Media;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;

public static class RowExtensions
{
    public static Cell? Cell(this Row row, Column column)
    {
        if (row.Table is not { } table) return null;
        if (column == null) return null;

        int columnIndex = table.Columns.IndexOf(column);
        if (columnIndex == -1) return null;

        return row.Cells[columnIndex];
    }
}
