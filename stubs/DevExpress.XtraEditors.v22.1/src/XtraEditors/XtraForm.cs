// Stand-in for DevExpress.XtraEditors.XtraForm (DevExpress.XtraEditors.v22.1): a form with the look and feel it asks to be drawn in (no skin is drawn).
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        private UserLookAndFeel _lookAndFeel;

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));
    }
}
