using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>The forms of the entity search that part 204's wall and components call.</summary>
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>The entities of the type among these and all they hold (a wall's members stand in its components).</summary>
        public static EntityCollection GetAllEntitiesOfType(this IEnumerable<IEntity> entities, Type type)
        {
            return entities.GetAllEntitiesOfType(type, true);
        }

        /// <summary>The entities of the type the parent holds, searched into.</summary>
        public static EntityCollection GetAllEntitiesOfType(IEntityParent parent, Type type)
        {
            return GetAllEntitiesOfType(parent, type, true);
        }

        /// <summary>The entities of the type the parent holds (searched into, the children each entity
        /// holds included, when includeQueuedChildren: part 088's gable end bracing names the flag).</summary>
        public static EntityCollection GetAllEntitiesOfType(this IEntityParent parent, Type type, bool includeQueuedChildren)
        {
            return GetAllEntitiesOfType<IEntityParent>(parent, type, includeQueuedChildren);
        }
    }
}
