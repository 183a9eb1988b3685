/*
 * The OddSize form of the predefined user material category, with OddSize-typed listing and insert
 * members.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IOddSizeCategoryProvider : IPredefinedUserMaterialCategoryProvider<OddSize>
    {
        IEnumerable<IOddSizeProvider> GetOddSizeMaterials();
        IOddSizeProvider InsertOddSize(ITransactionProvider transaction, OddSize item);
    }
}
