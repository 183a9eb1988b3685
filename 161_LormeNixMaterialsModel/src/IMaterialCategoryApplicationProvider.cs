/*
 * Wraps one MaterialCategoryApplication; Update takes an application category id along with the
 * item.
 */
using System;

namespace LormeNix.Materials.Model
{
    public interface IMaterialCategoryApplicationProvider : IProvider
    {
        MaterialCategoryApplication MaterialCategoryApplication { get; }

        // Database
        IMaterialCategoryApplicationProvider Update(ITransactionProvider transaction, MaterialCategoryApplication item, Guid appCatId);
    }
}
