/*
 * Enumerates change kinds: Added 0, Updated 1, Deleted 2, ValidateForDelete 6.
 */
namespace LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration
{
    public enum ChangeType
    {
        Added,
        Updated, 
        Deleted,
        ValidateForDelete = 6,
    }
}
