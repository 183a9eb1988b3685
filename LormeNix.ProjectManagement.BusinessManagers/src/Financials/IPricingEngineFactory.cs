using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
    /// <summary>
    /// Makes the pricing engines (<see cref="IPricingEngine"/>) with which transactions are
    /// priced; the projects shell (part 182) registers one factory for the shell.
    /// </summary>
    public partial interface IPricingEngineFactory
    {
        /// <summary>
        /// The pricing engine that prices the given order transaction.
        /// </summary>
        IPricingEngine CreatePricingEngine(OrderTransaction orderTransaction);
    }
}
