using System;
using System.Linq;
using System.Windows.Forms;

namespace LormeNix
{
    /// <summary>
    /// Asks the user to choose one of the valid configurations when the one asked for is unknown.
    /// OK returns the chosen name in SelectedConfiguration; Cancel leaves it empty.
    /// </summary>
    internal sealed class ConfigDialog : Form
    {
        private readonly ListBox _configurations = new ListBox { Dock = DockStyle.Fill };

        internal ConfigDialog(ConfigurationAPI api)
        {
            Text = "Select Configuration";
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            Width = 320;
            Height = 280;

            _configurations.Items.AddRange(api.ValidConfigurations.Cast<object>().ToArray());
            if (_configurations.Items.Count > 0) _configurations.SelectedIndex = 0;
            _configurations.DoubleClick += (s, e) => { if (_configurations.SelectedItem != null) DialogResult = DialogResult.OK; };

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_configurations);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The configuration chosen in the list.
        /// </summary>
        internal string SelectedConfiguration
        {
            get { return _configurations.SelectedItem as string ?? string.Empty; }
        }
    }
}
