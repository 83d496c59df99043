/*
 * Returns a row's cell for a given column, or null when the row has no table or the column is null
 * or not in that table.
 */
using MigraDoc.DocumentObjectModel.Tables;

public static class RowExtensions
{
    public static Cell? Cell(this Row row, Column column)
    {
        var table = row.Table;
        if (table is null || column is null)
            return default(Cell);

        var tableColumn = column as Column;
        var columnCollection = table.Columns;

        var indexOfColumn = columnCollection.IndexOf(tableColumn);
        return indexOfColumn != -1 ? row?.Cells[indexOfColumn] : default;
    }
}
