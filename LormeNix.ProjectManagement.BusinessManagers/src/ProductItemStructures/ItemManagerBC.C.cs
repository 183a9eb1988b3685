using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The item reads the projects screens (part 182) call: the items under a transaction,
    /// structure, set or component item, and an item's parent and structure.
    /// </summary>
    public partial class ItemManagerBC
    {
        /// <summary>
        /// The item manager the entity mapper holds.
        /// </summary>
        public static ItemManagerBC Instance
        {
            get { return ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>(); }
        }

        /// <summary>
        /// The items of a transaction (all its structures'), a structure, a set or a component item;
        /// with includeChildItems the items each component item holds too, at every depth.
        /// </summary>
        public IEnumerable<Item> GetItems(BaseEntity parent, bool includeChildItems = true)
        {
            IEnumerable<Item> items;
            switch (parent)
            {
                case OrderTransaction orderTransaction:
                    items = orderTransaction.Structures.SelectMany(structure => structure.Items);
                    break;
                case Structure structure:
                    items = structure.Items;
                    break;
                case Set set:
                    items = set.Items;
                    break;
                case ComponentItem componentItem:
                    items = componentItem.ComponentItemsCollection;
                    break;
                default:
                    items = Enumerable.Empty<Item>();
                    break;
            }

            var result = new List<Item>();
            foreach (Item item in items)
            {
                AddItem(result, item, includeChildItems);
            }

            return result;
        }

        private static void AddItem(List<Item> result, Item item, bool includeChildItems)
        {
            result.Add(item);
            if (includeChildItems && item is ComponentItem componentItem && componentItem.ComponentItemsCollection != null)
            {
                foreach (ComponentItem child in componentItem.ComponentItemsCollection)
                {
                    AddItem(result, child, true);
                }
            }
        }

        /// <summary>
        /// The structure's items (those inside its component items too) that the aggregate set
        /// gathers.
        /// </summary>
        public IEnumerable<Item> GetAllAggregatedItemsByStructure(Structure structure, Set aggregateSet)
        {
            return GetItems(structure, true)
                .Where(item => item is IAggregateItem aggregateItem && aggregateItem.AggregateSetId == aggregateSet.Id)
                .ToList();
        }

        /// <summary>
        /// The entity that holds an item: its structure, a set of it or a component item; null when
        /// the item's transaction does not hold it.
        /// </summary>
        public static BaseEntity GetParentByItem(Item item)
        {
            Structure structure = GetStructureByItem(item);
            return structure == null ? null : ItemBC.GetParentFromStructureByItemId(structure, item.Id);
        }

        /// <summary>
        /// The structure an item belongs to, read from its transaction.
        /// </summary>
        public static Structure GetStructureByItem(Item item)
        {
            OrderTransaction orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(item.OrderTransactionId);
            return orderTransaction?.Structures.FirstOrDefault(structure => structure.Id == item.StructureId);
        }
    }
}
