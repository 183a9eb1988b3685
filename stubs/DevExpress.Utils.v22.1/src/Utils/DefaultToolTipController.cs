// Stand-in for DevExpress.Utils.DefaultToolTipController (DevExpress.Utils.v22.1): the component that sets the tips of a form's
// controls through one shared ToolTipController, whose BeforeShow handlers may change each text.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class DefaultToolTipController : Component
    {
        private readonly Dictionary<Control, DefaultBoolean> _allowHtmlText = new Dictionary<Control, DefaultBoolean>();

        public DefaultToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public ToolTipController DefaultController { get; } = new ToolTipController();

        public void SetToolTip(Control control, string toolTip)
        {
            var args = new ToolTipControllerShowEventArgs(control, control, toolTip);
            DefaultController.OnBeforeShow(args);
            DefaultController.SetToolTip(control, null, args.ToolTip);
        }

        public void SetAllowHtmlText(Control control, DefaultBoolean value)
        {
            _allowHtmlText[control] = value;
        }
    }
}
