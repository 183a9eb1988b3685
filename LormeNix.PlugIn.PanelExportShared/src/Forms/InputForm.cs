using System.Windows.Forms;

namespace LormeNix.PlugIn.PanelExportShared.Forms
{
    /// <summary>
    /// Asks for one line of text (the output dialogs' new scheme name): OK gives
    /// <see cref="DialogResult.OK"/> and the text in <see cref="Value"/>.
    /// </summary>
    public class InputForm : Form
    {
        private readonly TextBox _txtValue = new TextBox();

        public InputForm()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            _txtValue.SetBounds(12, 12, 260, 20);
            ok.SetBounds(116, 44, 75, 23);
            cancel.SetBounds(197, 44, 75, 23);
            Controls.AddRange(new Control[] { _txtValue, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new System.Drawing.Size(284, 79);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// The text entered.
        /// </summary>
        public string Value
        {
            get { return _txtValue.Text; }
            set { _txtValue.Text = value; }
        }
    }
}
