using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Common;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The labor cost schemes a facility can use and a scheme read again, as the projects screens
    /// (part 182) and the management costing (part 153) ask for them.
    /// </summary>
    public partial class LaborCostSchemeManagerBC
    {
        /// <summary>
        /// The schemes available in the facility, each as its id, its name and whether it is the
        /// facility's default (the business controller's <c>GetAvailableLaborCostSchemes</c>
        /// function, over part 83's DAC).
        /// </summary>
        public IEnumerable<Tuple<Guid, string, bool>> GetAvailableLaborCostSchemes(Guid facilityId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<Tuple<Guid, string, bool>>, LaborCostScheme>(
                LaborCostSchemeBC.CustomFunction.GetAvailableLaborCostSchemes, facilityId);
        }

        /// <summary>
        /// The scheme read again from the store: the cached instance is dropped first, so its
        /// categories and rates are those stored now. Null where there is no such scheme.
        /// </summary>
        public LaborCostScheme RefreshLaborCostScheme(Guid laborCostSchemeId)
        {
            LaborCostScheme cached = Lookup(laborCostSchemeId);
            if (cached != null)
            {
                RemoveFromMap(cached);
            }

            return Get(laborCostSchemeId);
        }
    }
}
