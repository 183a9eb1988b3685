/*
 * Wraps one PartCodeMaterial, together with its part code items and a settable Exists flag.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IPartCodeMaterialProvider : IProvider
    {
        bool Exists { get; set; }
        PartCodeMaterial PartCodeMaterial { get; }

        // Database
        IPartCodeMaterialProvider Update(ITransactionProvider transaction, PartCodeMaterial item);
        /// <summary>
        /// The caller passes isDeleteStockLengthPartCodes on each delete, so the same call covers
        /// both choices about stock length part codes.
        /// </summary>
        void Delete(ITransactionProvider transaction, IPartCodeMaterialProvider self, bool isDeleteStockLengthPartCodes);
        List<IPartCodeItemProvider> GetPartCodeItems(ITransactionProvider transaction);
        IPartCodeItemProvider InsertPartCodeItem(ITransactionProvider transaction, PartCodeItem item);
    }
}
