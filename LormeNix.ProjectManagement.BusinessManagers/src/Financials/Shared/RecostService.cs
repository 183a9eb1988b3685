using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// Recosts the selected structures (the structures overview makes one through a factory that
    /// hands it the material cost substitutor; the load test makes its own). It stands in the
    /// namespace its three callers (182's structures overview and shell configurator, 075's load
    /// test method manager) all import.
    /// </summary>
    public class RecostService
    {
        /// <summary>
        /// Recosts a whole transaction under another labour cost scheme (the load test's recost):
        /// each structure takes the scheme, its items are costed and priced again by the engine
        /// (margins and manual adjustments kept), and the structures' pricing is summed up to the
        /// transaction. The caller saves the transaction.
        /// </summary>
        public void RecostTransaction(OrderTransaction transaction, Guid laborCostSchemeId, LormeNix.ProjectManagement.BusinessManagers.Financials.IPricingEngine pricingEngine)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }
            if (pricingEngine == null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }

            var items = new List<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Item>();
            foreach (var structure in transaction.Structures)
            {
                structure.LaborCostSchemeId = laborCostSchemeId;
                items.AddRange(structure.Items);
            }

            pricingEngine.CalculatePriceOnRecost(new LormeNix.ProjectManagement.BusinessManagers.Financials.MaterialCostInitializer(), items,
                new RecostPriceSettingsArgs(),
                LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.RecostMethod.RecalculateCostAndSellingPrice,
                LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration.RecostOptions.None,
                null, new[] { transaction }, false, null);
            LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance
                .GetManagerBC<LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders.OrderTransactionManagerBC, OrderTransaction>()
                .SetTotalPriceForStructureRecost(pricingEngine, transaction);
        }
    }
}
