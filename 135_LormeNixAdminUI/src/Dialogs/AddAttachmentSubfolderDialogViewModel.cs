/*
 * Collects an attachment subfolder name in a dialog and closes it through the base view model. OK
 * first runs validation and closes with true only when no broken rules come back, while Cancel
 * closes with false without validating. The entered text is held in AttachmentSubfolder for the
 * caller to read once the dialog reports a true result.
 */
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using Prism.Commands;
using System.Collections.Generic;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// View model class for the add attachment subfolder dialog
    /// </summary>
    public class AddAttachmentSubfolderDialogViewModel : ValidatableViewModel
    {
        #region data members

        private string _attachmentSubfolder;

        private readonly ICommand _okCommand;
        private readonly ICommand _cancelCommand;

        #endregion data members

        #region Constructors

        public AddAttachmentSubfolderDialogViewModel()
        {

            _okCommand = new DelegateCommand<object>(OnOK);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
        }

        #endregion Constructors

        #region Public Properties

        public string AttachmentSubfolder
        {
            get { return _attachmentSubfolder; }
            // The name string handed to Set must match the property name, so renaming one means
            // updating the other.
            set { Set<string>(ref _attachmentSubfolder, value, "AttachmentSubfolder"); }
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
            // A null result and an empty list are both treated as valid, so either one lets the
            // dialog close with true.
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
    } // class AddAttachmentSubfolderDialogViewModel
}
