/*
 * A user-defined category that is also a design category, listing UDMRectangular materials and
 * inserting new ones within a transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMRectangularCategoryProvider : IUserDefinedMaterialCategoryProvider, IDesignMaterialCategoryProvider
    {
        IEnumerable<IUDMRectangularProvider> GetRectangularMaterials();
        IUDMRectangularProvider InsertRectangular(ITransactionProvider transaction, UDMRectangular item);
    }
}
