using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class CollectionHelper
    {
        public delegate bool TryDeriveKey<TItem, TKey>(TItem item, out TKey key);

        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> collection)
        {
            return collection == null || !collection.Any();
        }

        /// <summary>A size by size array of rows, each row its own array.</summary>
        public static T[][] CreateSquareArray<T>(int size)
        {
            T[][] rows = new T[size][];
            for (int i = 0; i < size; i++)
                rows[i] = new T[size];
            return rows;
        }

        /// <summary>The items in the comparer's order (a stable sort); a list already in order is returned as it is.</summary>
        public static IList<T> EnsureSorted<T>(this IEnumerable<T> items, IComparer<T> comparer)
        {
            var list = items as IList<T> ?? items.ToList();
            for (int i = 1; i < list.Count; i++)
            {
                if (comparer.Compare(list[i - 1], list[i]) > 0)
                    return list.OrderBy(item => item, comparer).ToList();
            }
            return list;
        }

        /// <summary>Sorts the items and groups those the comparer finds equal, in order.</summary>
        public static IList<T[]> GroupBy<T>(this IEnumerable<T> items, IComparer<T> comparer)
        {
            var result = new List<T[]>();
            List<T> group = null;
            foreach (var item in EnsureSorted(items, comparer))
            {
                if (group != null && comparer.Compare(group[0], item) != 0)
                {
                    result.Add(group.ToArray());
                    group = null;
                }
                (group ?? (group = new List<T>())).Add(item);
            }
            if (group != null)
                result.Add(group.ToArray());
            return result;
        }

        /// <summary>Indexes the items by the key derived from each; items without a key are left out.</summary>
        public static MultiMap<TKey, TItem> MapBy<TKey, TItem>(IEnumerable<TItem> items, TryDeriveKey<TItem, TKey> tryDeriveKey, bool allowDuplicateValues = true)
        {
            var result = new MultiMap<TKey, TItem>(allowDuplicateValues);
            if (items != null)
            {
                foreach (var item in items)
                {
                    if (tryDeriveKey(item, out TKey key))
                        result.Add(key, item);
                }
            }
            return result;
        }

        public static ReadOnlyObservableCollection<T> LazyCreateReadOnlyObservableCollection<T>(this ObservableCollection<T> source, ref ReadOnlyObservableCollection<T> readOnly)
        {
            return readOnly ?? (readOnly = new ReadOnlyObservableCollection<T>(source));
        }

        /// <summary>The read-only view over the list, made on first use and kept in readOnly.</summary>
        public static ReadOnlyCollection<T> LazyCreateReadOnlyCollection<T>(this IList<T> source, ref ReadOnlyCollection<T> readOnly)
        {
            return readOnly ?? (readOnly = new ReadOnlyCollection<T>(source));
        }
    }
}
