/*
 * Wraps MessageBoxEx with preset calls for confirmation, error, information, question and warning
 * boxes. Each preset supplies the resource title, empty hyperlink texts, and its own button set
 * and system icon. Every public method funnels into the private ShowMessage, which picks the
 * active window as owner when the caller gives none and returns what the box reports. Only the
 * information and question variants let callers pass an owner, and only the question variant
 * passes a check item.
 */
using System.Collections;
using System.Drawing;
using LormeNix.Foundation.UI.Controls;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// This class provides UI message boxes for the suite UI.
    /// </summary>
    public class MessageBoxService : DialogService, IMessageBoxService
    {
        #region Info message box

        public ResultValue ShowConfirmationMessage(string confirmationMessage)
        {
            // Yes/No buttons here, whereas ShowQuestionMessage offers OK/Cancel with the same
            // question icon.
            return ShowMessage(
                confirmationMessage,
                Resource.MessageBox_Title,
                string.Empty,
                null,
                MessageBoxExButton.YesNo,
                SystemIcons.Question,
                string.Empty,
                string.Empty);
        }

        /// <summary>
        /// Displays a messagebox with a message. 
        /// </summary>
        public void ShowErrorMessage(string mainMessage, System.Collections.Generic.IEnumerable<string> subMessages)
        {
           // This is the only preset that forwards sub-messages; the box's result is discarded, as
           // only an OK button is shown.
           ShowMessage(
                mainMessage,
                Resource.MessageBox_Title, 
                string.Empty,
                subMessages,
                MessageBoxExButton.OK,
                SystemIcons.Error,
                string.Empty,
                string.Empty);
        }

        public void ShowInformationMessage(string informationMessage, System.Windows.Window owner = null)
        {
            ShowMessage(
             informationMessage,
             Resource.MessageBox_Title,
             string.Empty,
             null,
             MessageBoxExButton.OK,
             SystemIcons.Information,
             string.Empty,
             string.Empty,
			 owner);
        }

        /// <summary>
        /// checkItem is handed through unchanged to MessageBoxEx; null means no check item is
        /// given.
        /// </summary>
        public ResultValue ShowQuestionMessage(string questionMessage, System.Windows.Window owner = null, CheckItem checkItem = null)
        {
            return ShowMessage(
                questionMessage,
                Resource.MessageBox_Title,
                string.Empty,
                null,
                MessageBoxExButton.OKCancel,
                SystemIcons.Question,
                string.Empty,
                string.Empty,
                owner,
                checkItem);
        }
        #endregion

        #region Warning message box

        /// <summary>
        /// Displays a messagebox with a warning message.
        /// </summary>		
        public ResultValue ShowWarningMessage(string warningMessage)
        {
            return ShowMessage(
                warningMessage,
                Resource.MessageBox_Title,
                string.Empty,
                null,
                MessageBoxExButton.OKCancel,
                SystemIcons.Warning,
                string.Empty,
                string.Empty);
        }

        public ResultValue ShowWarningMessage(string warningMessage,string question,MessageBoxExButton buttons)
        {
            // Unlike the one-argument overload, the caller picks the buttons and supplies question
            // text, which the other presets leave empty.
            return ShowMessage(
                warningMessage,
                Resource.MessageBox_Title,
                question,
                null,
                buttons,
                SystemIcons.Warning,
                string.Empty,
                string.Empty);
        }

        private ResultValue ShowMessage(
            string mainMessage,
            string title,
            string question,
            IEnumerable subMessages,
            MessageBoxExButton buttons,
            Icon icon,
            string hyperlinkDisplayText,
            string hyperlinkNavigatePath,
             System.Windows.Window owner = null,
            CheckItem checkItem = null)
        {
            // An explicit owner wins; otherwise the owner comes from the inherited
            // FindActiveWindow.
            owner = owner ?? this.FindActiveWindow();

            return MessageBoxEx.ShowMessage(
                mainMessage,
                title,
                question,
                subMessages,
                buttons,
                icon,
                hyperlinkDisplayText,
                hyperlinkNavigatePath, owner, checkItem);
        }

        #endregion
    }
}
