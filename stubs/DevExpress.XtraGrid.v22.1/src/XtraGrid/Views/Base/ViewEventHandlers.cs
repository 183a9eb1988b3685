// Stand-in for the handlers of DevExpress.XtraGrid.Views.Base's view events (DevExpress.XtraGrid.v22.1).
namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public delegate void RowCellAlignmentEventHandler(object sender, RowCellAlignmentEventArgs e);
}
