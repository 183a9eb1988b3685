using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of labor work types.
    /// </summary>
    public class LaborWorkTypeManagerBC : RootEntityManagerBC<LaborWorkType, LaborWorkTypeManagerBC>
    {
        protected override bool Realize(LaborWorkType entity)
        {
            return true;
        }

        /// <summary>
        /// Saves the edited list of labor work types against the stored one: the new ones, the
        /// changed ones (their order included) and the removed ones. Nothing is saved where nothing
        /// changed.
        /// </summary>
        public List<BrokenRule> SaveNewLaborWorkTypes(OrderedEntityCollection<LaborWorkType> storedLaborWorkTypes, OrderedEntityCollection<LaborWorkType> editedLaborWorkTypes)
        {
            ChangedEntity[] changes = ManagerBCHelper.GetChanges(storedLaborWorkTypes, editedLaborWorkTypes, EntityCacheFactory.Instance.GetCache<LaborWorkType>());
            return changes == null || changes.Length == 0 ? new List<BrokenRule>() : UpdateChanges(changes);
        }
    }
}
