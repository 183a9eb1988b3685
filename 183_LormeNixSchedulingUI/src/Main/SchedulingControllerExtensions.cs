using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Trips;

namespace LormeNix.Scheduling.UI
{
    /// <summary>
    /// The scheduling controller's moves with no explicit position: the entries go where the
    /// controller puts them on the day (a null insertion index), on its current calendar.
    /// </summary>
    public static class SchedulingControllerExtensions
    {
        /// <summary>Schedules the entity on the day, on the work station given.</summary>
        public static void Schedule(this ISchedulingController controller, SchedulableEntity schedulableEntity, DateTime date, WorkStation targetWorkStation)
        {
            controller.Schedule(schedulableEntity, date, targetWorkStation, null);
        }

        /// <summary>Moves the scheduled entities to the day.</summary>
        public static void Reschedule(this ISchedulingController controller, IEnumerable<ScheduledEntity> entitiesToReschedule, DateTime date)
        {
            controller.Reschedule(entitiesToReschedule, date, null);
        }

        /// <summary>Moves the trips to the day.</summary>
        public static void Reschedule(this ISchedulingController controller, IEnumerable<Trip> tripsToReschedule, DateTime date)
        {
            controller.Reschedule(tripsToReschedule, date, null);
        }
    }
}
