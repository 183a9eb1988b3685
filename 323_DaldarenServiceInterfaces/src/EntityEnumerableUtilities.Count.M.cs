using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>How many entities there are, with those they hold when recursive.</summary>
        public static int Count(this IEnumerable<IEntity> entities, bool recursive)
        {
            return entities.Filter<IEntity>(recursive).Count();
        }

        /// <summary>How many of the entities (with those they hold when recursive) are of the kind.</summary>
        public static int Count<T>(this IEnumerable<IEntity> entities, bool recursive)
        {
            return entities.Filter<T>(recursive).Count();
        }
    }
}
