using System.Collections.ObjectModel;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// Provides descriptive information about a filtered query
    /// </summary>
    public interface IConditionsPacket
    {
        /// <summary>
        /// Conditions are evaluated in collection order, with parentheses and operands on each
        /// entry.
        /// </summary>
        ObservableCollection<IConditionFilter> Filters { get; }
    }
}
