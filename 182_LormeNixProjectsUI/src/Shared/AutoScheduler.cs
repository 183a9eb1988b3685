using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Shared.Tracking;

namespace LormeNix.Projects.UI.Shared
{
    // The auto-scheduling rules (how spare capacity, entity counts, delivery areas and linked
    // calendars choose an entity's date) are in none of the suite's files, and its callers (the
    // scheduling screens, part 183) do not define them. This is the plainest working form they
    // imply: the scheduling tracking point is the entity's tracking point that the calendar's
    // trigger tracking points name; the work station capacities are the facility calendar's stored
    // capacities (part 083's DAC, through the work station capacity manager), the first day from
    // today with capacity set being the one used for the calendar; a tracking point is scheduled on
    // its own date, and one with no date has no start date.
    public class AutoScheduler : IAutoScheduler
    {
        private const int CapacityLookAheadDays = 365;

        public TrackingPointItem? GetSchedulingTrackingPointItem(ITrackableEntity trackableEntity, Calendar calendar)
        {
            if (trackableEntity == null || calendar == null)
            {
                return null;
            }

            foreach (CalendarTrackingPoint calendarTrackingPoint in calendar.TriggerCollection)
            {
                TrackingPoint trackingPoint = trackableEntity.TrackingPoints.FirstOrDefault(tp => tp.TrackingPointDefinitionId == calendarTrackingPoint.ConfigureTrackingPointId);
                if (trackingPoint == null)
                {
                    continue;
                }

                TrackingPointDefinition definition = calendarTrackingPoint.ConfigureTrackingPoint
                    ?? ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>().Get(calendarTrackingPoint.ConfigureTrackingPointId);
                if (definition != null)
                {
                    return new TrackingPointItem(definition, trackingPoint, new TrackingPointUpdater(), trackableEntity);
                }
            }

            return null;
        }

        public AutoScheduleResult? GetWorkStationCapacities(SchedulingUnit schedulingUnit, ITrackableEntity trackableEntity, Calendar calendar, FacilityCalendar facilityCalendar, Guid? workStationId,
            out Dictionary<Guid, WorkStationCapacity> calendarCapacities, List<Guid>? calendarsUsed = null)
        {
            calendarCapacities = new Dictionary<Guid, WorkStationCapacity>();
            if (schedulingUnit == null || trackableEntity == null)
            {
                return new AutoScheduleResult(AutoScheduleResultStatus.Failure, Resource.AutoSchedule_Failure_CannotFindSchedulableEntity);
            }

            if (calendar == null || facilityCalendar == null)
            {
                return new AutoScheduleResult(AutoScheduleResultStatus.Failure, Resource.AutoSchedule_Failure_CannotFindCalendarToScheduleTo);
            }

            if (calendarsUsed != null)
            {
                if (calendarsUsed.Contains(calendar.Id))
                {
                    return new AutoScheduleResult(AutoScheduleResultStatus.EndlessLoop, Resource.AutoSchedule_Failure_EndlessLoopLinkedCalendars);
                }

                calendarsUsed.Add(calendar.Id);
            }

            DateTime today = DateTime.Today;
            ManagerBCMapper.Instance.GetManagerBC<WorkStationCapacityManagerBC, WorkStationCapacity>()
                .GetWorkStationCapacitiesForTimePeriod(facilityCalendar, null, today, today.AddDays(CapacityLookAheadDays));
            WorkStationCapacity capacity = facilityCalendar.WorkStationCapacities
                .Where(c => (!workStationId.HasValue || c.WorkStationId == workStationId.Value) && c.CapacityDate.Date >= today && c.SetCapacity > 0)
                .OrderBy(c => c.CapacityDate)
                .FirstOrDefault();
            if (capacity == null)
            {
                return new AutoScheduleResult(AutoScheduleResultStatus.Failure, Resource.AutoSchedule_Failure_NoCapacitiesForWorkStation);
            }

            calendarCapacities[calendar.Id] = capacity;
            return new AutoScheduleResult(AutoScheduleResultStatus.Success, null);
        }

        /// <summary>
        /// Tells the user of a run that did not succeed.
        /// </summary>
        public void HandleResult(AutoScheduleResult result)
        {
            if (result == null)
            {
                return;
            }

            switch (result.Result)
            {
                case AutoScheduleResultStatus.Cancelled:
                    MessageBoxEx.ShowInformationMessage(Resource.AutoSchedule_CancelledMessage);
                    break;
                case AutoScheduleResultStatus.Failure:
                    MessageBoxEx.ShowErrorMessage(result.AdditionalInformation ?? Resource.AutoSchedule_FailureMessage);
                    break;
                case AutoScheduleResultStatus.EndlessLoop:
                    MessageBoxEx.ShowErrorMessage(result.AdditionalInformation ?? Resource.AutoSchedule_LoopMessage);
                    break;
                case AutoScheduleResultStatus.NoStartDate:
                    MessageBoxEx.ShowErrorMessage(result.AdditionalInformation ?? Resource.AutoSchedule_NoStartDate);
                    break;
            }
        }

        public AutoScheduleResult ScheduleTrackingPoint(TrackingPointItem trackingPointItem, ITrackableEntity trackableEntity,
            Guid facilityId, List<Guid>? calendarsUsed = null, Guid? chainedFacilityCalendarId = null)
        {
            if (trackingPointItem == null || trackableEntity == null)
            {
                return new AutoScheduleResult(AutoScheduleResultStatus.Failure, Resource.AutoSchedule_Failure_CannotFindSchedulableEntity);
            }

            if (!trackingPointItem.TrackingPointDate.HasValue)
            {
                return new AutoScheduleResult(AutoScheduleResultStatus.NoStartDate, Resource.AutoSchedule_NoStartDate);
            }

            return new AutoScheduleResult(AutoScheduleResultStatus.Success, null);
        }
    }
}
