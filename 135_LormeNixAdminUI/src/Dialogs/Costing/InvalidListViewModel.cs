/*
 * Backs a dialog that shows two messages and a list of invalid names, closing with true on OK and
 * false on Cancel. Initialize writes the fields without raising property change notifications, so
 * it needs to run before the view reads FirstMessage, SecondMessage and InvalidNames.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    /// <summary>
    /// InvalidListViewModel
    /// </summary>
    public class InvalidListViewModel : EmptyViewModel
    {
        // Fields
        private string _firstMessage;
        private string _secondMessage;
        /// <summary>
        /// The list passed to Initialize is stored by reference, not copied.
        /// </summary>
        private List<string> _invalidNames;

        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;

        // Properties
        public string FirstMessage
        {
            get { return _firstMessage; }
        }

        public string SecondMessage
        {
            get { return _secondMessage; }
        }

        public List<string> InvalidNames
        {
            get { return _invalidNames; }
        }

        #region ICommands

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        #endregion ICommands

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidListViewModel" /> class.
        /// </summary>
        public InvalidListViewModel()
        {
            _okCommand = new DelegateCommand(OnOK);
            _cancelCommand = new DelegateCommand(OnCancel);
        }

        #endregion Constructors

        #region Methods

        public virtual void Initialize(string firstMessage, string secondMessage, List<string> invalidNames)
        {
            _firstMessage = firstMessage;
            _secondMessage = secondMessage;
            _invalidNames = invalidNames;
        }

        private void OnOK()
        {
            // True tells the dialog's caller the user accepted.
            base.OnRequestClose(true);
        }

        private void OnCancel()
        {
            // False is passed explicitly, so a cancel is distinguishable from acceptance.
            base.OnRequestClose(false);
        }

        #endregion Methods
    }
}
