/*
 * Adds composite materials to a user-defined material category provider: it lists them and inserts
 * new ones, each as an ICompositeMaterialProvider.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface ICompositeMaterialCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<ICompositeMaterialProvider> GetCompositeMaterials(ITransactionProvider transaction);

        ICompositeMaterialProvider InsertComposite(ITransactionProvider transaction, CompositeMaterial item);
    }
}
