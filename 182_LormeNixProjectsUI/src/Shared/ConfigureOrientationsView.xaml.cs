using System.Windows;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Projects.UI.Shared
{
    /// <summary>
    /// The orientation setup dialog. Its view model closes it: the dialog result is the one the
    /// view model asks to close with (true once the definitions are saved, false when closed).
    /// </summary>
    public partial class ConfigureOrientationsView : Window
    {
        public ConfigureOrientationsView()
        {
            InitializeComponent();
        }

        public ConfigureOrientationsViewModel ViewModel
        {
            get => DataContext as ConfigureOrientationsViewModel;
            set
            {
                if (DataContext is ConfigureOrientationsViewModel old)
                {
                    old.RequestClose -= ViewModel_RequestClose;
                }

                DataContext = value;
                if (value != null)
                {
                    value.RequestClose += ViewModel_RequestClose;
                }
            }
        }

        private void ViewModel_RequestClose(object sender, RequestCloseEventArgs e)
        {
            // Setting a result closes the modal dialog; with none it is closed as cancelled.
            if (e.DialogResult.HasValue)
            {
                DialogResult = e.DialogResult;
            }
            else
            {
                Close();
            }
        }
    }
}
