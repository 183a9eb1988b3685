/*
 * Manages GroupItem child entities. It reads them from three consecutive result sets of a reader
 * into one container entry. After a packaging or transport group item is inserted, it repoints
 * associated items of the other kind to the new item's database id and saves each change. It also
 * builds new GroupItem instances from a Group, either with a given id and association or with a
 * fresh id and none.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.DataAccess.Groups;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    public class GroupItemBC : ChildEntityBC<GroupItem>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Group), typeof(StructureGroup), typeof(StructureDeliveryGroup), typeof(StructureProductionGroup), typeof(BandingPack), typeof(InvoiceGroup) };
        }

        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            // `as` gives null if the mapped DAC is not an IEntityCreator, and CreateEntities would
            // then throw NullReferenceException.
            IEntityCreator entityCreator = DACMapper.Instance.GetDAC(this.DataContext, typeof(GroupItem).Name) as IEntityCreator;

            // Only the count of this list is used: it fixes three result sets, read in the order
            // structure group, invoice group, banding pack. The types themselves are never passed
            // to the creator.
            List<Type> resultOrder = new List<Type>();
            resultOrder.Add(typeof(StructureGroup));
            resultOrder.Add(typeof(InvoiceGroup));
            resultOrder.Add(typeof(BandingPack));

            List<BaseEntity> entities = new List<BaseEntity>();
            for (int i = 0; i < resultOrder.Count; i++)
            {
                entities.AddRange(entityCreator.CreateEntities(dataReader));
                // NextResult is skipped after the last set, so the reader is left on the third
                // result set.
                if (i < resultOrder.Count - 1)
                    dataReader.NextResult();
            }
            // Rows from all three sets are merged into one entry typed GroupItem, with nothing
            // recording which set each row came from.
            EntitiesInMasterContainer result = new EntitiesInMasterContainer(typeof(GroupItem), GetParentTypesForChildrenOfMasterContainer(masterContainerType), entities);
            return new EntitiesInMasterContainer[] { result };
        }

        protected override IEnumerable<BrokenRule> AfterDatabaseInsert(BaseEntity entity)
        {
            IEnumerable<BrokenRule> rules = new List<BrokenRule>();

            GroupItem item = entity as GroupItem;
            // Only packaging and transport items trigger association updates; for any other group
            // type nothing changes, and the returned rules are always empty.
            if (item.ContainerGroupType == GroupType.PackagingGroup || item.ContainerGroupType == GroupType.TransportGroup)
            {
                IList<GroupItem> items;
                GroupItemDAC groupItemDAC = (GroupItemDAC)this.DAC;
                //Update all GroupItems of the opposite GroupType with the Item_Id.
                items = groupItemDAC.GetGroupItemsByItems_Id(item.ItemDbId, true);
                foreach (GroupItem gi in items)
                {
                    // Matches an item in another container, of the other group type, whose id is
                    // the one the new item references. For example, a new packaging item with
                    // DatabaseId 50 and AssociatedGroupItemDbId 20 makes transport item 20 point
                    // back at 50.
                    if (gi.ContainerDbId != item.ContainerDbId && gi.ContainerGroupType != item.ContainerGroupType && gi.DatabaseId == item.AssociatedGroupItemDbId)
                    {
                        gi.AssociatedGroupItemDbId = item.DatabaseId;
                        // Each match is saved with its own Update call.
                        Update(gi);
                    }
                }

                //if the newly inserted GroupItem is a packaging item, update all transport items with the Item_Id.
                //when a transport item is added, the system would have already updated associono=null to associono=<id> so no need to reupdate associono=null.
                if (item.ContainerGroupType == GroupType.PackagingGroup)
                {
                    // This second query checks only the id match, not the container or group type.
                    items = groupItemDAC.GetGroupItemsByItems_Id(item.ItemDbId, false);
                    foreach (GroupItem gi in items)
                    {
                        if (gi.DatabaseId == item.AssociatedGroupItemDbId)
                        {
                            gi.AssociatedGroupItemDbId = item.DatabaseId;
                            Update(gi);
                        }
                    }
                }
            }

            return rules;
        }

        /// <summary>
        /// Database ids are copied only when present; otherwise ContainerDbId and ItemDbId keep the
        /// default from the GroupItem constructor.
        /// </summary>
        public static GroupItem CreateGroupItem(Group group, Guid groupItemId, Guid itemId, Int32 quantity, Nullable<Int64> associatedGroupItemDbId, Nullable<Int64> itemDbId)
        {
            GroupItem groupItem = new GroupItem(groupItemId);
            groupItem.ContainerGroupType = group.GroupType;
            groupItem.ContainerId = group.Id;
            if (group.DatabaseId.HasValue)
                groupItem.ContainerDbId = group.DatabaseId.Value;
            groupItem.ItemId = itemId;
            if (itemDbId.HasValue)
                groupItem.ItemDbId = itemDbId.Value;
            groupItem.Quantity = quantity;
            groupItem.AssociatedGroupItemDbId = associatedGroupItemDbId;
            return groupItem;
        }

        public static GroupItem CreateGroupItem(Group group, Guid itemId, Int32 quantity, Nullable<Int64> itemDbId)
        {
            // Uses a new random id and no associated group item.
            GroupItem groupItem = CreateGroupItem(group, Guid.NewGuid(), itemId, quantity, null, itemDbId);
            return groupItem;
        }
    }
}
