// Stand-in for DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs (DevExpress.XtraEditors.v22.1): raised before an edited value is accepted: a handler that sets Valid false keeps the editor open and shows ErrorText.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }
}
