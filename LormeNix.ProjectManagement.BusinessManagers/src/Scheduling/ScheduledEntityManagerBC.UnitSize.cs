using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.DataAccess.Scheduling;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    public partial class ScheduledEntityManagerBC
    {
        /// <summary>
        /// Stores the units of one scheduled part of a job (the scheduling details screen, part 183,
        /// edits a part's unit size; the owner's total is then stored on its scheduling unit). The
        /// store checks the entry's time stamp and gives it the new one. The entry, and the same
        /// entry in the calendar's list where that holds another instance, take the size.
        /// EntityUpToDate where the entry holds the size, now or already; Failure for an entry of
        /// another calendar or one never stored.
        /// </summary>
        public SchedulingLockAndRefreshStatus UpdateScheduledEntityUnitSize(Calendar calendar, ScheduledEntity scheduledEntity, decimal unitSize, Guid facilityId,
            IList<ScheduledEntity> scheduledEntities)
        {
            if (calendar == null)
            {
                throw new ArgumentNullException(nameof(calendar));
            }

            if (scheduledEntity == null)
            {
                throw new ArgumentNullException(nameof(scheduledEntity));
            }

            if (scheduledEntity.UnitSize == unitSize)
            {
                return SchedulingLockAndRefreshStatus.EntityUpToDate;
            }

            if (!scheduledEntity.DatabaseId.HasValue || scheduledEntity.CalendarID != calendar.Id)
            {
                return SchedulingLockAndRefreshStatus.Failure;
            }

            ((ScheduledEntityDAC)DAC).UpdateScheduledEntityUnitSize(scheduledEntity, unitSize);
            scheduledEntity.UnitSize = unitSize;
            foreach (ScheduledEntity listed in (scheduledEntities ?? new List<ScheduledEntity>()).Where(entry => entry != scheduledEntity && entry.Id == scheduledEntity.Id))
            {
                listed.UnitSize = unitSize;
                listed.TimeStamp = scheduledEntity.TimeStamp;
            }

            return SchedulingLockAndRefreshStatus.EntityUpToDate;
        }
    }
}
