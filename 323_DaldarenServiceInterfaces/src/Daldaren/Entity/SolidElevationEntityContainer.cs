using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;

// What a solid member shows in its elevation view beside itself (parts 087 and 204 fill it).
namespace Daldaren.Entity
{
    /// <summary>
    /// The entities a solid member shows in its elevation view: its design entities (supports,
    /// connector geometry), which it holds as their parent, and the elevation view entities it
    /// already holds, which are only listed.
    /// </summary>
    public class SolidElevationEntityContainer : EngineeringElevationEntityContainer
    {
        private readonly List<IEntity> designEntities = new List<IEntity>();
        private readonly List<IEntity> elevationViewEntities = new List<IEntity>();

        /// <summary>
        /// The design entities, held by the member.
        /// </summary>
        public override IList<IEntity> AllEntities
        {
            get { return designEntities; }
        }

        /// <summary>
        /// The member's own entities shown in the elevation view.
        /// </summary>
        public IEnumerable<IEntity> ElevationViewEntities
        {
            get { return elevationViewEntities; }
        }

        /// <summary>
        /// Whether it holds a design entity that is not itself a container.
        /// </summary>
        public bool HasNonContainerTypeEntities()
        {
            return designEntities.Any(entity => !(entity is IEntityContainer));
        }

        /// <summary>
        /// Lists the member's entities that are shown in the elevation view.
        /// </summary>
        public void AddElevationEntities(IEntityParent owner)
        {
            foreach (IEntity entity in owner.Entities)
            {
                if (entity is IElevationViewEntity && !designEntities.Contains(entity) && !elevationViewEntities.Contains(entity))
                    elevationViewEntities.Add(entity);
            }
        }

        /// <summary>
        /// Adds a design entity with the member as its parent.
        /// </summary>
        public void AddSolidDesignEntity(IEntityParent owner, IEntity entity)
        {
            designEntities.Add(entity);
            entity.Parent = owner;
        }

        /// <summary>
        /// Takes a design entity out; it no longer has a parent.
        /// </summary>
        public void RemoveSolidDesignEntity(IEntity entity)
        {
            if (designEntities.Remove(entity))
                entity.Parent = null;
        }

        /// <summary>
        /// Empties the container: the member's design entities lose their parent.
        /// </summary>
        public void ClearEntities(IEntityParent owner)
        {
            foreach (IEntity entity in designEntities.Where(entity => entity.Parent == owner))
                entity.Parent = null;
            designEntities.Clear();
            elevationViewEntities.Clear();
        }
    }
}
