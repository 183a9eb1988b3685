using System.Drawing;
using System.Windows.Forms;
using MessageSettings = Daldaren.Shared.CommandStep.MessageSettings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Shows a warning's texts with OK and Cancel, and, when the message asks for it, the box that
    /// hides it from now on (Checked). Closing the form otherwise answers Cancel.
    /// </summary>
    public partial class CustomWarningForm : Form
    {
        private readonly CheckBox _hide;

        public CustomWarningForm(MessageSettings settings)
        {
            Text = settings.Caption;
            ClientSize = new Size(480, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            var text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Text = settings.Message + "\r\n\r\n" + settings.Detail,
                Bounds = new Rectangle(12, 12, 456, 170),
            };
            _hide = new CheckBox
            {
                Text = settings.CheckBoxText,
                Visible = settings.DontShowMessageAgainDisplayed,
                Bounds = new Rectangle(12, 190, 456, 24),
            };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(282, 222, 90, 26) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(378, 222, 90, 26) };
            Controls.AddRange(new Control[] { text, _hide, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Whether the user ticked the box that hides the message.
        /// </summary>
        public bool Checked
        {
            get { return _hide.Visible && _hide.Checked; }
        }
    }
}
