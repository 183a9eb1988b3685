using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;
using MessageForm = Daldaren.Shared.CommandStep.MessageSettings.MessageForm;

namespace Daldaren.Shared.DisplayProperties
{
    public static partial class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Shows the message in the form asked for (part 020's file commands ask for a message box;
        /// the other forms show as one too) with the buttons asked for, and returns the one chosen,
        /// as the shorter form does.
        /// </summary>
        public static MessageButtons ShowMessage(WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, MessageForm form, string messageId)
        {
            return ShowMessage(level, text, caption, buttons, messageId);
        }
    }
}
