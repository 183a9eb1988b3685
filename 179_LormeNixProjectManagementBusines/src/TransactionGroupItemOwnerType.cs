namespace LormeNix.ProjectManagement.BusinessEntities
{
    /// <summary>
    /// What a group item points at, as the suite's files name the values.
    /// </summary>
    public enum TransactionGroupItemOwnerType
    {
        None,
        Item,
        Set,
        ShipTo,
        Variant
    }
}
