// Stand-in for DevExpress.Xpf.PivotGrid's cells area data (DevExpress.Xpf.PivotGrid.v22.1), as the
// projects screens' pricing pivot tables (parts 182, 156) read it: what a data cell's editor is
// bound to (its pivot grid, column and row, value and data field) and the cell's row and column
// fields, both null on the grand total.
namespace DevExpress.Xpf.PivotGrid
{
    public class PivotGridCellItem
    {
        public PivotGridCellItem(PivotGridField rowField, PivotGridField columnField)
        {
            RowField = rowField;
            ColumnField = columnField;
        }

        public PivotGridField RowField { get; }

        public PivotGridField ColumnField { get; }
    }

    public class CellsAreaItem
    {
        public CellsAreaItem(PivotGridControl pivotGrid, int columnIndex, int rowIndex, PivotGridCellItem item, PivotGridField field, object value)
        {
            PivotGrid = pivotGrid;
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            Item = item;
            Field = field;
            Value = value;
        }

        public PivotGridControl PivotGrid { get; }

        public int ColumnIndex { get; }

        public int RowIndex { get; }

        public PivotGridCellItem Item { get; }

        public PivotGridField Field { get; }

        public object Value { get; }
    }
}
