/*
 * Manages production groups for a structure's order transactions. It holds the groups and the
 * selected group, creates, deletes and auto-groups them, and moves items into, out of and within
 * groups. Item changes are written by SaveGroupItemChanges, and FlagChanges marks pending edits.
 * It also looks up group types, workstations, scheduling units, cutting schemes and loose items,
 * and it inherits tracking-point behaviour from ITrackingPointService.
 */
namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Batching;
    using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;
    using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
    using LormeNix.Management.Projects.UI.Shell.ProductionGroups;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;

    public interface IProductionGroupService : ITrackingPointService
    {
        event EventHandler ServiceReloaded;

        EnhancedObservableCollection<ProductionGroupDisplayModel> Groups { get; set; }

        ProductionGroupDisplayModel SelectedGroup { get; set; }

        void SaveGroupItemChanges();

        /// <summary>
        /// The source group is given both as a nullable database id and as a Guid.
        /// </summary>
        void RemoveItemFromGroup(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, Guid sourceGroupId);

        /// <summary>
        /// Adding an item needs the facility, the order transaction as both a database id and a
        /// Guid, and the item's order within the target group.
        /// </summary>
        void AddItemToGroup(ProductionGroupItemWrapper groupItemWrapper, ProductionGroupModel targetGroup, long? sourceGroupDatabaseId, Guid sourceGroupId, Guid facilityId, long otDbId, Guid otId, int order);

        IEnumerable<ApplicationSelectionListModel> GetAvailableProductionGroupTypes();

        ProductionGroupModel CreateNewProductionGroup(long otDbId, Guid otId, long structureId, Guid projectId);

        ApplicationSelectionListModel GetApplicationSelectionListItem(Guid itemId);

        IEnumerable<WorkstationFacilityModel> GetWorkstationsForFacility(Guid facilityId);

        IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long groupDatabaseId);

        IEnumerable<CuttingSchemesModel> GetCuttingScheme();

        void DeleteProductionGroups(List<ProductionGroupModel> productionGroups, Guid projectId, Guid otId);

        void AutoGroup(LormeNix.SortEngine.Config.Entities.SortScheme sortScheme, long structureDbId, long otDbId, Guid otId, Guid facilityId);

        IEnumerable<ProductionGroupItemWrapper> GetLooseItems(long structureDbId);

        /// <summary>
        /// Takes the target and previous index plus a set of dropped indexes, so several items can
        /// be moved in one call.
        /// </summary>
        void MoveItemWithinGroup(ProductionGroupItemWrapper groupItemWrapper, int targetIndex, int previousIndex, IEnumerable<long> droppedIndexes);

        void Refresh(long structureDatabaseId);

        void FlagChanges();
    }
}
