/*
 * A shopping cart item that holds a sequence of material groups.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IShoppingCartGroup : IShoppingCartItem
    {
        IEnumerable<IMaterialGroup> MaterialGroups { get; }
    }
}
