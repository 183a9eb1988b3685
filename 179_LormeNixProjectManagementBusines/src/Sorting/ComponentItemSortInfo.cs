/*
 * Carries the sort keys of a component item, which may sit under both a parent set and a parent
 * item, by handing every constructor argument to ItemSortInfo.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class ComponentItemSortInfo : ItemSortInfo
    {
        /// <summary>
        /// ownerType moves to sixth place for the base call, and the parent item ids are passed
        /// through, unlike the composite and individual item kinds.
        /// </summary>
        public ComponentItemSortInfo(Guid projectId, Guid structureId, Guid? parentSetId, Guid? parentItemId, Guid itemId, int sortIndex,
                                     long createdTime, string name, long projectDbId, long structureDbId, long? parentSetDbId,
                                     long? parentItemDbId, long itemDbId, SortOwnerType ownerType) : base(projectId, structureId, parentSetId, parentItemId, itemId,
                                                            ownerType, sortIndex, createdTime, name, projectDbId, structureDbId,
                                                            parentSetDbId, parentItemDbId, itemDbId)
        {
            
        }
    }
}
