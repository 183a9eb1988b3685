using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// The manager controller of pricing records.
    /// </summary>
    public partial class PriceManagerBC : ChildEntityManagerBC<Pricing, PriceManagerBC>
    {
        protected override bool Realize(Pricing entity)
        {
            return true;
        }
    }
}
