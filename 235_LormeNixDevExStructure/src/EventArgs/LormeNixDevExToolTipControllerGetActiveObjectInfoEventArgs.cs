/*
 * Wraps a DevExpress ToolTipControllerGetActiveObjectInfoEventArgs so a handler can read the
 * control and mouse position and set the tooltip Info.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExToolTipControllerGetActiveObjectInfoEventArgs
    {
        private ToolTipControllerGetActiveObjectInfoEventArgs _wrappedArgs;

        public LormeNixDevExToolTipControllerGetActiveObjectInfoEventArgs(ToolTipControllerGetActiveObjectInfoEventArgs args)
        {
            _wrappedArgs = args;
        }

        public Control SelectedControl => _wrappedArgs.SelectedControl;

        public Point ControlMousePosition => _wrappedArgs.ControlMousePosition;

        public LormeNixDevExToolTipControlInfo Info
        {
            get => new LormeNixDevExToolTipControlInfo(_wrappedArgs.Info);
            set { _wrappedArgs.Info = value.WrappedToolTipControlInfo; }
        }

        /// <summary>
        /// Uses the static object.Equals, so the result is true when both refer to the same object
        /// or both are null; otherwise the selected control's Equals decides. The control argument
        /// itself must be non-null.
        /// </summary>
        public bool IsThisSelectedControl(LormeNixDevExGridControl control) => Equals(_wrappedArgs.SelectedControl, control.WrappedGridControl);
    }
}
