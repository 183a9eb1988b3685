using LormeNix.Foundation.UI.Controls;
using System.Collections.Generic;
using System.Windows;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// Abstraction for a service that enables view models to show message boxes.
    /// </summary>
    /// <remarks>
    /// This is probably superior to using the Messager (i.e., Publish/Subscribe) pattern because we don't actually
    /// get a return value from a notification in Publish/Subscribe, so if we call it while we are in the middle of
    /// saving, etc., bad things will happen. With this we get a return value and can prevent things from happening.
    /// </remarks>
    public interface IMessageBoxService
    {
        /// <summary>
        /// An empty sub-message sequence leaves only the main message to show; so does none.
        /// </summary>
        void ShowErrorMessage(string mainMessage, IEnumerable<string> subMessages = null);
        /// <summary>
        /// Callers should compare the returned value against the expected button rather than assume
        /// a yes/no pair.
        /// </summary>
        ResultValue ShowConfirmationMessage(string confirmationMessage);
        /// <summary>
        /// A null owner leaves the choice of parent window to the implementation.
        /// </summary>
        void ShowInformationMessage(string informationMessage, Window owner = null);
        /// <summary>
        /// The optional check item carries the check box text and receives its state after the
        /// dialog closes.
        /// </summary>
        ResultValue ShowQuestionMessage(string questionMessage, Window owner = null, CheckItem checkItem = null);
        /// <summary>
        /// Shows a warning with no question; the overload below adds a question and a caller-chosen
        /// set of buttons.
        /// </summary>
        ResultValue ShowWarningMessage(string warningMessage);
        /// <summary>
        /// Only the buttons passed here can be returned, so callers should handle every value those
        /// buttons allow. Without buttons the warning offers OK and Cancel, as MessageBoxEx's does.
        /// </summary>
        ResultValue ShowWarningMessage(string warningMessage, string question, MessageBoxExButton buttons = MessageBoxExButton.OKCancel);
    }
}
