/*
 * A user-defined category that lists UDMSheet materials and inserts new ones in a transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMSheetCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IUDMSheetProvider> GetSheetMaterials();
        IUDMSheetProvider InsertSheet(ITransactionProvider transaction, UDMSheet item);
    }
}
