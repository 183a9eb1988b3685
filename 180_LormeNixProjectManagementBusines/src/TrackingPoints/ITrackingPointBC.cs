/*
 * Contract for updating parent tracking point details from added and removed group items of a
 * group, for a given owner type, returning broken rules.
 */
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessLogic.TrackingPoints
{
    public interface ITrackingPointBC
    {
        IList<BrokenRule> UpdateParentTrackingPointDetails(IEnumerable<IGroupItem> addedGroupItems, IEnumerable<IGroupItem> removedGroupItems, Group group, BusinessObjectType trackingPointOwnerType, bool autoPopulateSdg = false);
    }
}
