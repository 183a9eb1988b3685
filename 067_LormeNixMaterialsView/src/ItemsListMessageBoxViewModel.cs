/*
 * Supplies a list dialog with its message, window title, optional second message, a view of items
 * and OK/Cancel commands. OK and Cancel both ask the base view model to close, passing true and
 * false respectively.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// UI view model for ItemsListMessageBox.
    /// </summary>
    public class ItemsListMessageBoxViewModel : EmptyViewModel
    {
        private readonly string _message, _title;

        // Added second message
        private readonly string _secondMessage;
        /// <summary>
        /// Defaults to Hidden unless a caller passes another Visibility.
        /// </summary>
        private readonly Visibility _showCancel;
        public string Message
        {
            get { return _message; }
        }
        public string WindowTitle
        {
            get { return _title; }
        }

        public string SecondMessage
        {
            get { return _secondMessage; }
        }

        public Visibility ShowCancel
        {
            get { return _showCancel; }
        }

        public ListCollectionView ItemValuesView
        {
            get;
            private set;
        }

        private readonly DelegateCommand _okCommand;

        private readonly DelegateCommand _cancelCommand;

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// This overload never creates the Cancel command, so CancelCommand returns null when only
        /// this constructor runs.
        /// </summary>
        public ItemsListMessageBoxViewModel(ListCollectionView items, string message, string windowTitle, Visibility showCancel = Visibility.Hidden)
        {
            _message = message;
            _title = windowTitle;
            ItemValuesView = items;
            _okCommand = new DelegateCommand(OnOK);
            _showCancel = showCancel;
        }

        /// <summary>
        /// Chains to the four-argument constructor first, then adds the second message and the
        /// Cancel command.
        /// </summary>
        public ItemsListMessageBoxViewModel(ListCollectionView items, string message, string windowTitle, string secondMessage, Visibility showCancel)
            : this(items, message, windowTitle, showCancel)
        {
            _secondMessage = secondMessage;
            _cancelCommand = new DelegateCommand(OnCancel);
        }

        private void OnOK()
        {
            // The argument true tells the closing logic the dialog was accepted; OnCancel passes
            // false.
            OnRequestClose(true);
        }

        private void OnCancel()
        {
            OnRequestClose(false);
        }
    }
}
