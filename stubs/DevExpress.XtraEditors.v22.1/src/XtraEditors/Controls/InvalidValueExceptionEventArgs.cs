// Stand-in for DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs (DevExpress.XtraEditors.v22.1): a refused value's error and what to do with it.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, object value)
        {
            ErrorText = errorText;
            Value = value;
        }

        public string ErrorText { get; set; }

        public object Value { get; }

        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
}
