using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The sets and packages that the projects shell's model import (part 182) creates for the
    /// model's groups and levels, and the look-ups it makes over a structure's sets.
    /// </summary>
    public partial class SetManagerBC
    {
        /// <summary>
        /// A new set named setName in the structure (parentId the structure's id) or under the set
        /// parentId, of the set type setTypeId, with a new pricing from the pricing engine. The
        /// caller adds it to its parent's sets.
        /// </summary>
        public Set CreateSet(string setName, Guid parentId, Guid structureId, Guid transactionId, long structureDbId, long transactionDbId,
            Guid setTypeId, IPricingEngine pricingEngine)
        {
            return FillNewSet(new Set(), setName, parentId, structureId, transactionId, structureDbId, transactionDbId, setTypeId, pricingEngine);
        }

        /// <summary>
        /// A new package (a set of a package type) named packageName, made as CreateSet makes a set.
        /// </summary>
        public Package CreatePackage(string packageName, Guid parentId, Guid structureId, Guid transactionId, long structureDbId, long transactionDbId,
            Guid packageTypeId, IPricingEngine pricingEngine)
        {
            return (Package)FillNewSet(new Package(), packageName, parentId, structureId, transactionId, structureDbId, transactionDbId, packageTypeId, pricingEngine);
        }

        /// <summary>
        /// The ids of the active package types (the application selection list's package types).
        /// </summary>
        public IEnumerable<Guid> GetPackageTypeIds()
        {
            return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.PackageType)
                .Select(x => x.Id)
                .ToList();
        }

        /// <summary>
        /// The sets and all their sub-sets, each set before its sub-sets.
        /// </summary>
        public IEnumerable<Set> GetSets(IEnumerable<Set> sets)
        {
            List<Set> allSets = new List<Set>();
            if (sets == null)
            {
                return allSets;
            }

            foreach (Set set in sets)
            {
                allSets.Add(set);
                allSets.AddRange(GetSets(set.SubSets));
            }

            return allSets;
        }

        private static Set FillNewSet(Set set, string setName, Guid parentId, Guid structureId, Guid transactionId, long structureDbId, long transactionDbId,
            Guid setTypeId, IPricingEngine pricingEngine)
        {
            if (pricingEngine == null)
            {
                throw new ArgumentNullException(nameof(pricingEngine));
            }

            set.Name = setName;
            set.StructureId = structureId;
            set.StructureDbId = structureDbId;
            set.OrderTransactionId = transactionId;
            set.OrderTransactionDbId = transactionDbId;
            set.SetTypeId = setTypeId;
            // A set directly in its structure names no parent set.
            if (parentId != structureId)
            {
                set.SetParentId = parentId;
            }

            set.GetPricings().Add(pricingEngine.CreatePricing(set.Id, PricingOwnerType.Set));
            return set;
        }
    }
}
