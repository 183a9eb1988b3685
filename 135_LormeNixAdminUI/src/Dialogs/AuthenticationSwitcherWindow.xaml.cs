/*
 * Dialog code-behind that keeps an injected view model as DataContext and returns the typed
 * password only when both password boxes match.
 */
using System.Security;
using System.Windows;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
    public partial class AuthenticationSwitcherWindow : Window, IAuthenticationSwitcherWindow
    {
        public AuthenticationSwitcherWindow()
        {
            InitializeComponent();
        }

        [Dependency]
        public AuthenticationSwitcherViewModel ViewModel
        {
            get
            {
                // Using "as" returns null instead of throwing when DataContext is not this view
                // model type.
                return DataContext as AuthenticationSwitcherViewModel;
            }

            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }

        public SecureString GivenPassword
        {
            get
            {
                // Two empty boxes count as matching, so an empty SecurePassword is returned; null
                // marks a mismatch.
                if (_passwordBox.Password == _passwordBoxConfirmation.Password)
                {
                    return _passwordBox.SecurePassword;
                }
                return null;
            }
        }
    }
}
