using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The tracking points of a new item, as the import and the screens call them through the contract.
    /// </summary>
    public partial interface IItemManagerBC
    {
        void SetTrackingPointsForItem(Item item, Facility facility,
            Dictionary<BusinessObjectType, List<TrackingPointDefinitionGroup>> trackingPointGroupMap = null, Item sourceItem = null);
    }
}
