using System.Windows.Forms;
using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A warning's weight.
    /// </summary>
    public partial class WarningProperties
    {
        public enum PriorityLevel
        {
            High,
            YesNo,
            Medium,
            // The weights part 190's messages give.
            Low,
            Caution,
            Error,
            Critical,
            // A warning (parts 020, 113).
            Warning,
            // Part 332's weight of a plain message.
            Message = Warning + 1,
            // Part 204's weight between medium and high (a question about a collision).
            MediumHigh = Message + 1,
            // Part 020's weight of a message that asks the user (closing a job, a failed view).
            Question = MediumHigh + 1,
            // Part 020's weight of a notice: a question the user should read before going on
            // (resetting the bill of materials' groups).
            Notice = Question + 1,
            // Part 324's dado cut handler: a routine warning (an edit undone).
            WarningRoutine = Warning,
        }
    }

    /// <summary>
    /// Messages that display properties show the user.
    /// </summary>
    public static partial class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Shows the message with the buttons asked for and returns the one chosen (OK when the
        /// message shows OK alone; Yes or No for YesNo; Yes, No or Cancel for YesNoCancel).
        /// </summary>
        public static MessageButtons ShowMessage(WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, string messageId)
        {
            if (buttons == MessageButtons.YesNo)
                return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes ? MessageButtons.Yes : MessageButtons.No;
            if (buttons == MessageButtons.YesNoCancel)
            {
                DialogResult answer = MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                return answer == DialogResult.Yes ? MessageButtons.Yes : answer == DialogResult.No ? MessageButtons.No : MessageButtons.Cancel;
            }
            MessageBoxButtons boxButtons = buttons == MessageButtons.ShowOKCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            DialogResult result = MessageBox.Show(text, caption, boxButtons, MessageBoxIcon.Warning);
            return result == DialogResult.OK ? MessageButtons.OK : MessageButtons.Cancel;
        }
    }
}
