using System.Drawing;
using System.Windows.Forms;

// Members part 020's file commands call on the command, its parameters and the messages (written
// from their callers; no part declares them).
namespace Daldaren.Shared
{
    public partial class Command
    {
        /// <summary>
        /// Whether the command can take a keyboard shortcut (a hidden command registered only to be
        /// found can not, so no two menu entries claim the same keys).
        /// </summary>
        public bool AllowCommandToHaveShortcut { get; set; } = true;
    }

    public static class CommandParameterDefinitionsWithoutUsage
    {
        /// <summary>
        /// Offers a parameter of the kind, with no usage flags (neither changed as the command runs
        /// nor stored with its definition).
        /// </summary>
        public static void Add(this System.Collections.Generic.Dictionary<string, CommandParameterDefinition> definitions, string name, ParameterValueType valueType)
        {
            definitions.Add(name, valueType, ParameterUsageFlags.None);
        }
    }

}

namespace Daldaren.Shared.DisplayProperties
{
    public static partial class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Asks the user for a line of text (at most maxLength characters) under the caption and
        /// prompt; the text entered, or null when the user cancels.
        /// </summary>
        public static string ShowInputBox(string caption, string prompt, string defaultText, int maxLength)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(380, 120);

                Label label = new Label { Text = prompt, AutoSize = false, Location = new Point(10, 10), Size = new Size(360, 36) };
                TextBox textBox = new TextBox { Text = defaultText ?? string.Empty, Location = new Point(10, 50), Size = new Size(360, 20) };
                if (maxLength > 0)
                    textBox.MaxLength = maxLength;
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(214, 85), Size = new Size(75, 25) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(295, 85), Size = new Size(75, 25) };
                form.Controls.AddRange(new Control[] { label, textBox, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                return form.ShowDialog() == DialogResult.OK ? textBox.Text : null;
            }
        }
    }
}
