using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.DataAccess.StandardItemLists;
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

        /// <summary>
        /// The facility item lists active on a structure (by its database id), each with the
        /// structure it is linked to.
        /// </summary>
        public IEnumerable<(Guid FacilityItemListId, long StructureDbId)> GetActiveFacilityLists(long structureDbId)
        {
            return ((FacilityItemListDAC)DAC).GetActiveFacilityLists(structureDbId)
                .Select(link => (FacilityItemListId: link.Item1, StructureDbId: link.Item2)).ToList();
        }

        /// <summary>
        /// Makes the facility item list active on the structure (by its database id).
        /// </summary>
        public void InsertActiveFacilityItemList(Guid facilityItemListId, long structureDbId)
        {
            ((FacilityItemListDAC)DAC).InsertActiveFacilityList(facilityItemListId, structureDbId);
        }
    }
}
