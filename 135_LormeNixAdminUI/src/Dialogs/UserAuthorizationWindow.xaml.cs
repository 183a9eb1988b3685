using System.Windows;
using LormeNix.Foundation.UI.Events;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// The user authorization dialog over its view model; its close request closes the window.
    /// </summary>
    public partial class UserAuthorizationWindow : Window
    {
        public UserAuthorizationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity injects the view model after construction.
        /// </summary>
        [Dependency]
        public UserAuthorizationViewModel ViewModel
        {
            get { return DataContext as UserAuthorizationViewModel; }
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
