/*
 * Byte-sized enum of ways to map custom users to Active Directory accounts, with zero as Invalid.
 */
namespace LormeNix.Admin.UI.Dialogs
{
    public enum CustomToActiveDirectoryMappingMethod : byte
    {
        Invalid = 0,
        None = 1,
        LastName = 2,
        UserID = 3
    };
}
