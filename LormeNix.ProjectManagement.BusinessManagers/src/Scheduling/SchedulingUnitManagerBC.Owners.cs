using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.Scheduling
{
    /// <summary>
    /// One owner's scheduling units (an order transaction, structure, item or group), brought in
    /// line with the calendars of its facility and scheduling level after the owner changed (a
    /// group made or filled, its tracking points moved): the projects screens (part 182) call it.
    /// </summary>
    public partial class SchedulingUnitManagerBC
    {
        /// <summary>
        /// Brings the owner's scheduling units in line with the facility's active calendars of the
        /// owner's level (<paramref name="calendars"/> where the caller has read them): a calendar
        /// reaches the owner when one of its trigger tracking points is dated on the owner. A unit
        /// of a calendar that no longer reaches it is removed, a calendar that reaches it without a
        /// unit gets one (of the calendar's unit type), and the units kept are marked changed so
        /// that their size is worked out again when they are saved. The changes go into
        /// <paramref name="changes"/> where one is given, for the caller's save; else they are saved
        /// here. Gives the rules the save broke.
        /// </summary>
        public IEnumerable<BrokenRule> RemoveCreateAndUpdateSchedulingUnits(ITrackableEntity owner, Guid facilityId, IEnumerable<CalendarModel> calendars = null, List<ChangedEntity> changes = null)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            var ownChanges = changes ?? new List<ChangedEntity>();
            CollectSchedulingUnitChanges(owner, facilityId, calendars, ownChanges);
            if (changes != null || ownChanges.Count == 0)
            {
                return Enumerable.Empty<BrokenRule>();
            }

            return TransactionManager.DefaultInstance.Save(ownChanges.ToArray()).ToList();
        }

        /// <summary>
        /// A structure group's scheduling units after it was made or filled, under the facility
        /// where its parent (a structure, set or transaction) is made.
        /// </summary>
        public IEnumerable<BrokenRule> RemoveCreateAndUpdateSchedulingUnits(StructureGroup group, BaseEntity parent)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            Guid facilityId = (parent as IFacilityRelatableEntity)?.ManufacturingFacilityId ?? Guid.Empty;
            return RemoveCreateAndUpdateSchedulingUnits(group, facilityId);
        }

        private void CollectSchedulingUnitChanges(ITrackableEntity owner, Guid facilityId, IEnumerable<CalendarModel> calendars, List<ChangedEntity> changes)
        {
            if (facilityId == Guid.Empty)
            {
                return;
            }

            BusinessObjectType level = owner.BusinessObjectType;
            var calendarManagerBC = ManagerBCMapper.Instance.GetManagerBC<CalendarManagerBC, Calendar>();
            List<CalendarModel> levelCalendars = (calendars ?? calendarManagerBC.GetCalendarsCollectionForFacility(facilityId, level, false)).ToList();
            var datedDefinitionIds = new HashSet<Guid>(owner.TrackingPoints
                .Where(tp => tp.TrackingPointDate.HasValue)
                .Select(tp => tp.TrackingPointDefinitionId));
            Type ownerType = owner.GetType();

            foreach (CalendarModel calendarModel in levelCalendars)
            {
                Calendar calendar = calendarManagerBC.Get(calendarModel.CalendarId);
                bool reaches = calendar != null && calendar.TriggerCollection.Any(trigger => datedDefinitionIds.Contains(trigger.ConfigureTrackingPointId));
                List<SchedulingUnit> units = owner.SchedulingUnitsCollection.Where(unit => unit.CalendarID == calendarModel.CalendarId).ToList();

                if (!reaches)
                {
                    foreach (SchedulingUnit unit in units)
                    {
                        owner.SchedulingUnitsCollection.Remove(unit);
                        changes.Add(new ChangedEntity(ownerType, owner.Id, SchedulingUnitsFieldName, unit, ChangedStatus.Deleted));
                    }
                }
                else if (units.Count == 0)
                {
                    var unit = new SchedulingUnit(Guid.NewGuid(), calendarModel.CalendarId, owner.Id, calendarModel.SchedulingUnitType, level);
                    owner.SchedulingUnitsCollection.Add(unit);
                    changes.Add(new ChangedEntity(ownerType, owner.Id, SchedulingUnitsFieldName, unit, ChangedStatus.Added));
                }
                else
                {
                    changes.AddRange(units.Select(unit => new ChangedEntity(ownerType, owner.Id, SchedulingUnitsFieldName, unit, ChangedStatus.Modified)));
                }
            }
        }
    }
}
