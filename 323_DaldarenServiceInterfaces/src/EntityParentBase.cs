using Daldaren.Shared;
using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Represents a parent entity that can contain child entities.
    /// </summary>
    [Serializable]
    public abstract class EntityParentBase : EntityBase, IEntityParent
    {
        // Abstract property to get the internal entity collection
        public abstract EntityCollection InternalEntities { get; }

        // Default constructor
        public EntityParentBase() : base()
        {
        }

        // Constructor to copy from another EntityParentBase instance
        public EntityParentBase(EntityParentBase toCopy) : base(toCopy)
        {
        }

        // Method to add an entity to the internal entity collection
        public virtual bool AddEntity(IEntity e)
        {
            // The entity is added first and only then gets its Parent set and the EntityAdded hook
            // called. A duplicate entity returns false with no side effects.
            if (AddEntityWithoutSettingParentContainer(e))
            {
                e.Parent = this;
                EntityAdded(e);
                return true;
            }
            return false;
        }

        // Method to add an entity to the internal entity collection without setting the parent container
        public virtual bool AddEntityWithoutSettingParentContainer(IEntity e)
        {
            // Contains makes adding idempotent, so the same entity cannot appear twice in the
            // collection.
            if (!InternalEntities.Contains(e))
            {
                InternalEntities.Add(e);
                return true;
            }
            return false;
        }

        // Method to find the closest entity of a specific type
        public virtual IEntity FindClosestOfType(ref HitTestDetail detail)
        {
            // The search runs over Entities rather than InternalEntities.
            return EntityEnumerableUtilities.FindClosestOfType(Entities, ref detail);
        }

        // Method to remove an entity from the internal entity collection
        public virtual bool RemoveEntity(IEntity e)
        {
            // EntityRemoved runs while e.Parent still points at this parent. The Parent link is
            // cleared afterwards, and only if the entity was actually in the collection.
            if (InternalEntities.Remove(e))
            {
                EntityRemoved(e);
                e.Parent = null;
                return true;
            }
            return false;
        }
    }
}
