namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The profit figures of an order transaction's pricing, as its pricing tab shows them.
    /// </summary>
    public class PricingProfitResults
    {
    }
}
