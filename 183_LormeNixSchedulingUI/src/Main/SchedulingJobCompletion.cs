using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Trips;
using LormeNix.ProjectManagement.BusinessLogic.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Trips;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// Completes a calendar entry, as the complete job commands of the scheduling views do: a
    /// scheduled entity is stored completed and the tracking points of the calendar's completed
    /// triggers take today's date; a servicing period or a trip is stored completed. An entry
    /// already completed is left as it is. What the store refuses is shown, and the entry stays
    /// not completed.
    /// </summary>
    internal static class SchedulingJobCompletion
    {
        public static void Complete(ISchedulingController controller, BaseEntity entity)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            IList<BrokenRule> brokenRules = null;
            switch (entity)
            {
                case ScheduledEntity scheduledEntity when !scheduledEntity.IsCompleted && controller.Calendar != null:
                    Guid[] completedTriggerIds = controller.Calendar.TriggerCollection
                        .Where(trigger => trigger.TriggerType == CalendarTriggerType.CompletedTrigger)
                        .Select(trigger => trigger.ConfigureTrackingPointId).Distinct().ToArray();
                    scheduledEntity.IsCompleted = true;
                    brokenRules = TransactionManager.DefaultInstance.ExecuteCustomFunction<IList<BrokenRule>, ScheduledEntity>(
                        ScheduledEntityBC.CustomFunction.CompleteScheduledEntity, scheduledEntity, DateTime.Now, completedTriggerIds, (Guid?)null, controller.Calendar.SchedulingLevel);
                    if (brokenRules != null && brokenRules.Any())
                    {
                        scheduledEntity.IsCompleted = false;
                    }
                    break;
                case ServicingPeriod servicingPeriod when !servicingPeriod.IsCompleted:
                    servicingPeriod.IsCompleted = true;
                    brokenRules = ManagerBCMapper.Instance.GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>().Update(servicingPeriod);
                    if (brokenRules.Any())
                    {
                        servicingPeriod.IsCompleted = false;
                    }
                    break;
                case Trip trip when !trip.IsCompleted:
                    trip.IsCompleted = true;
                    brokenRules = ManagerBCMapper.Instance.GetManagerBC<TripManagerBC, Trip>().Update(trip);
                    if (brokenRules.Any())
                    {
                        trip.IsCompleted = false;
                    }
                    break;
            }

            if (brokenRules != null && brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_SavingData, brokenRules);
            }
        }
    }
}
