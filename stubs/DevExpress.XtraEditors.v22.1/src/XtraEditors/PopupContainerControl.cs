// Stand-in for DevExpress.XtraEditors.PopupContainerControl (DevExpress.XtraEditors.v22.1): the panel of controls a popup container editor drops down.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PopupContainerControl : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() => SuspendLayout();

        void ISupportInitialize.EndInit() => ResumeLayout();
    }
}
