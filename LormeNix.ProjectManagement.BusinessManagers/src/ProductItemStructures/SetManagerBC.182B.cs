using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The set manager's members the projects screens (part 182) call: the sets under sets, and a
    /// new set made for a structure or a set of one.
    /// </summary>
    public partial class SetManagerBC
    {
        /// <summary>
        /// The sets given with all their sub sets, at every depth (each set before its sub sets).
        /// </summary>
        public IEnumerable<Set> GetSets(IEnumerable<Set> sets)
        {
            var result = new List<Set>();
            foreach (Set set in sets ?? Enumerable.Empty<Set>())
            {
                result.Add(set);
                result.AddRange(GetSets(set.SubSets));
            }

            return result;
        }

        /// <summary>
        /// A new set of the type given under its parent: the structure itself (the parent id is the
        /// structure's), else a set of the structure. Its pricing is a new set pricing of the
        /// pricing engine. The caller adds it to its parent.
        /// </summary>
        public Set CreateSet(string name, Guid parentId, Guid structureId, Guid orderTransactionId, long structureDbId, long orderTransactionDbId, Guid setTypeId, IPricingEngine pricingEngine)
        {
            var set = new Set
            {
                Name = name,
                StructureId = structureId,
                StructureDbId = structureDbId,
                OrderTransactionId = orderTransactionId,
                OrderTransactionDbId = orderTransactionDbId,
                SetTypeId = setTypeId,
            };

            if (parentId != structureId)
            {
                set.SetParentId = parentId;
            }

            if (pricingEngine != null)
            {
                set.GetPricings().Add(pricingEngine.CreatePricing(set.Id, PricingOwnerType.Set));
            }

            return set;
        }
    }
}
