/*
 * Shared by the data provider and the facility provider. It covers anything that owns part code
 * materials under a facility id: listing them by category, fetching one by material id within a
 * transaction, and inserting one.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IPartCodeParentProvider
    {
        Guid FacilityId { get; }

        List<IPartCodeMaterialProvider> GetPartCodeMaterials(Guid matCatId);
        IPartCodeMaterialProvider GetPartCodeMaterial(ITransactionProvider transaction, Guid materialId);
        IPartCodeMaterialProvider InsertPartCodeMaterial(ITransactionProvider transaction, PartCodeMaterial item);
    }
}
