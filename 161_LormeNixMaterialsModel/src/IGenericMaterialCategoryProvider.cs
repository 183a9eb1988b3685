/*
 * A user-defined material category that lists its GenericMaterial entries and inserts new ones
 * within a caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IGenericMaterialCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IGenericMaterialProvider> GetGenericMaterials();
        IGenericMaterialProvider InsertGeneric(ITransactionProvider transaction, GenericMaterial item);
    }
}
