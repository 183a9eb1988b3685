// Stand-in for DevExpress.Data.Extensions' enumerable search (DevExpress.Data.v22.1), which the
// projects screens' import (part 182) calls on arrays: the index of the first element that matches.
using System;
using System.Collections.Generic;

namespace DevExpress.Data.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>The index of the first element that matches, or -1.</summary>
        public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }

            int index = 0;
            foreach (T element in source)
            {
                if (predicate(element))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }
    }
}
