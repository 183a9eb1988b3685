using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of the tax rate groups that a tax rate group holds.
    /// </summary>
    public class TaxRateGroupAssignmentManagerBC : ChildEntityManagerBC<TaxRateGroupAssignment, TaxRateGroupAssignmentManagerBC>
    {
        protected override bool Realize(TaxRateGroupAssignment entity)
        {
            return true;
        }

        /// <summary>
        /// The active tax rate groups of the block that the group may take in, by name: not the group
        /// itself, none it already holds, and none that holds it (at any depth), which would make a
        /// loop.
        /// </summary>
        public EntityCollection<TaxRateGroup> GetAvailableTaxRateGroups(IConfigurationBlock block, IEnumerable<TaxRateGroupAssignment> excludedEntities, BaseEntity excludedTaxRateGroup)
        {
            var available = new EntityCollection<TaxRateGroup>();
            if (block == null)
            {
                return available;
            }

            var excludedIds = new HashSet<Guid>((excludedEntities ?? Enumerable.Empty<TaxRateGroupAssignment>()).Select(assignment => assignment.AssignedTaxRateGroupId));
            Guid ownId = excludedTaxRateGroup?.Id ?? Guid.Empty;
            excludedIds.Add(ownId);
            foreach (TaxRateGroup group in ManagerBCMapper.Instance.GetManagerBC<TaxRateGroupManagerBC, TaxRateGroup>()
                .GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<TaxRateGroup>()
                .Where(group => group.IsActive && !excludedIds.Contains(group.Id) && !Holds(group, ownId, new HashSet<Guid>()))
                .OrderBy(group => group.Name))
            {
                available.Add(group);
            }
            return available;
        }

        private static bool Holds(TaxRateGroup group, Guid heldId, HashSet<Guid> seen)
        {
            if (!seen.Add(group.Id))
            {
                return false;
            }
            return group.OtherTaxRateGroups.Any(assignment => assignment.AssignedTaxRateGroupId == heldId
                || (assignment.AssignedTaxRateGroup != null && Holds(assignment.AssignedTaxRateGroup, heldId, seen)));
        }
    }
}
