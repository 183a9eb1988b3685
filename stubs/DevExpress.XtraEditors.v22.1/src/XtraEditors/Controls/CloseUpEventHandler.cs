// Stand-in for DevExpress.XtraEditors.Controls.CloseUpEventHandler (DevExpress.XtraEditors.v22.1): the handler of a closing drop-down.

namespace DevExpress.XtraEditors.Controls
{
    public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);
}
