/*
 * Answers every message box request made through IMessageBoxService without showing any window,
 * and every method returns at once.
 */
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Controls;
using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Management.LoadTest
{
    public class LoadTestMessageBoxService : IMessageBoxService
    {
        /// <summary>
        /// Confirmation, question and both warning overloads return No whatever their arguments
        /// are.
        /// </summary>
        public MessageBoxEx.ResultValue ShowConfirmationMessage(string confirmationMessage)
        {
            return MessageBoxEx.ResultValue.No;
        }
        public void ShowErrorMessage(string mainMessage, IEnumerable<string> subMessages)
        {
            // Only the sub-messages reach the log, joined with CRLF and written at info level; a
            // null list writes an empty string.
            SuiteLogger.Instance.WriteInfo(string.Join("\r\n", subMessages ?? new string[0]));
        }
        /// <summary>
        /// Information messages are discarded.
        /// </summary>
        public void ShowInformationMessage(string informationMessage, Window owner = null)
        {
        }
        public MessageBoxEx.ResultValue ShowQuestionMessage(string questionMessage, Window owner = null, CheckItem checkItem = null)
        {
            return MessageBoxEx.ResultValue.No;
        }
        public MessageBoxEx.ResultValue ShowWarningMessage(string warningMessage)
        {
            return MessageBoxEx.ResultValue.No;
        }
        public MessageBoxEx.ResultValue ShowWarningMessage(string warningMessage, string question, MessageBoxEx.MessageBoxExButton buttons)
        {
            return MessageBoxEx.ResultValue.No;
        }
    }
}
