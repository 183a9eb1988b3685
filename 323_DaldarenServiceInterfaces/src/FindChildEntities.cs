using System;
using System.Collections.Generic;

namespace Daldaren.ServiceInterfaces
{
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>
        /// The entities whose ID is one of the IDs given (searched into when recursive), in the
        /// order they are met; an ID no entity has gives nothing. Unless allowMultipleMatchesPerID,
        /// only the first entity met of each ID is taken (part 185's model-only group reads them).
        /// </summary>
        public static List<IEntity> FindChildEntities(this IEnumerable<IEntity> entities, IEnumerable<Guid> ids, bool recursive, bool allowMultipleMatchesPerID)
        {
            var found = new List<IEntity>();
            var wanted = new HashSet<Guid>(ids ?? new Guid[0]);
            var matched = new HashSet<Guid>();
            if (entities == null || wanted.Count == 0)
                return found;
            foreach (IEntity entity in Walk(entities, recursive))
            {
                if (entity == null || !wanted.Contains(entity.ID))
                    continue;
                if (!matched.Add(entity.ID) && !allowMultipleMatchesPerID)
                    continue;
                found.Add(entity);
            }
            return found;
        }
    }
}
