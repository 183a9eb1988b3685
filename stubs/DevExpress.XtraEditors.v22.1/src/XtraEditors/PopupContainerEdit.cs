// Stand-in for DevExpress.XtraEditors.PopupContainerEdit (DevExpress.XtraEditors.v22.1): an editor that drops down its PopupControl under itself, in a borderless form.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PopupContainerEdit : PopupBaseEdit
    {
        private Form _popup;

        public new RepositoryItemPopupContainerEdit Properties => (RepositoryItemPopupContainerEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemPopupContainerEdit();

        public bool ShowToolTips { get; set; } = true;

        public event CloseUpEventHandler CloseUp;

        public override void ShowPopup()
        {
            var content = Properties.PopupControl;
            if (content == null || _popup != null)
                return;
            _popup = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Size = content.Size };
            _popup.Location = PointToScreen(new Point(0, Height));
            content.Dock = DockStyle.Fill;
            _popup.Controls.Add(content);
            _popup.Show(FindForm());
            base.ShowPopup();
        }

        public override void ClosePopup() => Close(true);

        public void CancelPopup() => Close(false);

        private void Close(bool accept)
        {
            if (_popup == null)
                return;
            _popup.Controls.Clear();
            _popup.Dispose();
            _popup = null;
            CloseUp?.Invoke(this, new CloseUpEventArgs(accept));
            base.ClosePopup();
        }
    }
}
