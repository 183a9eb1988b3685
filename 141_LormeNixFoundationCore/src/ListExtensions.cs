using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Core.Collections
{
    /// <summary>
    /// List searches for the lists that have none of their own (e.g. an observable collection).
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// The index of the first item that matches, or -1.
        /// </summary>
        public static int FindIndex<T>(this IList<T> list, Predicate<T> match)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (match(list[i]))
                    return i;
            }
            return -1;
        }
    }
}
