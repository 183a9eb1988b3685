using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Prism.Commands;
using System.Security;
using System.Windows.Input;
using LormeNix.Infrastructure.LogonComponent;

namespace LormeNix.Management.Common.UI.Dialogs
{
    /// <summary>
    /// Provides logic for the password reset view model.
    /// </summary>
    public class PasswordResetViewModel : SavableBaseViewModel
    {
        #region Fields

        /// <summary>
        /// Created and owned by this dialog; exposed only through the ICommand properties so
        /// callers cannot replace them.
        /// </summary>
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly User _userAccount;

        /// <summary>
        /// Held as SecureString and passed straight through to the reset call, so the plain text is
        /// never kept in a managed string here.
        /// </summary>
        private SecureString _newPassword;
        private SecureString _confirmationPassword;

        #endregion

        #region Constructors

        /// <summary>
        /// A dialog that resets the password of the user account; OK saves and closes it, Cancel
        /// closes it.
        /// </summary>
        public PasswordResetViewModel(ISavableViewModelDependencies dependencies, User user)
            : base(dependencies)
        {
            _userAccount = user;
            _okCommand = new DelegateCommand(SaveAndClose);
            _cancelCommand = new DelegateCommand(() => OnRequestClose(false));
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the password.
        /// Does not and never should execute any kind of validation at all on itself, at this level, so that we are able to control the overall behavior.
        /// </summary>
        public SecureString NewPassword
        {
            get
            {
                // No validation runs in these accessors; all checking is left to the reset call in
                // DoSave so the dialog controls when errors surface.
                return _newPassword;
            }

            set
            {
                _newPassword = value;
            }
        }

        /// <summary>
        /// Gets or sets the password.
        /// Does not and never should execute any kind of validation at all on itself, at this level, so that we are able to control the overall behavior.
        /// </summary>
        public SecureString ConfirmationPassword
        {
            get
            {
                return _confirmationPassword;
            }

            set
            {
                _confirmationPassword = value;
            }
        }

        /// <summary>
        /// Gets the user account to work with.
        /// </summary>
        public User UserAccount
        {
            get
            {
                return _userAccount;
            }
        }

        /// <summary>
        /// Gets the OKCommand, used by the save button to save and close the view.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                return _okCommand;
            }
        }

        /// <summary>
        /// Gets the CancelCommand, used by the cancel button to close out of the view without saving.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ensures that the error information is up-to-date before saving.
        /// </summary>
        /// <returns>
        /// An enumeration of broken rules.
        /// </returns>
        public override IList<BrokenRule> Validate()
        {
            // Just before validating, clear out a previous NonePasswordError, just so that we ensure, while always surfacing the error while it exists, that it is not contained divorced of whatever condition is triggering it.
            Validator.RemoveError("NonePasswordRule");
            // The NonePasswordRule error is cleared on every pass so it only ever reflects the
            // current state; base validation re-adds it while its condition still holds.
            return base.Validate();
        }

        /// <summary>
        /// Returns the model.
        /// </summary>
        /// <returns>
        /// The model.
        /// </returns>
        protected override object GetModel()
        {
            // The user account is the model tracked for saving, so the base class sees this
            // account as the saved object.
            return _userAccount;
        }

        /// <summary>
        /// Submits the default password reset command that performs the actual work and returns with this controls result info containing.
        /// </summary>
        /// <returns>This controls result info, possibly containing errors.</returns>
        protected override ResultInfo DoSave()
        {
            // Submit the default password reset command that performs the actual work.
            List<BrokenRule> errors = new List<BrokenRule>(Singleton<PasswordAPI>.Instance.ResetPassword(
                _userAccount.Id, 
                _newPassword,
                _confirmationPassword));

            // Any broken rule from the reset stops the base save and is returned as the result; an
            // empty list lets the base save run.
            return errors.Any() ? new ResultInfo(errors) : base.DoSave();
        }

        /// <summary>
        /// Performs actions after the save operation.
        /// </summary>
        /// <param name="resultInfo">The save result information.</param>
        protected override void PostSave(ResultInfo resultInfo)
        {
            // Base post-save handling runs first so the dialog's result state is settled before
            // the success message is shown.
            base.PostSave(resultInfo);

            // The success message appears only when the save had no errors, so a failed reset
            // shows the errors instead.
            if(!resultInfo.HasError)
            {
                // Notify the result was successful.
                MessageBoxEx.ShowInformationMessage(Resource.Password_HasBeenReset);
            }
        }

        #endregion
    }
}
