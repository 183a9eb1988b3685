using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessLogic.GeneralCostingPricingConfiguration;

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

        /// <summary>
        /// The stored delivery cost pricing of the items (by their database ids), read by the
        /// pricing controller (part 180) through part 117's DAC.
        /// </summary>
        public IEnumerable<Pricing> GetItemDeliveryCost(long[] itemDbIds)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<Pricing>, Pricing>(
                PricingBC.CustomFunction.GetItemDeliveryCost, itemDbIds);
        }
    }
}
