using System;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.LogonComponent;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Asks for a user name and password before an organization is deleted in secured mode. OK
    /// is the result only when the logon component accepts the credentials.
    /// </summary>
    public class UserAuthorizationViewModel : EmptyViewModel
    {
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        public UserAuthorizationViewModel()
        {
            _okCommand = new DelegateCommand(OnOk);
            _cancelCommand = new DelegateCommand(OnCancel);
            MessageResult = MessageBoxResult.Cancel;
        }

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Cancel until the credentials are accepted, so a window closed otherwise refuses.
        /// </summary>
        public MessageBoxResult MessageResult { get; private set; }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        private void OnOk()
        {
            Guid userId;
            string validationMessage;
            bool passwordExpired;
            if (LogonAPI.Instance.ValidateCredentials(UserName, Password, out userId, out validationMessage, out passwordExpired))
            {
                MessageResult = MessageBoxResult.OK;
                OnRequestClose(true);
            }
            else
            {
                MessageBoxEx.ShowErrorMessage(validationMessage);
            }
        }

        private void OnCancel()
        {
            MessageResult = MessageBoxResult.Cancel;
            OnRequestClose(false);
        }
    }
}
