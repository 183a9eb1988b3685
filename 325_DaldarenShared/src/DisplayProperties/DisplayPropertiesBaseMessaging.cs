using System.Windows.Forms;
using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A warning's weight.
    /// </summary>
    public class WarningProperties
    {
        public enum PriorityLevel
        {
            High
        }
    }

    /// <summary>
    /// Messages that display properties show the user.
    /// </summary>
    public static class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Shows the message with the buttons asked for and returns the one chosen (OK when the
        /// message shows OK alone).
        /// </summary>
        public static MessageButtons ShowMessage(WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, string messageId)
        {
            MessageBoxButtons boxButtons = buttons == MessageButtons.ShowOKCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            DialogResult result = MessageBox.Show(text, caption, boxButtons, MessageBoxIcon.Warning);
            return result == DialogResult.OK ? MessageButtons.OK : MessageButtons.Cancel;
        }
    }
}
