/*
 * Code-behind and view model for a modal OK/Cancel dialog. The window exposes its DataContext as a
 * typed ViewModel. The view model holds the title and content text and two commands that set the
 * window's DialogResult and close it.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Interaction logic for ConfirmationDialog.xaml
    /// </summary>
    public partial class ConfirmationDialog : Window
    {
        public ConfirmationDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A typed wrapper over DataContext: reading it returns null when the DataContext is not a
        /// ConfirmationDialogViewModel.
        /// </summary>
        public ConfirmationDialogViewModel ViewModel
        {
            get => DataContext as ConfirmationDialogViewModel;
            set => DataContext = value;
        }
    }

    /// <summary>
    /// View Model class for ConfirmationDialog.
    /// </summary>
    public class ConfirmationDialogViewModel : EmptyViewModel
    {
        private string _content = string.Empty;
        private string _titleText = string.Empty;
        private readonly DelegateCommand<object> _okCommand;
        private readonly DelegateCommand<object> _cancelCommand;

        public ConfirmationDialogViewModel()
        {
            _okCommand = new DelegateCommand<object>(OnOk);
            _cancelCommand = new DelegateCommand<object>(OnCancel);
        }

        public string Content
        {
            get => _content;
            // A null value is stored as an empty string, so bindings never receive null.
            set => Set(ref _content, value ?? string.Empty);
        }

        public string TitleText
        {
            get => _titleText;
            set => Set(ref _titleText, value ?? string.Empty);
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        /// <summary>
        /// Expects the dialog window as the command parameter; it sets DialogResult to true and
        /// then closes the window.
        /// </summary>
        private void OnOk(object parameter)
        {
            var window = parameter as Window;
            window.DialogResult = true;
            window.Close();
        }

        /// <summary>
        /// Same as OnOk, but sets DialogResult to false.
        /// </summary>
        private void OnCancel(object parameter)
        {
            var window = parameter as Window;
            window.DialogResult = false;
            window.Close();
        }
    }
}
