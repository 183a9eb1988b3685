using System;
using System.Collections.Generic;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// Something the sort engine orders: its id, its parent's id, its product type and the values
    /// it is sorted by.
    /// </summary>
    public interface ISortable
    {
        string SortableItemId { get; }

        string SortableItemParentId { get; }

        Guid SortProductTypeId { get; }

        KeyValueContainer Values { get; }
    }

    /// <summary>
    /// The values that a sortable item is sorted by.
    /// </summary>
    public class KeyValueContainer
    {
        private readonly Dictionary<OrderFilterKey, object> _items = new Dictionary<OrderFilterKey, object>();

        /// <summary>
        /// The item's value under each key it is sorted or grouped by.
        /// </summary>
        public IDictionary<OrderFilterKey, object> Items
        {
            get { return _items; }
        }

        /// <summary>
        /// Sets the value under the key, in place of one it held.
        /// </summary>
        public void Set(OrderFilterKey key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }

            _items[key] = value;
        }
    }
}
