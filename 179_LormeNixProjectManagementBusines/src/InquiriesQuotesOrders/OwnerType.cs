namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    /// <summary>
    /// Explicit 0 and 1 so stored owner values stay stable.
    /// </summary>
    public enum OwnerType
    {
        OrderTransaction = 0,
        Structure = 1,
        // A delivery group, as the tracking point DAC (part 117) owns its items; appended.
        DeliveryGroup = 2,
        ComponentItem,
        InvoiceGroup,
        Item,
        Project,
        Set
    }
}
