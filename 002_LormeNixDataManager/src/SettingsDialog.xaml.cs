using System.Windows;
using System.Windows.Input;
using Prism.Commands;

namespace LormeNix.DataManager
{
    /// <summary>
    /// The Data Manager's settings: the mail server and sender of the scheduled tasks' notices.
    /// </summary>
    public partial class SettingsDialog : Window
    {
        public SettingsDialog()
        {
            InitializeComponent();
        }

        public SettingsViewModel ViewModel
        {
            get => DataContext as SettingsViewModel;
            set => DataContext = value;
        }
    }

    /// <summary>
    /// Edits a copy of the settings; OK saves it and closes.
    /// </summary>
    public class SettingsViewModel
    {
        public SettingsViewModel()
        {
            OkCommand = new DelegateCommand<object>(OnOk);
        }

        public DataManagerSettings Settings { get; } = DataManagerSettings.Get();

        public ICommand OkCommand { get; }

        private void OnOk(object parameter)
        {
            DataManagerSettings.Save(Settings);
            var window = (Window)parameter;
            window.DialogResult = true;
            window.Close();
        }
    }
}
