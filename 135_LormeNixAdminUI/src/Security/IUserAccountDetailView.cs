/*
 * User account detail view contract, exposing password and confirmation as SecureString, plus
 * reset and enabled state.
 */
using System.Security;
namespace LormeNix.Admin.UI.Security
{
    public interface IUserAccountDetailView
    {
        UserAccountDetailViewModel ViewModel { get; set; }
        SecureString Password { get; }
        SecureString ConfirmPassword { get; }
        void Reset();
        bool IsEnabled { get; set; }
    }
}
