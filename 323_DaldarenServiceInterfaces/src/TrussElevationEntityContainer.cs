using System.Collections;
using System.Collections.Generic;
using System.Linq;

// The entities a truss shows in its elevation (its user loads and design entities there), which
// no part holds: written from part 004's outlooker truss, which lists them among its entities,
// and part 204's truss header, which fills and clears them as its elevation view is refreshed.
namespace Daldaren.ServiceInterfaces
{
    public class TrussElevationEntityContainer : ICollection<IEntity>
    {
        private readonly List<IEntity> userLoadEntities = new List<IEntity>();
        private readonly List<IEntity> designEntities = new List<IEntity>();

        /// <summary>
        /// Every entity the elevation holds.
        /// </summary>
        public EntityCollection AllEntities { get; } = new EntityCollection();

        /// <summary>Whether the elevation shows entities that are not containers (loads, design entities).</summary>
        public bool HasNonContainerTypeEntities()
        {
            return this.Any(entity => !(entity is IEntityContainer));
        }

        /// <summary>Drops the user loads the elevation shows.</summary>
        public void ClearElevationViewEntities(IEntityParent owner)
        {
            foreach (IEntity entity in userLoadEntities)
                AllEntities.Remove(entity);
            userLoadEntities.Clear();
        }

        /// <summary>Shows the job's user loads that the truss carries (those naming it among their supporting entities).</summary>
        public void AddUserLoadElevationEntities(IEntityParent owner, IJob job)
        {
            if (job == null)
                return;
            IEntity truss = owner as IEntity;
            foreach (IEntity entity in job)
            {
                IEnumerable<IEntity> candidates = entity is IEntityContainer container
                    ? container.GetAllEntitiesOfType(typeof(IUserLoad), true).Cast<IEntity>().Concat(new[] { entity })
                    : new[] { entity };
                foreach (IEntity candidate in candidates)
                {
                    IUserLoad load = candidate as IUserLoad;
                    if (load == null || userLoadEntities.Contains(candidate))
                        continue;
                    if (load.SupportingEntities != null && load.SupportingEntities.Contains(truss))
                    {
                        userLoadEntities.Add(candidate);
                        AllEntities.Add(candidate);
                    }
                }
            }
        }

        /// <summary>Shows the truss's own entities that belong in its elevation (its design entities there), in place of those shown before.</summary>
        public void UpdateTrussDesignEntitiesForElevation(IEntityParent owner)
        {
            foreach (IEntity entity in designEntities)
                AllEntities.Remove(entity);
            designEntities.Clear();
            if (owner == null)
                return;
            foreach (IEntity entity in owner.Entities)
            {
                if (entity is IElevationViewEntity && !designEntities.Contains(entity))
                {
                    designEntities.Add(entity);
                    AllEntities.Add(entity);
                }
            }
        }

        /// <summary>
        /// The truss's design entities the elevation shows (part 215's entity creator makes them
        /// again as the design changes): set, they take the place of those shown before.
        /// </summary>
        public List<IEntity> TrussDesignEntities
        {
            get { return designEntities; }
            set
            {
                List<IEntity> entities = value == null ? new List<IEntity>() : value.ToList();
                foreach (IEntity entity in designEntities)
                    AllEntities.Remove(entity);
                designEntities.Clear();
                foreach (IEntity entity in entities)
                {
                    designEntities.Add(entity);
                    AllEntities.Add(entity);
                }
            }
        }

        /// <summary>Drops everything the elevation shows.</summary>
        public void ClearEntities(IEntityParent owner)
        {
            userLoadEntities.Clear();
            designEntities.Clear();
            AllEntities.Clear();
        }

        public int Count
        {
            get { return AllEntities.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public void Add(IEntity item)
        {
            AllEntities.Add(item);
        }

        public void Clear()
        {
            ClearEntities(null);
        }

        public bool Contains(IEntity item)
        {
            return AllEntities.Contains(item);
        }

        public void CopyTo(IEntity[] array, int arrayIndex)
        {
            foreach (IEntity entity in AllEntities)
                array[arrayIndex++] = entity;
        }

        public bool Remove(IEntity item)
        {
            userLoadEntities.Remove(item);
            designEntities.Remove(item);
            return AllEntities.Remove(item);
        }

        public IEnumerator<IEntity> GetEnumerator()
        {
            return ((IEnumerable<IEntity>)AllEntities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
