using System.Collections.Generic;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Positions in collections.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// The index of the last item: one less than the count, -1 when the collection is empty.
        /// </summary>
        public static int LastIndex<T>(this ICollection<T> collection)
        {
            return collection.Count - 1;
        }
    }
}
