using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Reporting.SystemHelper
{
    public static partial class CollectionHelper
    {
        /// <summary>A rows by columns array of rows, each row its own array.</summary>
        public static T[][] CreateRectangularArray<T>(int rows, int columns)
        {
            T[][] result = new T[rows][];
            for (int i = 0; i < rows; i++)
                result[i] = new T[columns];
            return result;
        }

        /// <summary>Whether both lists hold equal items in the same order.</summary>
        public static bool AreEqual(IList left, IList right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (left == null || right == null || left.Count != right.Count)
                return false;
            for (int i = 0; i < left.Count; i++)
            {
                if (!Equals(left[i], right[i]))
                    return false;
            }
            return true;
        }

        /// <summary>Whether both dictionaries hold the same keys with equal values.</summary>
        public static bool AreEqual(IDictionary left, IDictionary right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (left == null || right == null || left.Count != right.Count)
                return false;
            foreach (DictionaryEntry entry in left)
            {
                if (!right.Contains(entry.Key) || !Equals(entry.Value, right[entry.Key]))
                    return false;
            }
            return true;
        }

        /// <summary>The items by the key each gives; a later item of a key already seen is left out.</summary>
        public static Dictionary<TKey, TItem> IndexBy<TKey, TItem>(IEnumerable<TItem> items, Func<TItem, TKey> keyOf)
        {
            var result = new Dictionary<TKey, TItem>();
            foreach (TItem item in items)
            {
                TKey key = keyOf(item);
                if (key != null && !result.ContainsKey(key))
                    result.Add(key, item);
            }
            return result;
        }
    }
}
