using System.Windows.Forms;

namespace PropertiesEngineeringProcess.Dialogs
{
    /// <summary>
    /// The report of a load transfer check (part 134 writes it into the text box), with a box that
    /// turns the check off for the job.
    /// </summary>
    public class LoadCheckByElementDialog : Form
    {
        public LoadCheckByElementDialog()
        {
            RichTextBox = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, WordWrap = false };
            CheckboxSuppressForThisJob = new CheckBox { Dock = DockStyle.Bottom, Text = "Do not check again for this job" };
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            Controls.Add(RichTextBox);
            Controls.Add(CheckboxSuppressForThisJob);
            Controls.Add(ok);
            AcceptButton = ok;
            StartPosition = FormStartPosition.CenterParent;
        }

        public RichTextBox RichTextBox { get; }

        public CheckBox CheckboxSuppressForThisJob { get; }
    }
}
