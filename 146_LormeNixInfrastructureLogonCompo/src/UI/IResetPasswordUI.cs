/*
 * Shows a reset-password dialog and returns the new password as a SecureString.
 */
using System.Security;
namespace LormeNix.Infrastructure.LogonComponent.UI
{
    public interface IResetPasswordUI
    {
        bool ShowResetPasswordDialog(out SecureString newPassword);
    }
}
