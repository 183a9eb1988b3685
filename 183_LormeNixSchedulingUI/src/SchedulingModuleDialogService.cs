using System;
using System.Collections.Generic;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Scheduling.UI.Dialogs;
using Unity;
using Unity.Resolution;

namespace LormeNix.Scheduling.UI
{
    /// <summary>
    /// The scheduling window's own dialogs: the bulk scheduling window and the set capacity dialog.
    /// </summary>
    public class SchedulingModuleDialogService : DialogService
    {
        private readonly IUnityContainer _container;

        public SchedulingModuleDialogService(IUnityContainer container)
        {
            _container = container;
        }

        /// <summary>
        /// Opens the bulk scheduling window (modeless, over the active window) on the controller's
        /// entries: bulk scheduling of the unscheduled entries where isBulkScheduling is true, bulk
        /// rescheduling of the scheduled ones otherwise. The caller learns of its close through Closed.
        /// </summary>
        public IBulkSchedulingWindow ShowBulkSchedulingWindow(ISchedulingController controller, bool isBulkScheduling,
                                                              EnhancedObservableCollection<ISchedulableCalendarEntry> unscheduledEntities,
                                                              EnhancedObservableCollection<IScheduledCalendarEntry> scheduledEntities,
                                                              Calendar calendar, Facility facility, Guid workDayScheduleId, bool useWorkStations,
                                                              Dictionary<Guid, WorkStation> allWorkStations, DateTime startDate, DateTime endDate)
        {
            var window = new BulkSchedulingWindow { Owner = FindActiveWindow() };
            window.ViewModel = _container.Resolve<BulkSchedulingWindowViewModel>(
                new ParameterOverride("controller", controller),
                new ParameterOverride("bulkSchedulingView", window),
                new ParameterOverride("isBulkScheduling", isBulkScheduling),
                new ParameterOverride("unscheduledEntities", unscheduledEntities),
                new ParameterOverride("scheduledEntities", scheduledEntities),
                new ParameterOverride("calendar", calendar),
                new ParameterOverride("facility", facility),
                new ParameterOverride("workDayScheduleId", workDayScheduleId),
                new ParameterOverride("useWorkStations", useWorkStations),
                new ParameterOverride("allWorkStations", allWorkStations),
                new ParameterOverride("scheduledEntitiesStartDate", startDate),
                new ParameterOverride("scheduledEntitiesEndDate", endDate));
            window.Show();
            return window;
        }

        /// <summary>
        /// Shows the set capacity dialog (part 135's) over the arguments; true when the user
        /// confirmed, and the arguments then hold the range and the weekdays' capacities.
        /// </summary>
        public bool ShowSetCapacityDialog(SetCapacityArgs args)
        {
            var window = _container.Resolve<SetCapacityWindow>(new ParameterOverride("setCapacityArgs", args));
            window.Owner = FindActiveWindow();
            return window.ShowDialog() == true;
        }
    }
}
