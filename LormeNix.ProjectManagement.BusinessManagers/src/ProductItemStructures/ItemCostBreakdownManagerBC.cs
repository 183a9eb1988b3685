using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of item cost breakdowns.
    /// </summary>
    public class ItemCostBreakdownManagerBC : RootEntityManagerBC<ItemCostBreakdown, ItemCostBreakdownManagerBC>
    {
        protected override bool Realize(ItemCostBreakdown entity)
        {
            return true;
        }

        /// <summary>
        /// For each item database id, the work units of each labor work type, read by the item cost
        /// breakdown controller.
        /// </summary>
        public Dictionary<long, Dictionary<Guid, decimal?>> GetItemCostBreakdownWorkUnitTotalsByItemsID(IEnumerable<long> itemIds)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<Dictionary<long, Dictionary<Guid, decimal?>>, ItemCostBreakdown>(
                ItemCostBreakdownBC.CustomFunction.GetItemCostBreakdownWorkUnitTotalsByItemID, itemIds);
        }
    }
}
