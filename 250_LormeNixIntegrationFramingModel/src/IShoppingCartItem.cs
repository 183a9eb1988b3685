/*
 * The name and id shared by carts, cart groups, material groups and consolidation groups.
 */
using System;

namespace LormeNix.Integration.FramingModel
{
    public interface IShoppingCartItem
    {
        string Name { get; }
        Guid ID { get; }
    }
}
