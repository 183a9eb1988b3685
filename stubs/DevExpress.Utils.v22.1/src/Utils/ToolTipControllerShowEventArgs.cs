// Stand-in for DevExpress.Utils.ToolTipControllerShowEventArgs (DevExpress.Utils.v22.1): the tip about to be shown for a control or an object in it; a handler may change its text.
using System;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public ToolTipControllerShowEventArgs(Control selectedControl, object selectedObject, string toolTip)
        {
            SelectedControl = selectedControl;
            SelectedObject = selectedObject;
            ToolTip = toolTip;
        }

        public Control SelectedControl { get; }

        public object SelectedObject { get; }

        public string ToolTip { get; set; }

        public bool Rounded { get; set; }
    }
}
