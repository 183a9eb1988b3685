// Stand-in for ActiproSoftware.Shared.Wpf's collection extensions, as the report view models
// (part 081) call them: adding a sequence to a list; the admin triggers (part 135) remove
// the items that match.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ActiproSoftware.Windows.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>Adds the items to the collection, in their order.</summary>
        public static void AddRange<T>(this IList<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
                collection.Add(item);
        }

        /// <summary>Removes every item that matches; the number removed.</summary>
        public static int RemoveAll<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            var matches = collection.Where(predicate).ToList();
            foreach (T item in matches)
                collection.Remove(item);
            return matches.Count;
        }
    }
}
