using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Production;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The manager controller of groups: the structure or order transaction that holds a group,
    /// the items in it, and the production groups made from a production sort.
    /// </summary>
    public partial class GroupManagerBC : RootEntityManagerBC<Group, GroupManagerBC>
    {
        protected override bool Realize(Group entity)
        {
            return true;
        }

        /// <summary>
        /// The structure that holds a structure group (its container).
        /// </summary>
        public Structure GetStructureContainingGroup(Group group)
        {
            return ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(group.GroupContainerId);
        }

        /// <summary>
        /// The id and database id of the order transaction that holds the group with this database
        /// id, read by the order transaction controller under the group kind's name; throws where
        /// there is none.
        /// </summary>
        public KeyValuePair<Guid, long> GetOtDatabaseIdOfGroup(long groupDbId, GroupType groupType)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<KeyValuePair<Guid, long>?, OrderTransaction>(
                OrderTransactionBC.CustomFunction.GetOrderTransactionIdByEntity, groupDbId, groupType.ToString()).Value;
        }

        /// <summary>
        /// The items of a group with their quantities.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, int>> GetItemIdsInGroup(Group group)
        {
            return group.GroupItems.OfType<GroupItem>().Select(gi => new KeyValuePair<Guid, int>(gi.ItemId, gi.Quantity));
        }

        /// <summary>
        /// Saves one production group of the structure for each group of a production sort (named
        /// after its workstation, in the sort's order), holding the sorted entities as its items;
        /// gives their database ids.
        /// </summary>
        public IEnumerable<long> CreateProductionGroups(Guid structureId, IEnumerable<IProductionEntityGroup> sortedEntityGroups)
        {
            Structure structure = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().Get(structureId);
            var productionGroupIds = new List<long>();
            int order = 0;
            foreach (IProductionEntityGroup sortedGroup in sortedEntityGroups)
            {
                var productionGroup = new StructureProductionGroup
                {
                    Reference = sortedGroup.WorkstationName,
                    WorkStationsId = sortedGroup.WorkstationId == Guid.Empty ? null : sortedGroup.WorkstationId,
                    GroupContainerId = structure.Id,
                    GroupContainerDbId = structure.DatabaseId.GetValueOrDefault(),
                    ItemOrder = order++
                };
                foreach (IProductionEntity entity in sortedGroup.Entities)
                {
                    productionGroup.GroupItems.Add(new GroupItem
                    {
                        ItemId = entity.EntityId,
                        ItemDbId = entity.EntityDbId,
                        Quantity = entity.Quantity,
                        ContainerId = productionGroup.Id,
                        ContainerGroupType = GroupType.StructureProductionGroup,
                        ItemOrder = entity.SortOrder
                    });
                }
                Insert(productionGroup);
                productionGroupIds.Add(productionGroup.DatabaseId.GetValueOrDefault());
            }
            return productionGroupIds;
        }
    }
}
