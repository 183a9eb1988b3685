/*
 * A shopping cart item that holds a sequence of consolidation groups.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IMaterialGroup : IShoppingCartItem
    {
        IEnumerable<IConsolidationGroup> ConsolidationGroups { get; }
    }
}
