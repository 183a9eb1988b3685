using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Utilities
{
    /// <summary>
    /// Helpers for collections.
    /// </summary>
    public static class CollectionUtilities
    {
        /// <summary>
        /// Adds the item unless the collection already holds it.
        /// </summary>
        public static void AddUnique<T>(this ICollection<T> collection, T item)
        {
            if (!collection.Contains(item))
            {
                collection.Add(item);
            }
        }

        /// <summary>
        /// Adds the item to the untyped list (an ArrayList of points) unless the list already holds it.
        /// </summary>
        public static void AddUnique(IList list, object item)
        {
            if (!list.Contains(item))
            {
                list.Add(item);
            }
        }
    }
}
