using System;
using System.Collections.Generic;
using LormeNix.SortEngine.Config.Entities;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// A provider of what the sort engine sorts (the program's sort plug-in): its id, its scheme
    /// categories and the product types of a category.
    /// </summary>
    public interface ISortProvider
    {
        Guid ProviderId { get; }

        IEnumerable<SchemeCategory> GetSchemeCategories();

        IEnumerable<SortProductType> GetProductTypes(Guid schemeCategoryId);
    }
}
