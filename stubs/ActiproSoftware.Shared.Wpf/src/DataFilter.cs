// Stand-in for ActiproSoftware.Windows.Data.Filtering (ActiproSoftware.Shared.Wpf): the base of a
// filter that a data control asks, item by item, whether to show the item.
namespace ActiproSoftware.Windows.Data.Filtering
{
    /// <summary>What a filter decides for one item.</summary>
    public enum DataFilterResult
    {
        /// <summary>The item is shown.</summary>
        Included,

        /// <summary>The item is hidden, and its descendants with it.</summary>
        ExcludedWithDescendants,
    }

    /// <summary>A filter that the control calls for each item it would show.</summary>
    public abstract class DataFilterBase : IDataFilter
    {
        /// <summary>Decides whether the item is shown; context is the control's own state.</summary>
        public abstract DataFilterResult Filter(object item, object context);
    }
}
