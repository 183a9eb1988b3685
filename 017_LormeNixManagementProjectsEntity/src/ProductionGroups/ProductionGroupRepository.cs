/*
 * Reads structure production groups and related lookup data from an Entity Framework context, and
 * marks groups for removal. The two detailed group queries eagerly load item, component, piece and
 * cost graphs, then sort each group's items by their Order value in memory. The structure query
 * also attaches tracking points and scheduling units through separate queries keyed by owner type
 * and owner database id, because these are not loaded through Include. The workstation, cutting
 * scheme and group type lists each get a blank model inserted at index 0 before they are returned.
 * Deletion only marks groups for removal in the context; nothing here saves changes.
 */
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using OwnerType = LormeNix.Administration.BusinessEntities.TrackingPoints.BusinessObjectType;
using ProductionGroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
    /// <summary>
    /// Every query goes through the DataContext supplied by the base repository, so all returned
    /// entities are tracked by that context except where AsNoTracking is used.
    /// </summary>
    public sealed class ProductionGroupRepository : BaseRepository<ProductionGroupDataContext>, IProductionGroupRepository
    {
        #region Constructors

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="context">The data context</param>
        public ProductionGroupRepository(ProductionGroupDataContext context) : base(context)
        {
        }

        #endregion

        #region Fields

        /// <summary>
        /// Fixed category id that narrows ApplicationSelectionLists to the entries returned by
        /// GetAvailableProductionGroupTypes.
        /// </summary>
        readonly Guid ProductionGroupsTypesSelectionListCategoryId = new Guid("2E8CBE03-D0CA-40F5-8B28-287BE5E4B26A");

        #endregion

        #region Implementation of IProductionGroupRepository

        /// <summary>
        /// Gets the structure production group with the given id
        /// </summary>
        /// <param name="productionGroupId">Production group id</param>
        /// <returns>Production group</returns>
        public ProductionGroupModel GetProductionGroupsForStructure(Guid productionGroupId)
        {
            // Matches on the Guid Id rather than the long DatabaseId and loads no related
            // collections; First throws InvalidOperationException when no structure-type group has
            // this id.
            return DataContext.ProductionGroups.First(x => x.GroupTypeByte == (byte)ProductionGroupType.StructureProductionGroup && x.Id == productionGroupId);
        }

        /// <summary>
        /// Gets the list of production groups for structure
        /// </summary>
        /// <param name="structureDatabaseId">Structure database id</param>
        /// <returns>Production groups list</returns>
        public IEnumerable<ProductionGroupModel> GetProductionGroupsForStructure(long structureDatabaseId)
        {
            // All Include paths are fetched together when ToList runs, and only groups of the
            // structure type for this structure database id are kept; no match gives an empty
            // list.
            var productionGroups = DataContext.ProductionGroups
                .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.FloorAttributes)))
                .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.RoofAttributes)))
                .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.WallAttributes)))
                .Include(x => x.GroupItems.Select(y => y.Item.Pieces))
                .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.ComponentPieces.Select(w => w.ComponentPiecePoints))))
                .Include(p => p.ProductionDetails)
                .Include(x => x.GroupItems.Select(y => y.Item.ItemCostBreakdowns.Select(z => z.LaborWorkType)))
                .Where(x => x.GroupTypeByte == (byte)ProductionGroupType.StructureProductionGroup && x.StructureDatabaseId == structureDatabaseId).ToList();

            foreach (var group in productionGroups)
            {
                // Include cannot order a child collection, so the items are re-sorted here, for
                // example Order values 3, 1, 2 become 1, 2, 3.
                group.GroupItems = group.GroupItems.OrderBy(i => i.Order).ToList();
                foreach (var groupItem in group.GroupItems)
                {
                    // Tracking points are matched by owner type Item and the item's database id
                    // rather than through a navigation property, and this query runs once for each
                    // group item inside the loop.
                    var trackingPoints = DataContext.TrackingPoints.Where(trackingPoint => trackingPoint.OwnerTypeByte == (byte)OwnerType.Item && trackingPoint.OwnerDatabaseId == groupItem.ItemDatabaseId)
                        .ToList();
                    groupItem.Item.TrackingPoints = trackingPoints;
                }

                // Uses the same owner type and database id filter as GetSchedulingUnits, with the
                // group's DatabaseId as the owner id.
                var scheduleUnits = DataContext.SchedulingUnits.Where(schedulingUnit =>
                        schedulingUnit.OwnerTypeByte == (byte)OwnerType.StructureProductionGroup &&
                        schedulingUnit.OwnerDatabaseId == group.DatabaseId)
                    .ToList();

                group.SchedulingUnits = scheduleUnits;
            }

            return productionGroups;
        }

        #endregion

        /// <summary>
        /// Gets the list of workstations which belongs to the facility
        /// </summary>
        /// <param name="facilityId">The facility id</param>
        public IEnumerable<WorkstationFacilityModel> GetWorkstationsForFacility(Guid facilityId)
        {
            var workstations = DataContext.WorkstationFacilityModels.Include(x => x.Workstation).Where(x => x.FacilityId == facilityId).ToList();
            // The blank entry always comes first, so the list holds one more element than the
            // stored rows, and it still holds that one entry when the facility has no
            // workstations.
            workstations.Insert(0, new WorkstationFacilityModel());
            return workstations;
        }

        public IEnumerable<CuttingSchemesModel> GetCuttingSchemes()
        {
            var cuttingSchemes = DataContext.CuttingSchemeModels.ToList();
            // Same blank first entry as in the workstation list.
            cuttingSchemes.Insert(0, new CuttingSchemesModel());
            return cuttingSchemes;
        }

        public IEnumerable<ApplicationSelectionListModel> GetAvailableProductionGroupTypes()
        {
            var productionGroupTypes = DataContext.ApplicationSelectionLists.Where(x => x.CategoryId == ProductionGroupsTypesSelectionListCategoryId).ToList();
            // Same blank first entry, added after filtering by the category id field.
            productionGroupTypes.Insert(0, new ApplicationSelectionListModel());
            return productionGroupTypes;
        }

        public ApplicationSelectionListModel GetApplicationSelectionListItem(Guid itemId)
        {
            // Returns null when no entry has this id and throws when more than one does.
            return DataContext.ApplicationSelectionLists.SingleOrDefault(x => x.Id == itemId);
        }

        public ProductionGroupModel GetProductionGroupByDatabaseId(long newDatabaseId)
        {
            // Loads the same graph as the structure query but matches on DatabaseId with no group
            // type check; Single throws when no group or more than one group matches, and tracking
            // points and scheduling units are not attached here.
            var productionGroup = DataContext.ProductionGroups
               .Include(p => p.ProductionDetails)
               .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.FloorAttributes)))
               .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.RoofAttributes)))
               .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.WallAttributes)))
               .Include(x => x.GroupItems.Select(y => y.Item.Pieces))
               .Include(x => x.GroupItems.Select(y => y.Item.ItemCostBreakdowns.Select(z => z.LaborWorkType)))
               .Include(x => x.GroupItems.Select(y => y.Item.ComponentLinkedItems.Select(z => z.Component.ComponentPieces.Select(w => w.ComponentPiecePoints))))
               .Single(pg => pg.DatabaseId == newDatabaseId);

            // Sorts the items by Order, as the structure query does, because Include leaves them
            // unordered.
            productionGroup.GroupItems = productionGroup.GroupItems.OrderBy(i => i.Order).ToList();
            return productionGroup;
        }

        public IEnumerable<SchedulingUnitModel> GetSchedulingUnits(long groupDatabaseId)
        {
            // ToList runs the query at once, so callers get a materialized list, which is empty
            // when the group owns no scheduling units.
            return DataContext.SchedulingUnits.Where(schedulingUnit =>
                            schedulingUnit.OwnerTypeByte == (byte)OwnerType.StructureProductionGroup &&
                            schedulingUnit.OwnerDatabaseId == groupDatabaseId)
                .ToList();
        }

        public void DeleteProductionGroups(List<ProductionGroupModel> productionGroups)
        {
            // RemoveRange only marks the groups as deleted in the context; rows are removed when
            // the caller saves the context.
            DataContext.ProductionGroups.RemoveRange(productionGroups);
        }

        public int GetProductionGroupCountByStructureId(long structureDbId)
        {
            // AsNoTracking together with Count lets the database do the counting, so no group
            // entities are loaded or tracked.
            return DataContext.ProductionGroups
               .AsNoTracking()
               .Count(x => x.GroupTypeByte == (byte)ProductionGroupType.StructureProductionGroup && x.StructureDatabaseId == structureDbId);
        }
    }
}
