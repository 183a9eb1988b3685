using System;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.StandardItemLists
{
    /// <summary>
    /// The manager controller of facility item lists.
    /// </summary>
    public class FacilityItemListManagerBC : RootEntityManagerBC<FacilityItemList, FacilityItemListManagerBC>, IFacilityItemListManagerBC
    {
        /// <summary>
        /// A list loaded from the database gets its items, in their order.
        /// </summary>
        protected override bool Realize(FacilityItemList entity)
        {
            if (entity.ItemsCollection.Count == 0)
            {
                var items = ManagerBCMapper.Instance.GetManagerBC<FacilityItemListItemManagerBC, FacilityItemListItem>().GetByParent(typeof(FacilityItemList), entity.Id, entity.DatabaseId);
                if (items == null)
                {
                    return false;
                }

                Array.Sort(items, (first, second) => first.ItemOrder.CompareTo(second.ItemOrder));
                foreach (FacilityItemListItem item in items)
                {
                    entity.ItemsCollection.Add(item);
                }
            }

            return true;
        }

        /// <summary>
        /// A new list of the same facility, name and state, holding a copy of each item.
        /// </summary>
        public FacilityItemList Copy(FacilityItemList source)
        {
            var copy = new FacilityItemList { Name = source.Name, IsActive = source.IsActive, FacilityId = source.FacilityId };
            foreach (FacilityItemListItem item in source.Items)
            {
                FacilityItemListItem itemCopy = FacilityItemListItemManagerBC.CopyItem(item);
                itemCopy.FacilityItemListId = copy.Id;
                copy.ItemsCollection.Add(itemCopy);
            }

            return copy;
        }
    }
}
