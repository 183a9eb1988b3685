/*
 * Business component for the entries of a facility item list. Whatever master container type is
 * passed, it names FacilityItemList as the parent type.
 */
using System;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Infrastructure.BC;

namespace LormeNix.Administration.BusinessLogic.StandardItemLists
{
    /// <summary>
    /// Default Constructor Call for FacilityItemListItemBC
    /// </summary>
    public class FacilityItemListItemBC : ChildEntityBC<FacilityItemListItem>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] {typeof(FacilityItemList)};
        }
    }
}
