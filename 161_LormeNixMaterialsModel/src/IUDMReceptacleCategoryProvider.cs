/*
 * A user-defined category that lists UDMReceptacle materials and inserts new ones within a
 * caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMReceptacleCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IUDMReceptacleProvider> GetReceptacleMaterials();
        IUDMReceptacleProvider InsertReceptacle(ITransactionProvider transaction, UDMReceptacle item);
    }
}
