using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Foundation.Utilities.UI
{
    /// <summary>
    /// Fills the observable collections that views bind to.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Appends the items in order; each raises its own collection change.
        /// </summary>
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }
    }
}
