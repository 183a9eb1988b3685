// Stand-in for DevExpress.XtraEditors.GroupControl (DevExpress.XtraEditors.v22.1): a group box with a caption appearance and a look and feel (no skin is drawn).
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class GroupControl : GroupBox, ISupportInitialize
    {
        private UserLookAndFeel _lookAndFeel;

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));

        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();

        public bool AlwaysScrollActiveControlIntoView { get; set; }

        void ISupportInitialize.BeginInit() => SuspendLayout();

        void ISupportInitialize.EndInit() => ResumeLayout();
    }
}
