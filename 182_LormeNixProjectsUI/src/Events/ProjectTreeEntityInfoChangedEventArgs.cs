/*
 * Describes a change to project tree entities: the kind of change, the entity and parent types,
 * the affected entities, and the parent by both Guid and database id, scoped to a shell. The list
 * constructor takes entities as given, the single-entity constructor wraps one entity in a new
 * one-item list, and the third chains to the second to add Reselect. Every field is read-only
 * after construction.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.UI.Events;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Events
{
    public sealed class ProjectTreeEntityInfoChangedEventArgs : ShellAwareEventArgs
    {
        private readonly ChangeType _entityChangeType;
        private readonly Type _entityType;
        private readonly Type _parentType;
        private readonly Guid _parentEntityId;
        private readonly IList<BaseEntity> _entities;
        private readonly long _parentEntityDbId;

        //added for scenario where we need to version the parent (template) and add a child file to the parent 
        private readonly bool _isVersionedEntity;
        #region "Constructors"
        public ProjectTreeEntityInfoChangedEventArgs(
            ChangeType entityChangeType, 
            Type entityType, 
            Type parentType, 
            IList<BaseEntity> entities, 
            Guid parentEntityId,
            Guid shellId,
            long parentEntityDbId)
            : base(shellId)
        {
            _entityChangeType = entityChangeType;
            _entityType = entityType;
            _parentType = parentType;
            // The caller's list is kept by reference, so later changes the caller makes to it show
            // through Entities.
            _entities = entities;
            _parentEntityId = parentEntityId;
            _parentEntityDbId = parentEntityDbId;

            // The list form cannot mark a versioned entity; only the single-entity constructors
            // accept that flag.
            _isVersionedEntity = false;
        }

        public ProjectTreeEntityInfoChangedEventArgs(
            ChangeType entityChangeType, 
            Type entityType,
            Type parentType,
            BaseEntity entity,
            Guid parentEntityId,
            Guid shellId,
            long parentEntityDbId,
            bool isVersionedEntity = false)
            : base(shellId)
        {
            _entityChangeType = entityChangeType;
            _entityType = entityType;
            _parentType = parentType;
            // Wrapping the single entity keeps Entities a list in every case, so subscribers
            // handle one entity and many the same way.
            _entities = new List<BaseEntity> {entity};
            _parentEntityId = parentEntityId;
            _parentEntityDbId = parentEntityDbId;

            _isVersionedEntity = isVersionedEntity;
        }

        /// <summary>
        /// Single-entity form that says whether the tree selects the node again after the change
        /// (a refresh from an overview that keeps its own selection does not).
        /// </summary>
        public ProjectTreeEntityInfoChangedEventArgs(
            ChangeType entityChangeType,
            Type entityType,
            Type parentType,
            BaseEntity entity,
            Guid parentEntityId,
            Guid shellId,
            long? databaseId,
            bool reselect)
            : this(entityChangeType, entityType, parentType, entity, parentEntityId, shellId, databaseId ?? 0)
        {
            // Runs after the chained constructor, which leaves IsVersionedEntity false and turns a
            // null databaseId into 0; for example, databaseId null gives ParentEntityDbId 0.
            Reselect = reselect;
        }
        #endregion

        public ChangeType EntityChangeType
        {
            get { return _entityChangeType; }
        }

        public Type EntityType
        {
            get { return _entityType; }
        }

        public Type ParentType
        {
            get { return _parentType; }
        }

        public Guid ParentEntityId
        {
            get { return _parentEntityId; }
        }

        public IList<BaseEntity> Entities
        {
            get { return _entities; }
        }

        public long ParentEntityDbId
        {
            get { return _parentEntityDbId; }
        }

        public bool IsVersionedEntity
        {
            get { return _isVersionedEntity; }
        }

        /// <summary>
        /// Whether the tree selects the changed node again; true unless the publisher says not.
        /// </summary>
        public bool Reselect { get; } = true;

        #region ProjectTreeEntityInfoChangedEventArgs Enums

        /// <summary>
        /// Values are numbered explicitly from 0 to 6, so a value converted to or from an integer
        /// keeps its meaning even if members are reordered.
        /// </summary>
        public enum ChangeType
        {
            PropertyChanged = 0,
            EntityAdded = 1,
            EntityRemoved = 2,
            ModelImportOrSync = 3,
            RefreshTree = 4,
            RefreshTreeMultiquote = 5,
            RefreshTreeSortOrder = 6

        }

        #endregion
    }

}
