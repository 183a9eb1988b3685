namespace LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// The kind of an invoicing row: an order transaction's or a group's, as the invoicing DAC
    /// (part 117) tells them apart.
    /// </summary>
    public enum InvoicingType
    {
        TransactionInvoicing = 0,
        GroupInvoicing = 1
    }
}
