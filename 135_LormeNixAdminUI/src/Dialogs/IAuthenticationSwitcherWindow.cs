/*
 * Dialog contract for switching authentication; it exposes the entered password only as a
 * read-only SecureString.
 */
using System.Security;
using System.Windows;

namespace LormeNix.Admin.UI.Dialogs
{
    public interface IAuthenticationSwitcherWindow
    {
        AuthenticationSwitcherViewModel ViewModel { get; set; }
        SecureString GivenPassword { get; }

        Window Owner { set; get; }
        bool? ShowDialog();
    }
}
