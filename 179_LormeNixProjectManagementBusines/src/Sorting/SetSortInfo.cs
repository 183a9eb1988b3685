/*
 * Sort record for a set that also keeps its structure, optional parent set, selection list id and
 * datum height. Its sort parent is the parent set when there is one, otherwise the structure, so a
 * top-level set sorts under its structure; level-set status follows SetType once that is assigned.
 */
using System;
using LormeNix.Common.BusinessEntities.SystemConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class SetSortInfo : SortInfo
    {
        /// <summary>
        /// Not readonly: only the SetType setter updates it, and only when the new type differs
        /// from the current one, so it stays false until SetType changes.
        /// </summary>
        bool _isALevelSet;
        readonly double? _datumHeight;
        readonly Guid _structureId;
        readonly Guid? _parentSetId;
        readonly Guid _applicationSelectionListId;
        private ApplicationSelectionListItemType _setType;

        public Guid ApplicationSelectionListId
        {
            get { return _applicationSelectionListId; }
        }

        public ApplicationSelectionListItemType SetType
        {
            get { return _setType; }
            set
            {
                if (_setType != value)
                {
                    _setType = value;
                    _isALevelSet = _setType == ApplicationSelectionListItemType.Level;
                }
            }
        }

        public Guid StructureId
        { get { return _structureId; } }

        public Guid? ParentSetId
        { get { return _parentSetId; } }

        public bool IsALevelSet
        {
            get { return _isALevelSet; }
        }

        public double? DatumHeight
        {
            get { return _datumHeight; }
        }

        /// <summary>
        /// True only for a level set that has a datum height; a level set without one is not a
        /// model level set.
        /// </summary>
        public bool IsAModelLevelSet
        {
            get { return IsALevelSet ? DatumHeight != null : false; }
        }

        public SetSortInfo(Guid projectId, Guid structureId, Guid? parentSetId, Guid setId, int sortIndex, long createdTime, string name, Guid applicationSelectionListId, double? DatumHeight, long projectDbId, long structureDbId, long? parentSetDbId, long setDbId, SortOwnerType ownerType)
            : base(projectId, parentSetId ?? structureId, setId, ownerType, sortIndex, createdTime, name, projectDbId, parentSetDbId ?? structureDbId, setDbId)
        {
            _structureId = structureId;
            _parentSetId = parentSetId;
            _applicationSelectionListId = applicationSelectionListId;
            _datumHeight = DatumHeight;
        }
    }
}
