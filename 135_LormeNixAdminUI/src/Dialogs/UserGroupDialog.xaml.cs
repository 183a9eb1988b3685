using System.Windows;
using LormeNix.Foundation.UI.Events;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The application group dialog; the view model's close request gives ShowDialog its result.
    /// </summary>
    public partial class UserGroupDialog : Window
    {
        public UserGroupDialog()
        {
            InitializeComponent();
        }

        public UserGroupViewModel ViewModel
        {
            get { return DataContext as UserGroupViewModel; }
            set
            {
                var current = ViewModel;
                if (current != null)
                {
                    current.RequestClose -= OnRequestClose;
                }
                DataContext = value;
                if (value != null)
                {
                    value.RequestClose += OnRequestClose;
                }
            }
        }

        private void OnRequestClose(object sender, RequestCloseEventArgs args)
        {
            DialogResult = args.DialogResult;
            Close();
        }
    }
}
