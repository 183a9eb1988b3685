using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The facilities' manager, as the production integration service (part 150) is handed it.
    /// </summary>
    public interface IFacilityManagerBC : IRootEntityManagerBC<Facility>
    {
        List<Facility> GetAllFacilities(Business business, List<Facility> facilities, bool includeDependentEntities);

        IEnumerable<Facility> GetAllFacilities();

        Facility GetHomeFacility();

        bool HasSingleFacility();

        /// <summary>
        /// The facilities that are active, the home facility only where asked.
        /// </summary>
        List<Facility> GetActiveFacilities(bool includeHome = true);

        void GetItemListsByFacility(Facility facility);

        void RefreshMaterialCostCategoryFacilities(Facility facility, IAdminSyncManager syncManager);
    }
}
