using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LormeNix.PlugIn.PanelExportShared.Forms
{
    /// <summary>
    /// Shows the errors an output run collected (part 171's CheckOutputErrors): the title above
    /// the list of messages, under the output dialog's caption. Ignore gives
    /// <see cref="DialogResult.Ignore"/> (the caller goes on), Abort gives
    /// <see cref="DialogResult.Abort"/>.
    /// </summary>
    public class ErrorForm : Form
    {
        /// <summary>The Ignore button (part 283 shows it before the dialog opens).</summary>
        public Button btnIgnore;

        public ErrorForm(List<Exception> exceptions, string title, string caption)
        {
            var label = new Label { Text = title, Dock = DockStyle.Top, AutoSize = false, Height = 24 };
            var list = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            list.Items.AddRange(exceptions.Select(e => (object)e.Message).ToArray());
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var abort = new Button { Text = "Abort", DialogResult = DialogResult.Abort };
            var ignore = btnIgnore = new Button { Text = "Ignore", DialogResult = DialogResult.Ignore };
            buttons.Controls.AddRange(new Control[] { abort, ignore });
            Controls.AddRange(new Control[] { list, label, buttons });
            CancelButton = abort;
            Text = caption;
            ClientSize = new System.Drawing.Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
        }
    }
}
