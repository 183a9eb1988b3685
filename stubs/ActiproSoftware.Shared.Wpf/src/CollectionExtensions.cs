// Stand-in for ActiproSoftware.Shared.Wpf's collection extensions, as the report view models
// (part 081) call them: adding a sequence to any collection.
using System.Collections.Generic;

namespace ActiproSoftware.Windows.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>Adds the items to the collection, in their order.</summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }
    }
}
