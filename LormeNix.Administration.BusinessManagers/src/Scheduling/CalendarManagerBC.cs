using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.DataAccess.Scheduling;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// The manager controller of calendars: a facility's calendars of a scheduling level and their
    /// scheduling units (part 083's DAC), the calendar triggers' tracking points, and the saving of
    /// the calendars whose use in a facility was switched on or off.
    /// </summary>
    public partial class CalendarManagerBC : RootEntityManagerBC<Calendar, CalendarManagerBC>, ICalendarManagerBC
    {
        protected override bool Realize(Calendar entity)
        {
            return true;
        }

        /// <summary>
        /// The facility's calendars of the scheduling level, read from the database; inactive ones
        /// only when asked.
        /// </summary>
        public IEnumerable<CalendarModel> GetCalendarsCollectionForFacility(Guid facilityId, BusinessObjectType schedulingLevel, bool getInactiveCalendars)
        {
            return ((CalendarDAC)DAC).GetCalendarsCollectionForFacility(facilityId, schedulingLevel, getInactiveCalendars);
        }

        /// <summary>
        /// Whether the facility holds scheduling (calendar) units of the calendar.
        /// </summary>
        public bool AreSchedulingUnitsAssociatedWithCalendar(Guid calendarId, Guid facilityId)
        {
            return ((CalendarDAC)DAC).AreCalendarUnitsAssociatedWithCalendar(calendarId, facilityId);
        }

        /// <summary>
        /// One broken rule, naming the tracking point, for each trigger whose tracking point is not
        /// active in the facility.
        /// </summary>
        public IEnumerable<BrokenRule> CheckIfTrackingPointsAreActive(IEnumerable<TrackingPointFacility> trackingPointFacilities, EntityCollection<CalendarTrackingPoint> triggers)
        {
            var activeDefinitionIds = new HashSet<Guid>(trackingPointFacilities
                .Where(trackingPointFacility => trackingPointFacility.IsActive)
                .Select(trackingPointFacility => trackingPointFacility.TrackingPointDefinitionId));

            return triggers
                .Where(trigger => !activeDefinitionIds.Contains(trigger.ConfigureTrackingPointId))
                .Select(trigger => new BrokenRule(trigger.ConfigureTrackingPoint != null ? trigger.ConfigureTrackingPoint.Name : trigger.ConfigureTrackingPointId.ToString()))
                .ToList();
        }

        /// <summary>
        /// Loads the calendar's whole graph (its triggers and facility calendars) where it was
        /// loaded shallow, and takes it into the instance the caller holds.
        /// </summary>
        public void FullyRealizeCalendar(Calendar calendar)
        {
            if (!calendar.ShallowLoaded)
            {
                return;
            }

            Calendar full = GetEntityBypassingCache(calendar.Id);
            if (full == null)
            {
                return;
            }

            calendar.TriggerCollection.Clear();
            foreach (CalendarTrackingPoint trigger in full.TriggerCollection)
            {
                calendar.TriggerCollection.Add(trigger);
            }

            calendar.FacilityCalendarsCollection.Clear();
            foreach (FacilityCalendar facilityCalendar in full.FacilityCalendarsCollection)
            {
                calendar.FacilityCalendarsCollection.Add(facilityCalendar);
            }

            calendar.ShallowLoaded = false;
        }

        /// <summary>
        /// Updates each calendar whose facility calendars were switched on or off against the
        /// stored calendar; the broken rules of all updates come back together.
        /// </summary>
        public ResultInfo SaveUnselectedCalendarChanges(IEnumerable<Calendar> calendars)
        {
            var brokenRules = new List<BrokenRule>();
            foreach (Calendar calendar in calendars)
            {
                Calendar stored = Get(calendar.Id);
                bool activeChanged = stored == null || calendar.FacilityCalendarsCollection.Any(facilityCalendar =>
                    stored.FacilityCalendarsCollection.Any(storedFacilityCalendar =>
                        storedFacilityCalendar.Id == facilityCalendar.Id && storedFacilityCalendar.IsActive != facilityCalendar.IsActive));
                if (stored != null && activeChanged)
                {
                    brokenRules.AddRange(Update(calendar));
                }
            }

            return new ResultInfo(brokenRules);
        }
    }
}
