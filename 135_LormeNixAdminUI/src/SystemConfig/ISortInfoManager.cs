using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// Manages the creation, deletion, and modification of SortInfo objects for different entity sets relative to given parent entities.  For example, the sort info 
    /// of trusses under a building, or buildings under a project.
    /// </summary>
    public interface ISortInfoManager
    {
        /// <summary>
        /// Gets the sort info for all entities in the given project.
        /// </summary>
        /// <param name="project">The project for which to fetch sort info.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns>An enumeration of entities that were fetched with sorting..</returns>
        IEnumerable<SortInfo> GetSortInfoForProject(Project project, bool includeItemsAndSets);

        /// <summary>
        /// Gets the sort info for all entities in the given project.
        /// </summary>
        /// <param name="projectdbId">The project for which to fetch sort info.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns>An enumeration of entities that were fetched with sorting.</returns>
        IEnumerable<SortInfo> GetSortInfoForProject(long projectdbId, bool includeItemsAndSets);

        /// <summary>
        /// Gets the sort info for children of the given entity.
        /// </summary>
        /// <param name="parentDbId">The database ID of the parent entity.</param>
        /// <param name="parentType">Type of the parent entity.</param>
        /// <param name="childType">Type of the child entity.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns>An enumeration of entities that were fetched with sorting.</returns>
        IEnumerable<SortInfo> GetSortInfoForChildrenOfEntity(long parentDbId, Type parentType, Type childType, bool includeItemsAndSets);

        /// <summary>
        /// Saves the sort info.
        /// </summary>
        /// <param name="sortInfo">The sort info.</param>
        /// <returns>A collection of broken rules, should any exist.</returns>
        IList<BrokenRule> SaveSortInfo(IEnumerable<SortInfo> sortInfo);

        /// <summary>
        /// Deletes the given sort info object.
        /// </summary>
        /// <param name="sortInfo">The sort info.</param>
        /// <returns>A collection of broken rules, should any exist.</returns>
        IList<BrokenRule> DeleteSortInfo(IEnumerable<SortInfo> sortInfo);

        /// <summary>
        /// Sorts the entities of an entire project.  For example, processing a report.
        /// </summary>
        /// <param name="project">The project, whose buildings and trusses we're sorting.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns>An enumeration of the entities that were fetched.</returns>
        IEnumerable<SortInfo> SortProjectEntities(Project project, SortType sortType, bool includeItemsAndSets);

        /// <summary>
        /// Sorts the children of the entity specified by <paramref name="parentId"/>.
        /// </summary>
        /// <param name="parentId">The parent id, whose children we wish to sort.</param>
        /// <param name="parentDbId">The database ID of the parent entity.</param>
        /// <param name="parentType">Type of the parent entity.</param>
        /// <param name="childType">Type of the child entity.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns></returns>
        IEnumerable<SortInfo> SortChildrenOfParentEntity(
            Guid parentId, long parentDbId, Type parentType, Type childType, SortType sortType, bool includeItemsAndSets);

        /// <summary>
        /// Creates default sort info from the given enumeration of entities.
        /// </summary>
        /// <param name="projectId">The project guid, to which the entities belong.</param>
        /// <param name="entities">The entities of the specified <paramref name="entityType"/> for which to create sort info.</param>
        /// <param name="parentId">The parent id of the entities, which must also be known.</param>
        /// <param name="sortType">Type of the sort.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="parentType">Type of the parent entity.</param>
        /// <param name="projectDbId">The project's database ID.</param>
        /// <param name="parentDbId">The parent's database ID.</param>
        /// <param name="isModelImportOrSync">Is Model Import or model sync being performed.</param>
        /// <param name="includeItemsAndSets">Includes Items and sets in the hierarchy.</param>
        /// <returns></returns>
        IEnumerable<SortInfo> CreateSortInfo(Guid projectId, IEnumerable<BaseEntity> entities, Guid parentId, SortType sortType, Type entityType, Type parentType, long projectDbId, long parentDbId, bool isModelImportOrSync, bool includeItemsAndSets);
    }
}
