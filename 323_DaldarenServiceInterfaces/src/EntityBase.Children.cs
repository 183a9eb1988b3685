using System;
using System.Collections.Generic;
using Daldaren.Shared;

// The copy, children, change and level members of the entity base that part 193's CAD lines call
// (written from their callers; no part declares them).
namespace Daldaren.ServiceInterfaces
{
    public partial interface IModify
    {
        /// <summary>
        /// A duplicate of the entity (not necessarily a deep copy).
        /// </summary>
        IModify Copy();
    }

    public abstract partial class EntityBase
    {
        /// <summary>
        /// A new entity (its own identity) made from another; each kind copies its own state.
        /// </summary>
        protected EntityBase(EntityBase toCopy)
            : this()
        {
            ViewTypeCreatedIn = toCopy.ViewTypeCreatedIn;
        }

        /// <summary>
        /// The entities this one holds: a container's own entities, none for other kinds unless
        /// they hold some.
        /// </summary>
        public virtual IEnumerable<IEntity> Entities
        {
            get { return (this as IEntityContainer)?.InternalEntities ?? new EntityCollection(); }
        }

        /// <summary>
        /// The entities held of the type (searched into when recursive).
        /// </summary>
        public EntityCollection GetAllEntitiesOfType(Type type, bool recursive)
        {
            return Entities.GetAllEntitiesOfType(type, recursive);
        }

        /// <summary>
        /// The bottom elevation of the level that holds the entity; 0 outside a level.
        /// </summary>
        public float EntityBottomElevation
        {
            get { return ContainingLevel?.EntityBottomElevation ?? 0f; }
        }

        /// <summary>
        /// The nearest entity above this one that is a T; null when none is.
        /// </summary>
        public T FindParent<T>() where T : class
        {
            return EntityParentSearch.FindParent<T>(this);
        }

        /// <summary>
        /// Tells the entity that it, or an entity it holds, changed: the news goes up to its parent.
        /// </summary>
        public virtual void EntityChanged(IEntity entity, EntityChangeType changeType)
        {
            Parent?.EntityChanged(entity, changeType);
        }

        /// <summary>
        /// Tells the entity that an entity it holds was updated (the short form of the above).
        /// </summary>
        public virtual void EntityChanged(IEntity entity)
        {
            EntityChanged(entity, EntityChangeType.UPDATE);
        }

        /// <summary>
        /// Called after an entity was added to this one.
        /// </summary>
        public virtual void EntityAdded(IEntity entity)
        {
            EntityChanged(this, EntityChangeType.ChildModified);
        }

        /// <summary>
        /// Called after an entity was taken out of this one (while it still names this parent).
        /// </summary>
        public virtual void EntityRemoved(IEntity entity)
        {
            EntityChanged(this, EntityChangeType.RemovedSubEntity);
        }

        /// <summary>
        /// Moves the entity from its container to the level; false when it is in no container or
        /// the level refuses it.
        /// </summary>
        public static bool AssignEntityToNewLevel(IEntity entity, BribeLio level)
        {
            if (level == null || entity.Parent == level)
                return false;
            IEntityContainer container = entity.Parent as IEntityContainer;
            if (container == null || !container.RemoveEntity(entity))
                return false;
            level.AddEntity(entity);
            entity.Parent = level;
            level.EntityChanged(entity, EntityChangeType.Add);
            return true;
        }
    }
}
