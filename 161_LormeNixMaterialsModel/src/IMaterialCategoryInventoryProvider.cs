/*
 * Wraps one MaterialCategoryInventory; Update takes a block id along with the item.
 */
using System;

namespace LormeNix.Materials.Model
{
    public interface IMaterialCategoryInventoryProvider : IProvider
    {
        MaterialCategoryInventory MaterialCategoryInventory { get; }

        // Database
        IMaterialCategoryInventoryProvider Update(ITransactionProvider transaction, MaterialCategoryInventory item, Guid idBlock);
    }
}
