using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor cost schemes.
    /// </summary>
    public class LaborCostSchemeManagerBC : RootEntityManagerBC<LaborCostScheme, LaborCostSchemeManagerBC>
    {
        protected override bool Realize(LaborCostScheme entity)
        {
            return true;
        }

        /// <summary>
        /// The block's cost schemes, each loaded with its children (a shallow one is loaded fully).
        /// </summary>
        public IList<LaborCostScheme> GetCostSchemesByBlock(Guid configurationBlockId)
        {
            return GetIdsByParent(typeof(ConfigurationBlock), configurationBlockId).Select(id => Get(id, true)).Where(scheme => scheme != null).ToList();
        }

        /// <summary>
        /// The block's cost schemes as the cache holds them, else shallow ones (without their
        /// children).
        /// </summary>
        public IList<LaborCostScheme> GetShallowLoadedCostSchemesByBlock(Guid configurationBlockId)
        {
            return GetIdsByParent(typeof(ConfigurationBlock), configurationBlockId)
                .Select(id => GetShallowIfNotInCache(id, out bool _)).Where(scheme => scheme != null).ToList();
        }

        /// <summary>
        /// Whether no other cost scheme has the scheme's name (the scheme controller's check).
        /// </summary>
        public static bool IsLaborCostSchemeNameUnique(LaborCostScheme scheme)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<bool, LaborCostScheme>(
                LaborCostSchemeBC.CustomFunction.IsLaborCostSchemeUnique, scheme);
        }
    }
}
