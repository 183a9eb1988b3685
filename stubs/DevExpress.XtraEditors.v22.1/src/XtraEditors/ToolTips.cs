// Part of the DevExpress.XtraEditors stand-in (no DevExpress type): keeps the tool tip a control shows, through the shared tool tip or a controller.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    internal static class ToolTips
    {
        private static readonly ToolTip _shared = new ToolTip();

        internal static void Show(Control control, ToolTipController controller, string title, string text)
        {
            if (controller != null)
                controller.SetToolTip(control, title, text);
            else
                _shared.SetToolTip(control, text);
        }
    }
}
