/*
 * A shopping cart item that holds a sequence of cart groups.
 */
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
    public interface IShoppingCart : IShoppingCartItem
    {
        IEnumerable<IShoppingCartGroup> CartGroups { get; }
    }
}
