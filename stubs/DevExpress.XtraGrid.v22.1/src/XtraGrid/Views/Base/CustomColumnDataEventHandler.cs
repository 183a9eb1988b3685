// Stand-in for DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler (DevExpress.XtraGrid.v22.1): the handler that gives and takes an unbound column's values.

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
}
