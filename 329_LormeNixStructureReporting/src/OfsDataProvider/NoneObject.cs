/*
 * Acts as a synthetic IEntityParent that groups entities not held by a real container, with its
 * own Guid, a reference to the real container it belongs to and a set of containers whose entities
 * are left out. NoneObjectNeeded decides whether such a group is needed for a container type, and
 * GetEntitiesNotExcluded pulls matching entities from the container minus those inside excluded
 * containers. The IEntityParent notifications keep the internal entity list in step with
 * additions, removals and replacements, while the change, selection and copy notifications do
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces.Stacking;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public class NoneObject : IEntityParent
    {
        /// <summary>
        /// These defaults matter only for the private constructor; the public one overwrites
        /// containerType, container and the excluded set.
        /// </summary>
        private readonly NoneContainerType containerType = NoneContainerType.Bundle;
        private List<IEntity> internalEntities = new List<IEntity>();
        /// <summary>
        /// A new Guid is generated for each instance, so the ID is not derived from the container.
        /// </summary>
        private readonly Guid id = Guid.NewGuid();
        private readonly IEntityParent containerEntity;
        private readonly IEnumerable<IEntity> excludedEntityContainers = Enumerable.Empty<IEntity>();

        private NoneObject()
        {

        }

        public NoneObject(NoneContainerType containerType, IEntityParent container, IEnumerable<IEntity> excludedEntContainers)
        {
            this.containerType = containerType;
            containerEntity = container;
            excludedEntityContainers = excludedEntContainers;

        }

        /// <summary>
        /// Returns true on the first IStackable entity that is unstacked in Bundle mode, or not
        /// ContainedInReferenceUnit in TrussAssembly mode; any other container type, or no
        /// stackable entity at all, gives false.
        /// </summary>
        public static bool NoneObjectNeeded(NoneContainerType containerType, IEntityParent parentEntity)
        {
            Type stackType = typeof(IStackable);
            foreach (IEntity entity in EntityEnumerableUtilities.Filter(parentEntity.Entities, true, stackType))
            {
                if (containerType == NoneContainerType.Bundle)
                {
                    if ((entity as IStackable).IsStacked == false)
                    {
                        return true;
                    }
                }
                else if (containerType == NoneContainerType.TrussAssembly)
                {
                    if (entity.ContainedInReferenceUnit == false)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public List<IEntity> GetEntitiesNotExcluded( Type typeLookingFor)
        {
            List<IEntity> retList = new List<IEntity>();

            // An entity is kept unless some excluded container that is an IEntityParent contains
            // it; excluded entries that are not IEntityParent are ignored.
            foreach (IEntity entToInspect in EntityEnumerableUtilities.Filter(ContainerEntity.Entities, true, typeLookingFor))
            {
                bool exclude = false;
                foreach (IEntity exclEnt in ExcludedEntityContainers)
                {
                    IEntityParent parentEnt = exclEnt as IEntityParent;
                    if (parentEnt != null)
                    {
                        exclude = IsContainedInParent(parentEnt, entToInspect);

                        if (exclude)
                        {
                            break;
                        }
                    }
                }

                if (!exclude)
                {
                    retList.Add(entToInspect);
                }
            }
            return retList;
        }

        /// <summary>
        /// For a bundle, a stacked entity also counts as contained when its associated stacked
        /// panel is inside the bundle, even if the entity itself is not.
        /// </summary>
        private bool IsContainedInParent(IEntityParent parentEnt, IEntity entityLookingFor)
        {
            IStackable stackable = entityLookingFor as IStackable;
            if (parentEnt is IBundleEx && stackable != null &&
                stackable.IsStacked && stackable.AssociatedStackedPanel != null &&
                EntityEnumerableUtilities.Contains(parentEnt.Entities, (IEntity)stackable.AssociatedStackedPanel, true))
            {
                return true;
            }

            if (EntityEnumerableUtilities.Contains(parentEnt.Entities, entityLookingFor, true))
            {
                return true;
            }

            return false;
        }

        #region IEntityParent Members
        public NoneContainerType ContainerType
        {
            get
            {
                return containerType;
            }
        }
        /// <summary>
        /// Yields lazily over the live list, so adding or removing entities while enumerating makes
        /// List throw InvalidOperationException.
        /// </summary>
        public IEnumerable<IEntity> Entities
        {
            get
            {
                foreach (IEntity entity in internalEntities)
                {
                    yield return entity;
                }
            }
        }

        public Guid ID
        {
            get
            {
                return id;
            }
        }

        /// <summary>
        /// Resolves the job from the container: the container itself if it is a job, its
        /// ContainingJob if it is an entity, otherwise null.
        /// </summary>
        public IJob Job
        {
            get 
            {
                if (containerEntity is IJob)
                {
                    return containerEntity as IJob;
                }

                if (containerEntity is IEntity)
                {
                    return (containerEntity as IEntity).ContainingJob;
                }

                return null;
            }
        }

        public IEntityParent ContainerEntity
        {
            get
            {
                return containerEntity;
            }
        }

        public IEnumerable<IEntity> ExcludedEntityContainers
        {
            get
            {
                return excludedEntityContainers;
            }
        }
        public void EntityAdded(IEntity entity)
        {
            internalEntities.Add(entity);
        }

        public void EntityChanged(IEntity entity, EntityChangeType changeType)
        {

        }
        public void EntityChanged(IEntity entity)
        {
            
        }

        public void EntityRemoved(IEntity entity)
        {
            internalEntities.Remove(entity);
        }

        /// <summary>
        /// The replacement is appended at the end rather than put at the old entity's position; an
        /// old entity not in the list is simply not removed.
        /// </summary>
        public void EntityReplaced(IEntity entityBeingReplaced, IEntity entityToReplaceWith)
        {
            this.EntityRemoved(entityBeingReplaced);
            this.EntityAdded(entityToReplaceWith);
        }
        public void EntitySelected(IEntity entity)
        {

        }

        /// <summary>
        /// Always allows the delete; no entity state is checked.
        /// </summary>
        public bool InitiateEntityDelete( IEntity e )
        {
            return true;
        }

        public virtual void EntityCopied(IEntity entityBeingCopied, IEntity copyOfEntity)
        {
            
        }
        #endregion
    }
}
