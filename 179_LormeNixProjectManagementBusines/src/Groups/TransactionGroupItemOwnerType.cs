/*
 * Owner kind of a transaction group item: Item 0, Service 1.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public enum TransactionGroupItemOwnerType
    {
        Item = 0,
        Service = 1
    }
}
