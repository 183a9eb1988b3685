/*
 * User filter values: registered users 0, Active Directory users 1, all users 2.
 */
namespace LormeNix.Admin.UI.Security
{
    public enum UserTypes
    {
        RegisteredUsers = 0,
        ActiveDirectoryUsers = 1,
        AllUsers = 2,
    }
}
