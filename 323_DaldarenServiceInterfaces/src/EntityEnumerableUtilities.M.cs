using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    public static partial class EntityEnumerableUtilities
    {
        /// <summary>Whether the sequence has no item (part 204 asks it of filtered entities, as of collections).</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return !items.Any();
        }
    }
}
