using System;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// The group look-ups the scheduling screens (part 183) make of a schedule item's owner.
    /// </summary>
    public partial class GroupManagerBC
    {
        /// <summary>
        /// The group of that kind with the database id, read by itself from the database (and
        /// cached) as <see cref="GetGroupFromUnrealizedParent"/> reads it; null where there is none.
        /// </summary>
        public Group GetGroupByIdAndType(long groupDbId, GroupType groupType)
        {
            return GetGroupFromUnrealizedParent(Guid.Empty, groupDbId, groupType);
        }
    }
}
