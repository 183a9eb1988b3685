/*
 * Prepares the shared application model for an integration host. A lazily created singleton either
 * registers a new model or reinitializes an existing one and loads reference data. It then
 * resolves the operating company and the logged-in user's home facility, applies a default theme
 * on STA threads, and builds a Unity container of integration services when none is set. Each step
 * is skipped if its result already exists, so repeated calls are cheap. Cleanup disposes the
 * container only when Initialize created it.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Configurators;
using LormeNix.Fusion.AppServices;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Themes;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints.FlattenedTrackingPoints;
using System;
using System.Linq;
using System.Threading;
using Unity;

namespace LormeNix.Management.Integration;

public sealed class ManagementModelInitializerAPI
{
    private static ManagementModelInitializerAPI _instance;
    private static readonly object _lock = new object();

    private readonly FacilityManagerBC _facilityManagerBC = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

    /// <summary>
    /// Set only when Initialize created ApplicationModel.UnityContainer itself, so Cleanup leaves a
    /// container supplied by the host untouched.
    /// </summary>
    private bool _ownsContainer;

    /// <summary>
    /// Every access takes the lock. The first access constructs the instance, which also resolves
    /// the facility manager field.
    /// </summary>
    public static ManagementModelInitializerAPI Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = new ManagementModelInitializerAPI();
                }
                return _instance;
            }
        }
    }

    public void Initialize()
    {
        lock (_lock)
        {
            // Data loading runs when no model is registered or when the registered model is of
            // another type. An existing foreign model is not replaced; ApplicationModel.Init is
            // called instead.
            if (AppModel.Instance == null || AppModel.Instance.GetType() != typeof(ApplicationModel))
            {
                if (AppModel.Instance == null)
                {
                    AppModel.RegisterAppModel(new ApplicationModel());
                }
                else
                {
                    ApplicationModel.Init();
                }

                DataLoader.Instance.Initialize();
                DataLoader.Instance.LoadSelectionLists();
                DataLoader.Instance.LoadCountries();
                DataLoader.Instance.LoadBusinessOrganization();
                ApplicationModel.SystemSetting = DataLoader.Instance.LoadSystemSettings();
                DataLoader.Instance.LoadMetadata();
                DataLoader.Instance.LoadAuditTracking();
            }
        }

        if (ApplicationModel.OperatingCompany == null)
        {
            // Single throws if no business, or more than one, is flagged as the operating company,
            // which aborts Initialize at this point.
            ApplicationModel.OperatingCompany = ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetAllItems()
                .Cast<Business>().Single(b => b.IsOperatingCompany);
            _facilityManagerBC.GetAllFacilities(ApplicationModel.OperatingCompany, new System.Collections.Generic.List<Facility>(), true);
        }

        // The lookup runs only when a user is logged in (non-empty id) and no home facility is
        // known yet. If no employee matches the user id, the home organization stays unset.
        if (LogonAPI.Instance.CurrentlyLoggedInUserId != Guid.Empty && _facilityManagerBC.GetHomeFacility() == null)
        {
            Employee employee;
            LormeNix.Administration.BusinessManagers.UserManagement.EmployeeManagerBC employeeManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.UserManagement.EmployeeManagerBC, LormeNix.Administration.BusinessEntities.UserManagement.Employee>();
            employee = employeeManagerBC.GetEmployeeByUserId(LogonAPI.Instance.CurrentlyLoggedInUserId);
            if (employee != null)
            {
                ApplicationModel.Instance.SetHomeOrganization(employee.Facility);
            }
        }

        // The default theme is loaded only on an STA thread and only if no theme has been set.
        if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA && !ThemeManager.Instance.IsThemeSet())
        {
            ThemeManager.Instance.LoadDefault(true);
        }

        lock (_lock)
        {
            if (ApplicationModel.UnityContainer == null)
            {
                // The ownership flag is set together with creating the container under the lock,
                // so it always reflects whether this instance built the current container.
                _ownsContainer = true;
                ApplicationModel.UnityContainer = new UnityContainer();
                ApplicationModel.UnityContainer
                    .AddNewExtension<AuditingConfigurator>()
                    .AddNewExtension<IntegrationUnityConfigurator>()
                    .AddNewExtension<EditableGadgetsConfigurator>()
                    .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, TrackingPointLookupValuesProvider>()
                    .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, PersonnelLookupValuesProvider>()
                    .RegisterTypeByName<IEditableBusinessPropertyLookupValuesProvider, FlattenedTrackingPointLookUpValuesProvider>()
                    .RegisterInstance<ITrackingPointManagerBC>((ITrackingPointManagerBC)ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>())
                    .RegisterType<ITrackingPointDynamicDataProvider, TrackingPointDynamicDataProvider>();
            }
        }
    }

    /// <summary>
    /// Uses the same lock as Initialize. Because the flag is cleared, a second call does nothing. A
    /// later Initialize finds the container null and builds a new one.
    /// </summary>
    public void Cleanup()
    {
        lock (_lock)
        {
            if (_ownsContainer)
            {
                ApplicationModel.UnityContainer.Dispose();
                ApplicationModel.UnityContainer = null;
                _ownsContainer = false;
            }
        }
    }
}
