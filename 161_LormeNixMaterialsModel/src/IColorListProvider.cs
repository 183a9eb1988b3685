/*
 * Holds one ColorList. Update also takes a block Guid along with the transaction.
 */
using System;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.Model
{
    public interface IColorListProvider : IProvider
    {
        ColorList ColorList { get; }
        IColorListProvider Update(ITransactionProvider transaction, ColorList item, Guid idBlock);
    }
}
