using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// The design notes of one member, shown over the explorer's list when its notes cell is
    /// clicked: the member's label as the title, one note a line. The caller places it (Location)
    /// and shows it; it closes with its button or Escape.
    /// </summary>
    internal class FormDesignNotes : Form
    {
        public FormDesignNotes(string label, Lormenix.Design.Note[] notes)
        {
            Text = label;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            Size = new Size(400, 220);

            var notesBox = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Lines = (notes ?? new Lormenix.Design.Note[0]).Where(note => note != null).Select(note => note.Text).ToArray()
            };

            var closeButton = new Button
            {
                Text = "OK",
                DialogResult = DialogResult.OK,
                Dock = DockStyle.Bottom
            };

            Controls.Add(notesBox);
            Controls.Add(closeButton);
            AcceptButton = closeButton;
            CancelButton = closeButton;
        }
    }
}
