/*
 * A user-defined category that lists UDMFastener materials and inserts new ones within a caller's
 * transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMFastenerCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IUDMFastenerProvider> GetFastenerMaterials();
        IUDMFastenerProvider InsertFastener(ITransactionProvider transaction, UDMFastener item);
    }
}
