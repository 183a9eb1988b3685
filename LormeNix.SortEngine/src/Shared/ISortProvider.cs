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

        /// <summary>
        /// Runs an activity of a sort over the groups of entities the sort sorted, for the session,
        /// and gives the entities it produced (the groups the projects shell creates).
        /// </summary>
        IEnumerable<ISortable> RunActivityAndGetResultEntities(ActivityInformation activityInformation, IEnumerable<IEnumerable<ISortable>> sortedGroups, ISortSessionContext sortContext);
    }
}
