using System.Windows.Forms;
using MessageButtons = Daldaren.Shared.CommandStep.MessageSettings.MessageButtons;
using MessageForm = Daldaren.Shared.CommandStep.MessageSettings.MessageForm;

namespace Daldaren.Shared.DisplayProperties
{
    public static partial class DisplayPropertiesBaseMessaging
    {
        /// <summary>
        /// Shows the message in the form asked for (a message box; the other forms show as one
        /// too) with the buttons asked for, the default button the one given (Yes, No, OK or
        /// Cancel; another leaves the first), and returns the one chosen, as the shorter form does
        /// (part 020's property grid form asks whether to drop its changes).
        /// </summary>
        public static MessageButtons ShowMessage(WarningProperties.PriorityLevel level, string text, string caption, MessageButtons buttons, MessageForm form, string messageId, MessageButtons defaultButton)
        {
            MessageBoxButtons boxButtons;
            if (buttons == MessageButtons.YesNo)
                boxButtons = MessageBoxButtons.YesNo;
            else if (buttons == MessageButtons.YesNoCancel)
                boxButtons = MessageBoxButtons.YesNoCancel;
            else if (buttons == MessageButtons.ShowOKCancel)
                boxButtons = MessageBoxButtons.OKCancel;
            else
                boxButtons = MessageBoxButtons.OK;

            MessageBoxDefaultButton boxDefault = MessageBoxDefaultButton.Button1;
            if ((defaultButton == MessageButtons.No && boxButtons != MessageBoxButtons.OK)
                || (defaultButton == MessageButtons.Cancel && boxButtons == MessageBoxButtons.OKCancel))
                boxDefault = MessageBoxDefaultButton.Button2;
            else if (defaultButton == MessageButtons.Cancel && boxButtons == MessageBoxButtons.YesNoCancel)
                boxDefault = MessageBoxDefaultButton.Button3;

            DialogResult result = MessageBox.Show(text, caption, boxButtons, MessageBoxIcon.Warning, boxDefault);
            switch (result)
            {
                case DialogResult.Yes:
                    return MessageButtons.Yes;
                case DialogResult.No:
                    return MessageButtons.No;
                case DialogResult.OK:
                    return MessageButtons.OK;
                default:
                    return MessageButtons.Cancel;
            }
        }
    }
}
