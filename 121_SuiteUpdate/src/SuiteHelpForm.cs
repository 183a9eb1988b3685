using System.Drawing;
using System.Windows.Forms;

namespace SuiteUpdate
{
    /// <summary>
    /// The /? (or /HELP) window: the switches Program accepts.
    /// </summary>
    public class SuiteHelpForm : Form
    {
        public SuiteHelpForm()
        {
            var text = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                TabStop = false,
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 9F),
                Text = "SuiteUpdate.exe [/EXTRACT=path | /DIRECTORY=folder[,folder...] | /?]\r\n\r\n" +
                       "(no switch)  Lists the installed folders and whether each can be updated.\r\n" +
                       "/EXTRACT=path  Writes the update package, Update.zip, to the folder path.\r\n" +
                       "/DIRECTORY=folder[,folder...]  Updates the named folders without the window.\r\n" +
                       "/? or /HELP  Shows this text.\r\n\r\n" +
                       "A switch may begin with / or -. Only one switch is accepted."
            };
            var close = new Button { Text = "&Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            close.Click += (sender, e) => Close();
            Controls.Add(text);
            Controls.Add(close);
            CancelButton = close;
            ClientSize = new Size(520, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Update Utility";
        }
    }
}
