using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Items;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProductionGroups
{
    /// <summary>
    /// Provides repository operations for ProductionGroupItemModel entities.
    /// Handles CRUD and query operations for production group item records.
    /// </summary>
    /// <remarks>
    /// Inherits from BaseRepository to leverage common repository functionality.
    /// Designed for use with the ProductionGroupDataContext database context.
    /// </remarks>
    public sealed class ProductionGroupItemRepository : BaseRepository<ProductionGroupDataContext>, IProductionGroupItemRepository
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductionGroupItemRepository"/> class with the specified data context.
        /// </summary>
        /// <param name="context">The production group data context to be used for database operations.</param>
        /// <remarks>
        /// This constructor is typically used to inject the data context dependency,
        /// allowing for easier testing and separation of concerns.
        /// </remarks>
        public ProductionGroupItemRepository(ProductionGroupDataContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Adds an item to a group.
        /// </summary>
        public ProductionGroupItemModel AddItemToGroup(ItemModel item, ProductionGroupModel group, int quantity, int order)
        {
            // Only entries for this item whose structure group matches the target group's
            // structure and group type count against the item's total.
            var productionGroupItemsForItem = group.GroupItems
                .Where(x => x.StructureGroup.StructureDatabaseId == group.StructureDatabaseId && x.StructureGroup.GroupType == group.GroupType && x.ItemDatabaseId == item.DatabaseId);

            // The quantity still free for this item. For example, a total of 10 with 6 already
            // grouped leaves 4.
            var quantityAdjustedByProduction = (int)item.TotalQuantity - productionGroupItemsForItem.Select(x => x.Quantity).Sum();

            // The requested quantity is capped at what is still free. With 4 free and 7 requested,
            // the new entry gets 4.
            var quantityToUse = quantityAdjustedByProduction < quantity ? quantityAdjustedByProduction : quantity;

            var newGroupItem = new ProductionGroupItemModel(item, group, quantityToUse);

            // The next free position after the current highest order. Orders 0, 1 and 2 give 3.
            var maxOrder = group.GroupItems.Any() ? group.GroupItems.Select(x => x.Order).Max() + 1 : 0;

            if (group.GroupItems.Any())
            {
                // A negative order means the item is appended after the last existing entry.
                if (order < 0)
                {
                    order = maxOrder;
                }
                else
                {
                    //adjust the current ordering
                    foreach (var currentGroupItem in group.GroupItems.Where(g => g.Order >= order && g.StructureGroupDatabaseId == group.DatabaseId))
                    {
                        // Only entries from the requested position up to the current end shift
                        // down by one, which opens a gap for the new entry.
                        if (currentGroupItem.Order <= maxOrder)
                        {
                            currentGroupItem.Order++;
                        }
                    }
                }
            }
            else
            {
                // In an empty group the new entry always takes the first position, whatever order
                // was requested.
                order = 0;
            }

            // Order is stored as a short, so values above short.MaxValue wrap when cast.
            newGroupItem.Order = (short)order;
            // The position within the project group is independent of the position within this
            // group.
            newGroupItem.ProjectGroupItemOrder = 0; //set to top item in project group

            // The entry is only added to the context here. It is not written to the database until
            // the context saves.
            DataContext.ProductionGroupItems.Add(newGroupItem);

            return newGroupItem;
        }

        /// <summary>
        /// Gets the items of a structure whose quantity is not fully assigned to production groups.
        /// </summary>
        public IEnumerable<ItemModel> GetLooseItemsForStructure(long structureDatabaseId)
        {
            // Load all of the Production Groups for a specific structure
            var productionGroups = DataContext.ProductionGroups.Include(x => x.GroupItems)
                .Where(x => x.GroupTypeByte == 4 && x.StructureDatabaseId == structureDatabaseId)
                .AsNoTracking().ToList();

            //get all components associated with the structure
            var components = DataContext.Items.Include(x => x.Pieces)
                .Include(x => x.ItemCostBreakdowns.Select(y => y.LaborWorkType))
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component))
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.FloorAttributes))
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.RoofAttributes))
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.WallAttributes))
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.ComponentPieces.Select(z => z.ComponentPiecePoints)))
                .Where(x => x.StructureDbId == structureDatabaseId && x.ComponentLinkedItems.All(cli => cli.AssociatedItem == null))
                .ToList();

            //select all components which still have quantity that is not in production groups.
            var components1 = components.Where(x => x.TotalQuantity - productionGroups.SelectMany(y => y.GroupItems).Where(y => y.ItemDatabaseId == x.DatabaseId).Sum(y => y.Quantity) != 0);

            // The query is deferred, so the difference is computed again each time the result is
            // enumerated.
            return
                components1;
        }

        /// <summary>
        /// Moves the group item order within group.
        /// </summary>
        /// <param name="groupItemWrapper">The group item wrapper.</param>
        /// <param name="newIndex">The new order.</param>
        /// <param name="previousIndex">The previous order.</param>
        /// <param name="droppedIndexes">The dropped item indexes.</param>
        public void MoveGroupItemOrderWithinGroup(ProductionGroupItemModel groupItemWrapper, int newIndex, int previousIndex, IEnumerable<long> droppedIndexes)
        {
            // Materialising once means the dropped ids are not enumerated again on every Contains
            // and Count call below.
            var droppedItemIndexes = droppedIndexes as long[] ?? droppedIndexes.ToArray();

            var groupItem =
                groupItemWrapper.StructureGroup.GroupItems.FirstOrDefault(pgi => pgi.Id == groupItemWrapper.Id);
            if (groupItem != null)
            {
                if (groupItemWrapper.StructureGroup.GroupItems.Any())
                {
                    if (newIndex < 0)
                    {
                        // A negative index places the dropped items at the end, after all current
                        // entries.
                        newIndex = groupItemWrapper.StructureGroup.GroupItems.Count;
                    }
                    // Moving it down
                    else if (newIndex < previousIndex)
                    {
                        // When moving toward the top, entries between the target and the old
                        // position, other than the moved and dropped items, shift down by the
                        // number of dropped items to make room.
                        foreach (var ga in groupItemWrapper.StructureGroup.GroupItems.Where(g => g.Order >= newIndex && g.Order < (previousIndex + droppedItemIndexes.Count()) &&
                                                                                                                        g.StructureGroupDatabaseId == groupItemWrapper.StructureGroup.DatabaseId && g.Item.Id != groupItem.Item.Id && !droppedItemIndexes.Contains(g.Item.DatabaseId)))
                        {
                            ga.Order = (short)(ga.Order + droppedItemIndexes.Count());
                        }
                    }
                    // Moving it up
                    else if (newIndex > previousIndex)
                    {
                        // When moving toward the bottom, entries in the vacated range shift up by
                        // the number of dropped items to close the gap.
                        foreach (var ga in groupItemWrapper.StructureGroup.GroupItems.Where(g => g.Order < newIndex + droppedItemIndexes.Count() && g.Order >= (previousIndex + droppedItemIndexes.Count()) &&
                                                                                                                        g.StructureGroupDatabaseId == groupItemWrapper.StructureGroup.DatabaseId && g.Item.Id != groupItem.Item.Id && !droppedItemIndexes.Contains(g.Item.DatabaseId)))
                        {
                            ga.Order = (short)(ga.Order - droppedItemIndexes.Count());
                        }
                    }
                }

                // The dropped items get consecutive orders starting at the new index, in the order
                // they appear in the group's collection.
                foreach (var gi in groupItemWrapper.StructureGroup.GroupItems.Where(gi => droppedItemIndexes.Contains(gi.Item.DatabaseId)))
                {
                    gi.Order = (short)newIndex;
                    newIndex++;
                }
            }
        }

        /// <summary>
        /// Moves the group item to new group.
        /// </summary>
        public void MoveGroupItemToNewGroup(ProductionGroupItemModel groupItem, ProductionGroupModel newGroup)
        {
            // Check if the item is already in the new group
            var existingGroupItem = newGroup.GroupItems.FirstOrDefault(x =>
                                                         x.Id != groupItem.Id
                                                         && x.ItemDatabaseId == groupItem.ItemDatabaseId);

            // If the item exists, increment the quantity and remove the new entry
            if (existingGroupItem != null)
            {
                // Merging into an existing entry keeps at most one entry per item in the target
                // group, and the total quantity stays the same.
                existingGroupItem.Quantity += groupItem.Quantity;

                // Remove the new item that was created
                DataContext.ProductionGroupItems.Remove(groupItem);
            }
            else
            {
                // Set the new group to the new group
                groupItem.StructureGroup = newGroup;
            }
        }

        /// <summary>
        /// Removes the item from group.
        /// </summary>
        /// <param name="groupItem">The group item.</param>
        public void RemoveItemFromGroup(ProductionGroupItemModel groupItem)
        {
            // Adjust the order of all objects with an id greater than the removed one
            foreach (var gi in groupItem.StructureGroup.GroupItems.Where(g => g.Order > groupItem.Order && g.StructureGroupDatabaseId == groupItem.StructureGroup.DatabaseId))
            {
                // Closing the gap keeps the remaining orders contiguous. Removing order 2 from 0
                // to 4 turns 3 and 4 into 2 and 3.
                gi.Order--;
            }

            // The entry is removed only after its order has been read for the shift above.
            DataContext.ProductionGroupItems.Remove(groupItem);
        }
    }
}
