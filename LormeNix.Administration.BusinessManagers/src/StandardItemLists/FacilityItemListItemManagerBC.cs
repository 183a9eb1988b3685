using System;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.StandardItemLists
{
    /// <summary>
    /// The manager controller of the items of facility item lists.
    /// </summary>
    public class FacilityItemListItemManagerBC : ChildEntityManagerBC<FacilityItemListItem, FacilityItemListItemManagerBC>
    {
        protected override bool Realize(FacilityItemListItem entity)
        {
            return true;
        }

        /// <summary>
        /// A new item of the material, picked from the application category or the material
        /// category given, that belongs to no list yet.
        /// </summary>
        public static FacilityItemListItem CreateLimitedUseItem(Guid materialId, Guid? applicationCategoryId, Guid? materialCategoryId)
        {
            return new FacilityItemListItem
            {
                MaterialId = materialId,
                ApplicationCategoryId = applicationCategoryId,
                MaterialCategoryId = materialCategoryId
            };
        }

        /// <summary>
        /// A new item (its own id) with the values of the source.
        /// </summary>
        public static FacilityItemListItem CopyItem(FacilityItemListItem source)
        {
            return new FacilityItemListItem(source);
        }
    }
}
