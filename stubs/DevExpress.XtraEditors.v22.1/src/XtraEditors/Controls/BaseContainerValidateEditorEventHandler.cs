// Stand-in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler (DevExpress.XtraEditors.v22.1): the handler that checks an edited value.

namespace DevExpress.XtraEditors.Controls
{
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}
