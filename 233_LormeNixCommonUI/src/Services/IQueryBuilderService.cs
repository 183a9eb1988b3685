using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Common.UI.Services
{
    /// <summary>
    /// Creates and edits query models and answers the permission checks that decide which
    /// query-building actions are offered.
    /// </summary>
    public interface IQueryBuilderService
    {
        /// <summary>
        /// The filter type decides which kind of query is created.
        /// </summary>
        QueryModel AddNewQuery(FilterType filterType);

        /// <summary>
        /// Returns a query model rather than changing the one passed in, so callers should use the
        /// result.
        /// </summary>
        QueryModel EditQueryModel(QueryModel model);


        /// <summary>
        /// Checks if User has permissions to add new QueryModel
        /// </summary>
        /// <returns><see langword="true"/> if user has permissions, otherwise <see langword="false"/></returns>
        bool HasSystemPermission();

        /// <summary>
        /// Checks if User has permissions to add new QueryModel
        /// </summary>
        /// <returns><see langword="true"/> if user has permissions, otherwise <see langword="false"/></returns>
        bool HasUserPermission();

        /// <summary>
        /// Checks if User has permissions to edit users query model.
        /// </summary>
        /// <param name="model">The query model to be checked.</param>
        /// <returns><see langword="true"/> if user has permissions, otherwise <see langword="false"/></returns>
        bool HasPermission(QueryModel model);

        /// <summary>
        /// Governs whether refresh rates may be changed, separately from the permissions to add or
        /// edit queries.
        /// </summary>
        bool HasRefreshRatePermission();
    }
}
