/*
 * Backs an authentication switch dialog. It holds the window it was created with, exposes
 * localized password prompts and three password option flags, and closes with a true result from
 * the OK command once the window reports a password. The view is fixed at construction and read
 * through View by DoOk, so the window must exist before the command runs.
 */
using System.Windows.Input;

using Prism.Commands;

using LormeNix.Administration.Resources;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Properties;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.Dialogs
{
    public class AuthenticationSwitcherViewModel
        : EmptyViewModel,
          IViewAware<IAuthenticationSwitcherWindow>,
          IViewModel
    {
        private readonly IAuthenticationSwitcherWindow _view;
        /// <summary>
        /// Starts true, so the user-name password option is on until a binding or caller changes
        /// it.
        /// </summary>
        private bool _isPasswordUserName = true;
        private ICommand _okCommand;
        private bool _isPasswordSpecified;
        private bool _isPasswordChangedAtLogin;

        #region Public Properties
        public IAuthenticationSwitcherWindow View
        {
            get { return _view; }
        }

        public string EnterPasswordPrompt
        {
            get{return Resource.Security_EnterPassword;}
        }

        public string VerifyPasswordPrompt
        {
            get { return Resource.Security_VerifyPassword; }
        }

        #region Constructors
        public AuthenticationSwitcherViewModel(IAuthenticationSwitcherWindow view)
        {
            _view = view;
            _okCommand = new DelegateCommand<object>(DoOk);
        }

        #endregion

        #region "Private Methods"
        /// <summary>
        /// Does nothing when no view was supplied. Otherwise a non-null GivenPassword closes the
        /// dialog with true, and a null one keeps it open and shows an error message.
        /// </summary>
        private void DoOk(object param)
        {
            if (View != null)
            {
                if (View.GivenPassword != null)
                {
                    OnRequestClose(true);
                }
                else
                {
                    MessageBoxEx.ShowErrorMessage(Foundation.UI.Properties.Resources.Security_Password_ConfirmPasswordIncorrect);
                }
            }
        }
        #endregion
        #endregion
        
        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        /// <summary>
        /// These three flags are plain fields whose setters raise no change notification, so a view
        /// bound to them won't see changes made from code.
        /// </summary>
        public bool IsPasswordUserName
        {
            get { return _isPasswordUserName; }
            set { _isPasswordUserName = value; }
        }

        public bool IsPasswordSpecified
        {
            get { return _isPasswordSpecified; }
            set { _isPasswordSpecified = value; }
        }

        public bool IsPasswordChangedAtLogin
        {
            get { return _isPasswordChangedAtLogin; }
            set { _isPasswordChangedAtLogin = value; }
        }
    }
}
