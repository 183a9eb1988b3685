using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Query;
using QueryModel = LormeNix.Management.Projects.EntityFramework.Models.Query.QueryModel;

namespace LormeNix.ProjectManagement.BusinessManagers.QueryService
{
    /// <summary>
    /// The saved searches (queries with their calculated values and gadget) of the database that
    /// the data context names, read through the Entity Framework query repository (part 017),
    /// as the management metadata API (part 153) lists and runs them.
    /// </summary>
    public class QueryService
    {
        private readonly IQueryRepository _repository;

        public QueryService(IDataContext dataContext)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException(nameof(dataContext));
            }

            _repository = new QueryRepository(new QueryDataContext(dataContext.ConnectionString));
        }

        /// <summary>
        /// The user's own and the public queries of the filter type that pass the filter and the
        /// user's privileges.
        /// </summary>
        public IEnumerable<QueryModel> GetModelsByUser(Guid userId, FilterType type, Func<QueryModel, bool> filter)
        {
            return _repository.GetModelsByUser(userId, type, filter ?? (q => true));
        }

        /// <summary>
        /// The user's own and the public searches (queries with the query filter type).
        /// </summary>
        public IEnumerable<QueryModel> GetAllSearchQueryIdsAndNames(Guid userId)
        {
            return _repository.GetAllSearchQueryIdsAndNames(userId);
        }

        /// <summary>
        /// The query with that id, with its calculated values and gadget; null where there is none.
        /// </summary>
        public QueryModel GetQuery(Guid queryId)
        {
            return _repository.GetQuery(queryId);
        }

        /// <summary>
        /// The queries other than quick searches that pass the filter.
        /// </summary>
        public IEnumerable<QueryModel> GetQueryModels(Func<QueryModel, bool> filter)
        {
            return _repository.GetQueryModels(filter ?? (q => true));
        }
    }
}
