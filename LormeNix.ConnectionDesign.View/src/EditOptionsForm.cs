using System.Windows.Forms;

namespace LormeNix.ConnectionDesign.View
{
    /// <summary>
    /// A dialog holding one options editor, closed with OK or Cancel.
    /// </summary>
    public class EditOptionsForm : Form
    {
        private readonly EditOptionsControl _editOptionsControl = new EditOptionsControl { Dock = DockStyle.Fill };

        public EditOptionsForm()
        {
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = ok.Height };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(_editOptionsControl);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(600, 400);
        }

        public EditOptionsControl EditOptionsControl
        {
            get { return _editOptionsControl; }
        }
    }
}
