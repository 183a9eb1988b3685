/*
 * Immutable set of values that tells a work assignment view model what to load. Every value is
 * fixed in the constructor and exposed through a get-only property. The permission flag defaults
 * to true when the caller leaves it out.
 */
using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.WorkAssignments;

namespace LormeNix.Common.UI.WorkAssignments
{
    public class WorkAssignmentViewModelInitializeArguments
    {
        private readonly long? _workAssignmentId;
        private readonly Guid? _getByUserId;
        private readonly string _associatedObjectName;
        private readonly long? _associatedObjectDbId;
        private readonly WorkAssignmentAssociatedObjectType _associatedObjectType;
        private readonly bool _isAssociatedObjectArchived;
        private readonly Guid _facilityId;
        private readonly Guid _ownerShellId;
        private readonly bool _hasAssignmentsPermission;

        public WorkAssignmentViewModelInitializeArguments(long? workAssignmentId, Guid? getByUserId, string associatedObjectName, long? associatedObjectDbId, WorkAssignmentAssociatedObjectType associatedObjectType, bool isAssociatedObjectArchived, Guid facilityId, Guid ownerShellId, bool hasAssignmentsPermission = true)
        {
            _workAssignmentId = workAssignmentId;
            _getByUserId = getByUserId;
            _associatedObjectName = associatedObjectName;
            _associatedObjectDbId = associatedObjectDbId;
            _associatedObjectType = associatedObjectType;
            _isAssociatedObjectArchived = isAssociatedObjectArchived;
            _facilityId = facilityId;
            _ownerShellId = ownerShellId;
            _hasAssignmentsPermission = hasAssignmentsPermission;
        }
        public long? WorkAssignmentId
        {
            get { return _workAssignmentId; }
        }
        /// <summary>
        /// When set, MultipleWorkAssignmentsViewModel lists this user's assignments and ignores
        /// AssociatedObjectDbId.
        /// </summary>
        public Guid? GetByUserId
        {
            get { return _getByUserId; }
        }
        /// <summary>
        /// Shown after the object type text in the window title of object-based lists.
        /// </summary>
        public string AssociatedObjectName
        {
            get { return _associatedObjectName; }
        }       
        /// <summary>
        /// Used for listing only when GetByUserId is null. With both null, no list is loaded.
        /// </summary>
        public long? AssociatedObjectDbId
        {
            get { return _associatedObjectDbId; }
        }
        /// <summary>
        /// Passed with the id when listing by business object, and turned into title text.
        /// </summary>
        public WorkAssignmentAssociatedObjectType AssociatedObjectType
        {
            get { return _associatedObjectType; }
        }
        public bool IsAssociatedObjectArchived
        {
            get { return _isAssociatedObjectArchived; }
        }
        public Guid FacilityId
        {
            get { return _facilityId; }
        }
        public Guid OwnerShellId
        {
            get { return _ownerShellId; }
        }
        /// <summary>
        /// Whether the user may save and delete work assignments in the dialog.
        /// </summary>
        public bool HasAssignmentsPermission
        {
            get { return _hasAssignmentsPermission; }
        }
    }
}
