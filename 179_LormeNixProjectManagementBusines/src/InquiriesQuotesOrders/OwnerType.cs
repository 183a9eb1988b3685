namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Explicit 0 and 1 so stored owner values stay stable.
    /// </summary>
    public enum OwnerType
    {
        OrderTransaction = 0,
        Structure = 1
    }
}
