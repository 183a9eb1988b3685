/*
 * A transaction service priced like an item, with a settable tax flag.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductServices
{
    public interface IPriceableTransactionService : GeneralCostingPricingConfiguration.IPriceableItem
    {
        bool CanApplyTax { get; set; }
    }
}
