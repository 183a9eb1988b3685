using System;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    public partial interface IGroupManagerBC
    {
        Group GetGroupByIdAndType(long groupDbId, GroupType groupType);
    }

    /// <summary>
    /// A group by its database id and kind (the management integration's editable API, part 153,
    /// finds the group a tracking point belongs to).
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// The group with this database id where it is of the kind given (a delivery or production
        /// group of either level for the level-free kinds); null where none is stored or it is of
        /// another kind.
        /// </summary>
        public Group GetGroupByIdAndType(long groupDbId, GroupType groupType)
        {
            Group group = Get(Guid.Empty, groupDbId);
            return group != null && IsOfKind(group.GroupType, groupType) ? group : null;
        }

        private static bool IsOfKind(GroupType actual, GroupType kind)
        {
            if (actual == kind)
            {
                return true;
            }

            switch (kind)
            {
                case GroupType.Delivery:
                    return actual == GroupType.StructureDeliveryGroup || actual == GroupType.ProjectDeliveryGroup;
                case GroupType.Production:
                    return actual == GroupType.StructureProductionGroup || actual == GroupType.ProjectProductionGroup;
                default:
                    return false;
            }
        }
    }
}
