// Stand-in for DevExpress.XtraEditors.Controls.ExceptionMode (DevExpress.XtraEditors.v22.1): what an editor does with a value it refused.
namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode
    {
        DisplayError,
        ThrowException,
        NoAction,
        Ignore
    }
}
