// Stand-in for DevExpress.XtraEditors.ListBoxControl (DevExpress.XtraEditors.v22.1): a list box.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public HotTrackSelectMode HotTrackSelectMode { get; set; }

        void ISupportInitialize.BeginInit() => SuspendLayout();

        void ISupportInitialize.EndInit() => ResumeLayout();
    }
}
