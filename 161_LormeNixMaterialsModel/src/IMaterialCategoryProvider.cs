/*
 * Wraps one MaterialCategory together with the ids of its application categories, and reaches the
 * materials, design regions and aggregate products under it.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IMaterialCategoryProvider : IProvider
    {
        MaterialCategory MaterialCategory { get; }
        IEnumerable<Guid> ApplicationCategoryIds { get; }

        // Database
        IMaterialCategoryProvider Update(ITransactionProvider transaction, MaterialCategory item);
        void Delete(ITransactionProvider transaction, IMaterialCategoryProvider self);

        /// <summary>
        /// Materials and aggregate products are read within a transaction, while GetDesignRegions
        /// takes none.
        /// </summary>
        IEnumerable<IMaterialProvider> GetMaterials(ITransactionProvider transaction);

        DesignRegionLookup GetDesignRegions();

        List<IAggregateProductProvider> GetAggregateProducts(ITransactionProvider transaction);
        IAggregateProductProvider InsertAggregateProduct(ITransactionProvider transaction, AggregateProduct item);
    }
}
