/*
 * Password check contract, with a flag saying whether the user table is used.
 */
namespace LormeNix.Infrastructure.LogonComponent.Mi2000Password
{
    public interface IUserTablePassword
    {
        bool UseUserTable();
        bool VerifyPassword(string password);
    }
}
