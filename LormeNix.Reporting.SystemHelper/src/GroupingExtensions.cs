using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Groups list items that one comparer finds equal, each group ordered by a second comparer.
    /// </summary>
    public static class GroupingExtensions
    {
        /// <summary>
        /// The items grouped by <paramref name="groupComparer"/> (groups in its order) and, within
        /// each group, sorted by <paramref name="sortComparer"/>.
        /// </summary>
        public static IList<T[]> GroupBySortBy<T>(this IEnumerable<T> items, IComparer<T> groupComparer, IComparer<T> sortComparer)
        {
            List<T> sorted = items.ToList();
            sorted.Sort((a, b) =>
            {
                int result = groupComparer.Compare(a, b);
                return result != 0 ? result : sortComparer.Compare(a, b);
            });
            var groups = new List<T[]>();
            int start = 0;
            for (int index = 1; index <= sorted.Count; ++index)
            {
                if (index == sorted.Count || groupComparer.Compare(sorted[start], sorted[index]) != 0)
                {
                    groups.Add(sorted.GetRange(start, index - start).ToArray());
                    start = index;
                }
            }
            return groups;
        }
    }

    /// <summary>Reads a multimap's values into a ref argument, for callers that pass one.</summary>
    public static class MultiMapExtensions
    {
        /// <summary>The key's values, where the key is held; the argument is left as it was otherwise.</summary>
        public static bool TryGetValues<TKey, TValue>(this MultiMap<TKey, TValue> map, TKey key, ref IEnumerable<TValue> values)
        {
            if (!map.TryGetValues(key, out IList<TValue> found)) return false;
            values = found;
            return true;
        }
    }
}
