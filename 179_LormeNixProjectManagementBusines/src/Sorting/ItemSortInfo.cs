using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    /// <summary>
    /// Sort info for an item. The parent is the enclosing item when there is one, else the
    /// enclosing set, else the structure.
    /// </summary>
    public class ItemSortInfo : SortInfo
    {
        private readonly Guid _structureId;
        private readonly Guid? _parentSetId;
        private readonly Guid? _parentItemId;

        public ItemSortInfo(Guid projectId, Guid structureId, Guid? parentSetId, Guid? parentItemId, Guid itemId,
            SortOwnerType ownerType, int sortIndex, long createdTime, string name, long projectDbId, long structureDbId,
            long? parentSetDbId, long? parentItemDbId, long itemDbId)
            : base(projectId, parentItemId ?? parentSetId ?? structureId, itemId, ownerType, sortIndex, createdTime, name,
                projectDbId, parentItemDbId ?? parentSetDbId ?? structureDbId, itemDbId)
        {
            _structureId = structureId;
            _parentSetId = parentSetId;
            _parentItemId = parentItemId;
        }

        public Guid StructureId
        {
            get { return _structureId; }
        }

        public Guid? ParentSetId
        {
            get { return _parentSetId; }
        }

        public Guid? ParentItemId
        {
            get { return _parentItemId; }
        }
    }
}
