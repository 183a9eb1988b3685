// Stand-in for DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler (DevExpress.XtraGrid.v22.1): the handler that may draw a column header.

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);
}
