using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.UI.ViewModel
{
    /// <summary>
    /// Fills the collections a view model exposes.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds each item, in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
            {
                throw new ArgumentNullException(nameof(collection));
            }

            foreach (var item in items ?? throw new ArgumentNullException(nameof(items)))
            {
                collection.Add(item);
            }
        }
    }
}
