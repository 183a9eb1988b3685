/*
 * A user-defined category that lists UDMStripBracing materials and inserts new ones within a
 * caller's transaction.
 */
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IUDMStripBracingCategoryProvider : IUserDefinedMaterialCategoryProvider
    {
        IEnumerable<IUDMStripBracingProvider> GetStripBracingMaterials();
        IUDMStripBracingProvider InsertStripBracing(ITransactionProvider transaction, UDMStripBracing item);
    }
}
