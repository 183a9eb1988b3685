// Stand-in for DevExpress.XtraEditors.MemoExEdit (DevExpress.XtraEditors.v22.1): a text editor whose drop-down is a memo with OK and Cancel buttons; OK takes the memo's text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors
{
    public class MemoExEdit : PopupBaseEdit
    {
        public new RepositoryItemMemoExEdit Properties => (RepositoryItemMemoExEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoExEdit();

        /// <summary>The drop-down form while it is open; its accept button is OK.</summary>
        public Form PopupForm { get; private set; }

        public override void ShowPopup()
        {
            var memo = new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = Text, ScrollBars = ScrollBars.Vertical };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            PopupForm = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, StartPosition = FormStartPosition.Manual, AcceptButton = ok, CancelButton = cancel, ShowInTaskbar = false };
            PopupForm.Controls.Add(memo);
            PopupForm.Controls.Add(buttons);
            ok.Click += (s, e) => EditValue = memo.Text;
            base.ShowPopup();
            PopupForm.Location = PointToScreen(new Point(0, Height));
            PopupForm.FormClosed += (s, e) => { PopupForm = null; ClosePopup(); };
            PopupForm.Show(FindForm());
        }
    }
}
