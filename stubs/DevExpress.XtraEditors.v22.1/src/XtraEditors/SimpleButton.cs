// Stand-in for DevExpress.XtraEditors.SimpleButton (DevExpress.XtraEditors.v22.1): a button with its image's place and a tool tip.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private string _toolTip;

        public ImageLocation ImageLocation
        {
            get => ImageAlign == ContentAlignment.MiddleCenter ? ImageLocation.MiddleCenter : ImageLocation.Default;
            set { if (value == ImageLocation.MiddleCenter) ImageAlign = ContentAlignment.MiddleCenter; }
        }

        public string ToolTip
        {
            get => _toolTip;
            set { _toolTip = value; ToolTips.Show(this, null, null, value); }
        }
    }
}
