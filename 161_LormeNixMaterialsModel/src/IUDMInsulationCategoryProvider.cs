/*
 * A user-defined category that lists UDMInsulation materials and inserts new ones within a
 * caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMInsulationCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IUDMInsulationProvider> GetInsulationMaterials();
        IUDMInsulationProvider InsertInsulation(ITransactionProvider transaction, UDMInsulation item);
    }
}
