using System.Windows.Forms;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// The questions a wood wall asks the user (part 204's wall, before it deletes the critical
    /// studs a trim leaves in the way): shown as the display settings show their messages, the
    /// answer given as a dialog result, OK when the user agreed (Yes or OK), Cancel otherwise.
    /// </summary>
    public static class WoodWallMessaging
    {
        public static DialogResult ShowMessage(WarningProperties.PriorityLevel level, string title, string message, CommandStep.MessageSettings.MessageButtons buttons, string messageId)
        {
            CommandStep.MessageSettings.MessageButtons chosen = DisplayPropertiesBaseMessaging.ShowMessage(level, message, title, buttons, messageId);
            return chosen == CommandStep.MessageSettings.MessageButtons.Yes || chosen == CommandStep.MessageSettings.MessageButtons.OK
                ? DialogResult.OK
                : DialogResult.Cancel;
        }
    }
}
