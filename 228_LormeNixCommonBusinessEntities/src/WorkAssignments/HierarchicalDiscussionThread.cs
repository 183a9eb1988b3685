/*
 * Models one node of a discussion tree. Each node holds an associated object, identified by type,
 * database id, Guid and reference, together with its work assignments and child nodes. The
 * identity values are fixed at construction. The item and child lists start empty, and callers
 * fill them through the list references the properties return, so a tree is built by creating each
 * node and adding it to a parent's Children.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.BusinessEntities.WorkAssignments
{
    public class HierarchicalDiscussionThread
    {
        private readonly WorkAssignmentAssociatedObjectType _associatedObjectType;
        private readonly string _associatedObjectTypeName;
        private readonly long _associatedObjectDbId;
        private readonly Guid _associatedObjectId;
        private readonly string _associatedObjectReference;
        private readonly bool _isAssociatedObjectArchivedOrPurged;

        private readonly List<WorkAssignment> _discussionThreadItems;

        private readonly List<HierarchicalDiscussionThread> _children;

        public HierarchicalDiscussionThread(
            WorkAssignmentAssociatedObjectType associatedObjectType,
            long associatedObjectDbId,
            Guid associatedObjectId,
            string associatedObjectReference,
            bool isAssociatedObjectArchivedOrPurged)
        {
            _associatedObjectType = associatedObjectType;
            // The type name is converted once here, so it always matches the type passed to the
            // constructor.
            _associatedObjectTypeName = WorkAssignment.ConvertAssociatedObjectTypeToString(_associatedObjectType);
            _associatedObjectDbId = associatedObjectDbId;
            _associatedObjectId = associatedObjectId;
            _associatedObjectReference = associatedObjectReference;
            _isAssociatedObjectArchivedOrPurged = isAssociatedObjectArchivedOrPurged;

            _discussionThreadItems = new List<WorkAssignment>();

            _children = new List<HierarchicalDiscussionThread>();
        }

        public WorkAssignmentAssociatedObjectType AssociatedObjectType { get { return _associatedObjectType; } }

        public string AssociatedObjectTypeName { get { return _associatedObjectTypeName; } }

        public long AssociatedObjectDbId { get { return _associatedObjectDbId; } }

        public Guid AssociatedObjectId { get { return _associatedObjectId; } }

        public string AssociatedObjectReference { get { return _associatedObjectReference; } }

        public bool IsAssociatedObjectArchivedOrPurged { get { return _isAssociatedObjectArchivedOrPurged; } }

        public List<WorkAssignment> DiscussionThreadItems { get { return _discussionThreadItems; } }

        /// <summary>
        /// Checks only this node's own items; a node with none can still have children that do.
        /// </summary>
        public bool HasAnyDiscussionThreadItems { get { return _discussionThreadItems.Any(); } }

        /// <summary>
        /// Returns the live list rather than a copy, and adding to it is how the hierarchy is
        /// built.
        /// </summary>
        public List<HierarchicalDiscussionThread> Children { get { return _children; } }
    }
}
