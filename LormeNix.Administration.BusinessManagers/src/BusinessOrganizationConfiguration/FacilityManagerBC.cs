using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Administration.BusinessManagers.StandardItemLists;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of facilities.
    /// </summary>
    public class FacilityManagerBC : RootEntityManagerBC<Facility, FacilityManagerBC>, IFacilityManagerBC
    {
        /// <summary>
        /// Fills the list with the facilities of the business, read from the database; with their
        /// dependent entities where asked. Gives the list back.
        /// </summary>
        public List<Facility> GetAllFacilities(Business business, List<Facility> facilities, bool includeDependentEntities)
        {
            facilities.AddRange(GetAllItems(typeof(Business), business.Id).Cast<Facility>()
                .Select(facility => includeDependentEntities ? Get(facility.Id, true) : facility));
            return facilities;
        }

        /// <summary>
        /// Every facility, read from the database.
        /// </summary>
        public IEnumerable<Facility> GetAllFacilities()
        {
            return GetAllItems().Cast<Facility>().ToList();
        }

        /// <summary>
        /// Whether the business runs a single active facility.
        /// </summary>
        public bool HasSingleFacility()
        {
            return GetActiveFacilities(true).Count == 1;
        }

        protected override bool Realize(Facility entity)
        {
            return true;
        }

        /// <summary>
        /// The logged-in user's home facility, read from the database; null where he has none.
        /// </summary>
        public Facility GetHomeFacility()
        {
            Guid homeFacilityId = CommonApplicationModel.HomeFacilityId;
            return homeFacilityId == Guid.Empty ? null : Get(homeFacilityId);
        }

        /// <summary>
        /// The active facilities, read from the database; the logged-in user's home facility among
        /// them only where asked.
        /// </summary>
        public List<Facility> GetActiveFacilities(bool includeHome = true)
        {
            Guid homeFacilityId = CommonApplicationModel.HomeFacilityId;
            return GetAllItems().Cast<Facility>()
                .Where(facility => facility.Active == ActiveStatus.Active && (includeHome || facility.Id != homeFacilityId))
                .ToList();
        }

        /// <summary>
        /// The facility with its children loaded.
        /// </summary>
        public Facility FullyRealizeFacility(Facility facility)
        {
            return facility == null ? null : Get(facility.Id, true);
        }
        /// <summary>
        /// Adds to the list the facilities at or under the organization, of the active status given,
        /// that are or would be left without a configuration block: with a block, those for which it
        /// is the only block of its type at or above them (they lose it when it goes); without one,
        /// those lacking a block of some type. Gives the list back.
        /// </summary>
        public static List<Facility> GetFacilitiesByOrganization(ConfigurationBlock block, IOrganization organization, List<Facility> facilities, ActiveStatus status)
        {
            if (organization == null)
            {
                return facilities;
            }

            if (organization is Facility facility && facility.Active == status)
            {
                var blockManager = ConfigurationBlockManagerBC.Instance;
                bool leftWithout = block == null
                    ? !blockManager.CheckOrganizationHasAllAvailableBlockTypes(facility)
                    : blockManager.GetListOfConfigurationBlocksInHigherLevel(block.BlockTypeId, facility).All(candidate => candidate.Id == block.Id);
                if (leftWithout && !facilities.Contains(facility))
                {
                    facilities.Add(facility);
                }
            }

            foreach (IOrganization child in organization.ChildOrganizations)
            {
                GetFacilitiesByOrganization(block, child, facilities, status);
            }

            return facilities;
        }

        /// <summary>
        /// A block for each type of the system that the new facility finds neither on itself nor
        /// above it. Its id is the block type's, which names it in the selection lists.
        /// </summary>
        public static List<ConfigurationBlock> GetListOfMissingConfigurationBlocksForNewFacility(Facility facility)
        {
            var blockManager = ConfigurationBlockManagerBC.Instance;
            return ConfigurationBlockBC.GetSystemAvailableBlocks()
                .Where(blockDefinition => blockManager.GetListOfConfigurationBlocksInHigherLevel(blockDefinition.GroupId, facility).Length == 0)
                .Select(blockDefinition => new ConfigurationBlock(blockDefinition.GroupId, facility.Id) { Id = blockDefinition.GroupId })
                .ToList();
        }

        /// <summary>
        /// A new facility offers every active product of the system's product list, in its order.
        /// </summary>
        public static void InitFacilityProductList(Facility facility)
        {
            foreach (ApplicationSelectionListItem product in ApplicationSelectionListItemManagerBC
                .GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.Products).OrderBy(item => item.ItemOrder))
            {
                FacilityBC.InsertFacilityProduct(facility, new FacilityProduct(product) { FacilityId = facility.Id });
            }
        }

        /// <summary>
        /// Gives the new facility a setting for each tracking point definition of the groups (and
        /// their subgroups), switched on as the definition is, on the work day schedule given.
        /// </summary>
        public void CreateTrackingPointFacilities(Facility facility, IEnumerable<TrackingPointDefinitionGroup> groups, Guid workDayScheduleId)
        {
            foreach (TrackingPointDefinition definition in AllDefinitions(groups))
            {
                if (!facility.TrackingPointFacilities.Any(setting => setting.TrackingPointDefinitionId == definition.Id))
                {
                    facility.TrackingPointFacilitiesCollection.Add(TrackingPointFacilityBC.CreateTrackingPointFacility(facility, definition, definition.IsActive, workDayScheduleId));
                }
            }
        }

        /// <summary>
        /// Loads the facility's services from the database into it.
        /// </summary>
        public void GetServicesByFacility(Facility facility)
        {
            LoadChildren(facility, facility.FacilityServiceCollection);
        }

        /// <summary>
        /// Loads the facility's standard item lists, each with its items, from the database into it.
        /// </summary>
        public void GetItemListsByFacility(Facility facility)
        {
            ManagerBCMapper.Instance.GetManagerBC<FacilityItemListManagerBC, FacilityItemList>().GetByParent(facility, facility.FacilityItemListCollection);
        }

        /// <summary>
        /// Reloads the facility's material cost category links (after a costing block is added).
        /// </summary>
        public void RefreshMaterialCostCategoryFacilities(Facility facility, IAdminSyncManager syncManager)
        {
            syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(MaterialCostCategoryFacility) });
        }

        private void LoadChildren<TChild>(Facility facility, ICollection<TChild> children) where TChild : BaseEntity
        {
            foreach (TChild child in new TransactionManager(DAC.DataContext).GetByParent(typeof(TChild), typeof(Facility), facility.Id, facility.DatabaseId))
            {
                if (!children.Any(existing => existing.Id == child.Id))
                {
                    children.Add(child);
                }
            }
        }

        private static IEnumerable<TrackingPointDefinition> AllDefinitions(IEnumerable<TrackingPointDefinitionGroup> groups)
        {
            return groups.SelectMany(group => group.TrackingPointDefinitions.Concat(AllDefinitions(group.SubGroups)));
        }

        /// <summary>
        /// The home facility of the user with this id (the management metadata API, part 153, puts
        /// its name in calculated values), read from the database; null where he has none.
        /// </summary>
        public Facility GetHomeFacility(Guid userId)
        {
            var facilityId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, LormeNix.Infrastructure.LogonComponent.LogonBC>(
                LormeNix.Infrastructure.LogonComponent.LogonBC.CustomFunction.FindHomeFacilityId, userId);
            return facilityId.HasValue && facilityId.Value != Guid.Empty ? Get(facilityId.Value) : null;
        }
    }
}
