using System;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Asks for the password of the account a scheduled task runs as; OK registers the task with it
    /// and closes only when that succeeds.
    /// </summary>
    public partial class PasswordPromptDialog : Window
    {
        public PasswordPromptDialog()
        {
            InitializeComponent();
        }

        public PasswordPromptViewModel ViewModel
        {
            get => DataContext as PasswordPromptViewModel;
            set => DataContext = value;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Password = _password.Password;
        }
    }

    /// <summary>
    /// The account and password of a scheduled task; ExecuteMethod does the work OK asks for.
    /// </summary>
    public class PasswordPromptViewModel : ValidatableViewModel
    {
        private string _userId;
        private readonly DelegateCommand<object> _okCommand;

        public PasswordPromptViewModel(string userId)
        {
            _userId = userId;
            _okCommand = new DelegateCommand<object>(OnOk);
        }

        public string UserId
        {
            get => _userId;
            set => Set(ref _userId, value);
        }

        public string Password { get; set; }

        public Func<bool> ExecuteMethod { get; set; }

        public ICommand OkCommand => _okCommand;

        private void OnOk(object parameter)
        {
            if (ExecuteMethod == null || ExecuteMethod())
            {
                var window = (Window)parameter;
                window.DialogResult = true;
                window.Close();
            }
        }
    }
}
