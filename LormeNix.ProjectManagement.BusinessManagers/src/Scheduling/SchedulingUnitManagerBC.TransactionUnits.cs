using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// The scheduling units of a released transaction and a unit's size worked out again (the tract
    /// release screens and the scheduling details grid, part 182).
    /// </summary>
    public partial class SchedulingUnitManagerBC
    {
        /// <summary>
        /// Brings the scheduling units of the transaction (and, with
        /// <paramref name="includeStructures"/>, of each of its structures) and of the trackable
        /// entities among <paramref name="changedEntities"/> in line with the calendars of the
        /// transaction's manufacturing facility, and saves them together. Gives the rules the save
        /// broke.
        /// </summary>
        public IEnumerable<BrokenRule> RemoveCreateAndUpdateSchedulingUnits(OrderTransaction orderTransaction, List<ChangedEntity> changedEntities, bool includeStructures = true)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            Guid facilityId = orderTransaction.ManufacturingFacilityId;
            var owners = new List<ITrackableEntity> { orderTransaction };
            if (includeStructures)
            {
                owners.AddRange(orderTransaction.Structures);
            }

            owners.AddRange((changedEntities ?? new List<ChangedEntity>()).Select(change => change.Entity).OfType<ITrackableEntity>().Where(owner => !owners.Contains(owner)).ToList());

            var changes = new List<ChangedEntity>();
            foreach (ITrackableEntity owner in owners)
            {
                CollectSchedulingUnitChanges(owner, facilityId, null, changes);
            }

            if (changes.Count == 0)
            {
                return Enumerable.Empty<BrokenRule>();
            }

            return TransactionManager.DefaultInstance.Save(changes.ToArray()).ToList();
        }

        /// <summary>
        /// Gives the unit back to the automatic size: its size becomes its estimated size and it is
        /// marked so that the size is worked out again from its owner (of the scheduling item's
        /// kind, at the facility) when the owner's units are saved.
        /// </summary>
        public void RecalculateSchedulingUnitSize(SchedulingUnit schedulingUnit, SchedulingItem schedulingItem, ITrackableEntity owner, Guid facilityId)
        {
            if (schedulingUnit == null)
            {
                throw new ArgumentNullException(nameof(schedulingUnit));
            }

            schedulingUnit.UnitSizeCalculationType = SchedulingUnitSizeCalculationType.Automatic;
            schedulingUnit.UnitSize = schedulingUnit.EstimatedUnitSize;
            schedulingUnit.RecalculateUnitSize = true;
        }
    }
}
