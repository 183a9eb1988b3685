// Stand-in for DevExpress.XtraEditors.LabelControl (DevExpress.XtraEditors.v22.1): a label with a tool tip.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label
    {
        private string _toolTip;

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ToolTips.Show(this, null, null, value); }
        }
    }
}
