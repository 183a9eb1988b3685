// Stand-in for DevExpress.XtraEditors.Controls.CloseUpEventArgs (DevExpress.XtraEditors.v22.1): a drop-down closing, and whether its value is taken.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class CloseUpEventArgs : EventArgs
    {
        public CloseUpEventArgs(bool acceptValue)
        {
            AcceptValue = acceptValue;
        }

        public bool AcceptValue { get; set; }
    }
}
