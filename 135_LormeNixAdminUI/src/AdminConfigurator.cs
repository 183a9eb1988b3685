using LormeNix.Admin.UI.SystemConfig;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using Unity;
using Unity.Extension;

namespace LormeNix.Admin.UI
{
    /// <summary>
    /// The admin module's registrations (its shell launcher adds the controller and the shell's own
    /// services to a child container): the tree label helper, and the manager controllers and
    /// calculators that its screens are handed by their contracts.
    /// </summary>
    public class AdminConfigurator : UnityContainerExtension
    {
        protected override void Initialize()
        {
            Container.RegisterType<ITreeLabelHelper, TreeLabelHelper>()
                .RegisterType<ITaxRatePercentCalculator, TaxRatePercentCalculator>()
                .RegisterInstance<IFacilityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>())
                .RegisterInstance<IWorkStationManagerBC>(ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>())
                .RegisterInstance<ICalendarManagerBC>(ManagerBCMapper.Instance.GetManagerBC<CalendarManagerBC, Calendar>())
                .RegisterInstance<IFacilityCalendarManagerBC>(ManagerBCMapper.Instance.GetManagerBC<FacilityCalendarManagerBC, FacilityCalendar>())
                .RegisterInstance<IWorkDayScheduleManagerBC>(ManagerBCMapper.Instance.GetManagerBC<WorkDayScheduleManagerBC, WorkDaySchedule>())
                .RegisterInstance<ITrackingPointDefinitionManagerBC>(ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>())
                .RegisterInstance<IScheduledEntityManagerBC>(ManagerBCMapper.Instance.GetManagerBC<ScheduledEntityManagerBC, ScheduledEntity>())
                .RegisterInstance<IEmployeeManagerBC>(ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>());
        }
    }
}
