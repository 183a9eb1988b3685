// Stand-in for DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler (DevExpress.XtraGrid.v22.1): the handler that sets a cell's appearance.

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
}
