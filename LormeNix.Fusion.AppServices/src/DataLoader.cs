using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.AuditTracking.BusinessManagers;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Fusion.AppServices
{
    /// <summary>
    /// Fills the management application's model (<see cref="ApplicationModel"/>) with the reference
    /// data its screens and services read: the business managers' set-up, the selection lists, the
    /// countries, the business organization, the system settings, the business object metadata and
    /// the audit tracking configurations. Each step reads the database through the business managers.
    /// </summary>
    public sealed class DataLoader
    {
        private static readonly DataLoader _instance = new DataLoader();

        private DataLoader()
        {
        }

        public static DataLoader Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The audit tracking configurations read by <see cref="LoadAuditTracking"/>; empty before.
        /// </summary>
        public IList<AuditTrackingConfiguration> AuditTrackingConfigurations { get; private set; } = new List<AuditTrackingConfiguration>();

        /// <summary>
        /// Sets up the business managers of the common, administration and project management
        /// layers (each once per process).
        /// </summary>
        public void Initialize()
        {
            SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
            SystemInitializer.Initialize<LormeNix.Administration.BusinessManagers.Initializer>();
            SystemInitializer.Initialize<LormeNix.ProjectManagement.BusinessManagers.Initializer>();
        }

        /// <summary>
        /// The application's selection list categories, in place of those loaded before.
        /// </summary>
        public void LoadSelectionLists()
        {
            var categories = ManagerBCMapper.Instance
                .GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>()
                .GetAllItems();
            Replace(ApplicationModel.SelectionListCategories, categories);
        }

        /// <summary>
        /// The stored countries, in place of those loaded before.
        /// </summary>
        public void LoadCountries()
        {
            Replace(ApplicationModel.Countries, CommonApplicationModel.Countries.ToList());
        }

        /// <summary>
        /// The businesses and their facilities; the operating company is set from them where exactly
        /// one business is flagged as such (else it is left for the caller to settle).
        /// </summary>
        public void LoadBusinessOrganization()
        {
            List<Business> businesses = ManagerBCMapper.Instance.GetManagerBC<BusinessManagerBC, Business>().GetAllItems().Cast<Business>().ToList();
            ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().GetAllItems();
            List<Business> operatingCompanies = businesses.Where(business => business.IsOperatingCompany).ToList();
            if (operatingCompanies.Count == 1)
            {
                ApplicationModel.OperatingCompany = operatingCompanies[0];
            }
        }

        /// <summary>
        /// The stored system settings.
        /// </summary>
        public SystemSettings LoadSystemSettings()
        {
            return ManagerBCMapper.Instance.GetManagerBC<SystemSettingsManagerBC, SystemSettings>().Get();
        }

        /// <summary>
        /// The business object metadata (loaded once per process).
        /// </summary>
        public void LoadMetadata()
        {
            MetadataHelper.LoadMetadata();
        }

        /// <summary>
        /// The audit tracking configurations.
        /// </summary>
        public void LoadAuditTracking()
        {
            AuditTrackingConfigurations = ManagerBCMapper.Instance
                .GetManagerBC<AuditTrackingConfigurationManagerBC, AuditTrackingConfiguration>()
                .GetConfigurations()
                .ToList();
        }

        private static void Replace<T>(ICollection<T> target, IEnumerable<T> items)
        {
            target.Clear();
            foreach (T item in items)
            {
                target.Add(item);
            }
        }
    }
}
