/*
 * The Hybrid form of the predefined user material category, with Hybrid-typed listing and insert
 * members.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IHybridCategoryProvider : IPredefinedUserMaterialCategoryProvider<Hybrid>
    {
        IEnumerable<IHybridProvider> GetHybridMaterials();
        IHybridProvider InsertHybrid(ITransactionProvider transaction, Hybrid item);
    }
}
