/*
 * Sort record for a group: passes its project, parent and group ids, owner type, index, creation
 * time and reference straight to SortInfo.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class GroupSortInfo : SortInfo
    {
        public GroupSortInfo(Guid projectId, Guid parentId, Guid groupId, SortOwnerType ownerType, int sortIndex, long createdTime, string reference, long projectDbId, long parentDbId, long groupDbId) : base(projectId, parentId, groupId, ownerType, sortIndex, createdTime, reference, projectDbId, parentDbId, groupDbId) { }
    }
}
