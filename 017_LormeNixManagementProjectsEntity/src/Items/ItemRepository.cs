/*
 * Reads the items of one structure without change tracking, using two database queries. One query
 * gets ordinary items with their pieces and materials. The other gets component items with their
 * component pieces, points and floor, roof and wall attributes. Both start from a shared base
 * query that loads each item's set, parent set and pricings and drops items that belong to an
 * aggregate set. When seals are requested, a third query maps item ids to seal-group rows of the
 * same structure, and the matching items get their SealInformation filled in memory.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using ItemAndPieceType = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ItemAndPieceType;
using StructureGroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Items
{
    public sealed class ItemRepository : BaseRepository<ItemDataContext>, IItemRepository
    {
        public ItemRepository(ItemDataContext context) : base(context)
        {
        }

        /// <summary>
        /// Returns non-component items first, then component items, and neither query sets an order
        /// on its rows; includeSeals adds a third query.
        /// </summary>
        public IEnumerable<ItemModel> GetItemsForStructure(long structureDatabaseId, bool includeSeals)
        {
            // ToList runs this query at once, before the component query is ever sent.
            List<ItemModel> nonComponentItems = GetNonComponentItemsQuery().AsNoTracking().Where(x => x.StructureDbId == structureDatabaseId).ToList();
            IQueryable<ItemModel> componentItemsQuery = GetComponentItemsQuery().AsNoTracking().Where(x => x.StructureDbId == structureDatabaseId);

            // Concat on the list is LINQ to Objects, so this ToList runs the component query
            // against the database and appends its rows to the first batch.
            List<ItemModel> resultItems = nonComponentItems.Concat(componentItemsQuery).ToList();
            if (includeSeals)
            {
                // Sets SealInformation in place on untracked objects, so nothing is written back
                // to the database.
                FillSealInformation(resultItems, structureDatabaseId);
            }

            return resultItems;
        }

        /// <summary>
        /// An item with no linked items still passes the All filter, because All is true on an
        /// empty collection.
        /// </summary>
        private IQueryable<ItemModel> GetComponentItemsQuery()
        {
            return GetItemsQuery()
                .Where(x => x.ItemTypeByte == (byte)ItemAndPieceType.Component) // Ensures component query only gets Component Items
                .Where(x => x.ComponentLinkedItems.All(cli => cli.AssociatedItem == null)) // Ensures that an associated item is null
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component)) // Includes the basic Component
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.ComponentPieces)) // Includes the component pieces
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.ComponentPieces.Select(z => z.ComponentPiecePoints))) // Includes the point pieces
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.FloorAttributes)) // Includes floor type attributes
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.RoofAttributes)) // Includes roof type attributes
                .Include(x => x.ComponentLinkedItems.Select(y => y.Component.WallAttributes)); // Includes wall type attributes
        }

        private IQueryable<ItemModel> GetItemsQuery()
        {
            // Every item query starts here, so the aggregate-set filter and the set, parent-set
            // and pricing includes apply to both item kinds.
            return DataContext.Items.Include(x => x.Set.ParentSet).Include(x => x.Pricings)
                              .Where(x => x.AggregateSetDbId == null); // ensures we have no aggregate sets
        }

        private IQueryable<ItemModel> GetNonComponentItemsQuery()
        {
            return GetItemsQuery()
                   .Where(x => x.ItemTypeByte != (byte)ItemAndPieceType.Component) // Ensures non-component query does not include the Component Item Type
                   .Include(x => x.Pieces.Select(y => y.Material));
        }

        /// <summary>
        /// An item keeps its SealInformation unchanged when its id has no seal-group row, the group
        /// has no seal, or the row has no seal item. A new SealInformation is built only when all
        /// three are present.
        /// </summary>
        private void FillSealInformation(IEnumerable<ItemModel> items, long structureDatabaseId)
        {
            var sealDictionary = GetItemDatabaseIdToSealDictionary(structureDatabaseId);
            foreach (ItemModel item in items)
            {
                if (!sealDictionary.TryGetValue(item.DatabaseId, out var sealGroup))
                {
                    continue;
                }
                var seal = sealGroup.StructureGroup?.Seal;
                if (seal == null)
                {
                    continue;
                }

                var sealItem = sealGroup.SealItem;
                if (sealItem == null)
                {
                    continue;
                }

                item.SealInformation = new SealInformation(seal, sealItem);
            }
        }

        /// <summary>
        /// Keys each seal-group row of this structure by item id. ToDictionary throws if two rows
        /// share an item id, so an item can sit in at most one seal group of the structure.
        /// </summary>
        private Dictionary<long, SealGroupItemModel> GetItemDatabaseIdToSealDictionary(long structureDatabaseId)
        {
            return DataContext.SealGroupItems.Include(x => x.SealItem)
                              .Include(x => x.StructureGroup.Seal)
                              .AsNoTracking()
                              .Where(x => x.StructureGroup.GroupTypeByte == (byte)StructureGroupType.SealGroup &&
                                     x.StructureGroup.StructureDatabaseId == structureDatabaseId)
                              .ToDictionary(x => x.ItemDatabaseId);
        }
    }
}
