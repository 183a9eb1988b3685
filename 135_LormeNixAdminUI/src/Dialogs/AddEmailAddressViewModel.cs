/*
 * Collects a new email address in a dialog with the same close pattern as the other dialogs here.
 * OK validates and closes with true only when no broken rules are reported, and Cancel closes with
 * false without validating. It also implements IRegisteredEmails by exposing a caller-supplied
 * list of existing addresses through RegisteredEmails. Nothing in this class reads that list
 * itself.
 */
using LormeNix.Foundation.Validation;
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// View model class for the add new email address dialog
    /// </summary>
    public class AddEmailAddressViewModel : ValidatableViewModel, IRegisteredEmails
    {
        #region data members

        private string _emailAddress;
        /// <summary>
        /// Backs RegisteredEmails and stays null until a caller assigns it.
        /// </summary>
        private IEnumerable<string> _existingEmailAddresses;

        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;

        #endregion data members

        #region Constructors

        public AddEmailAddressViewModel()
        {

            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
        }

        #endregion Constructors

        #region Public Properties

        public string EmailAddress
        {
            get { return _emailAddress; }
            set { Set<string>(ref _emailAddress, value, "EmailAddress"); }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        #endregion Public Properties

        #region Private Methods

        private void OnOK(object parameter)
        {
            // i don't want to close if it's still invalid
            IList<BrokenRule> brokenRules = Validate();
            // A null list and an empty list both count as passing, so either closes the dialog
            // with a true result.
            if ((brokenRules != null) && (brokenRules.Count > 0))
            {
                return;
            }

            OnRequestClose(true);
        }

        private void OnCancel(object parameter)
        {
            OnRequestClose(false);
        }

        #endregion Private Methods

        public IEnumerable<string> RegisteredEmails 
        { 
            get
            {
                return _existingEmailAddresses;
            }
            // Assigns the field directly rather than going through Set as EmailAddress does.
            set
            {
                _existingEmailAddresses = value;
            }
        }
    } // class AddEmailAddressViewModel
}
