using System;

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
    }
}
