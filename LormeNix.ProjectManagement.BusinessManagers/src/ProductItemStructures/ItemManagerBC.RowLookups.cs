using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The look-ups the dashboard's grid gadgets (part 144) and the scheduling screens (part 183)
    /// make of a result row's item.
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// The database ids of the item's transaction (Key) and structure (Value), read by part 117's
        /// item DAC; (0, 0) where the item has none.
        /// </summary>
        public KeyValuePair<long, long> GetForeignKeyIdByItemsId(long itemDbId)
        {
            return new ItemDAC { DataContext = DAC.DataContext }.GetForeignKeyIdByItemsId(itemDbId);
        }

        /// <summary>
        /// The items (by id and database id) with what their units are worked out from (their
        /// pieces and pricing), read by the item BC's GetEntitiesToCalculateUnits; a cached item is
        /// given as cached. In the order given; an item not found is left out.
        /// </summary>
        public IEnumerable<Item> GetItemsForCalculatingUnits(IEnumerable<KeyValuePair<Guid, long>> itemData)
        {
            List<KeyValuePair<Guid, long>> ids = (itemData ?? Enumerable.Empty<KeyValuePair<Guid, long>>()).ToList();
            if (ids.Count == 0)
            {
                return new List<Item>();
            }

            var containers = (IEnumerable<EntitiesInMasterContainer>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                ItemBC.CustomFunction.GetEntitiesToCalculateUnits, typeof(Item), ids.Select(id => id.Value).ToArray());

            Dictionary<Guid, Item> read = (containers ?? Enumerable.Empty<EntitiesInMasterContainer>())
                .Where(c => c.EntityType == typeof(Item))
                .SelectMany(c => c.Entities.OfType<Item>())
                .GroupBy(item => item.Id)
                .ToDictionary(g => g.Key, g => g.First());

            var items = new List<Item>();
            foreach (KeyValuePair<Guid, long> id in ids)
            {
                Item item = Lookup(id.Key);
                if (item == null)
                {
                    read.TryGetValue(id.Key, out item);
                }

                if (item != null)
                {
                    items.Add(item);
                }
            }

            return items;
        }
    }
}
