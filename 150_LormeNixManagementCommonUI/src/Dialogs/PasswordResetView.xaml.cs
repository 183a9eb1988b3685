/*
 * Dialog window for resetting a password, whose view model is injected through the ViewModel
 * property and kept as the DataContext. Each PasswordBox change copies that box's SecurePassword
 * into the view model by hand, rather than through a XAML binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LormeNix.Management.Common.UI.LogonManagement;


namespace LormeNix.Management.Common.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for PasswordResetView.xaml
    /// </summary>
    public partial class PasswordResetView : Window
    {

        public PasswordResetView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity fills this through property injection. The getter casts DataContext, so any other
        /// non-null type there throws.
        /// </summary>
        [Unity.Dependency]
        public PasswordResetViewModel ViewModel
        {
            get
            {
                return (PasswordResetViewModel)this.DataContext;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #region PasswordBox
        private void txtNewPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Runs on every keystroke and throws if no view model has been injected yet.
            ViewModel.NewPassword = txtNewPassword.SecurePassword;
        }

        private void txtConfirmPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.ConfirmationPassword = txtConfirmPassword.SecurePassword;
        }
        #endregion
    }
}
