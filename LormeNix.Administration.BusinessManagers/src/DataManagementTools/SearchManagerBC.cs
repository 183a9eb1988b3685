using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.DataAccess.DataManagementTools;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.DataManagementTools
{
    /// <summary>
    /// The dedicated searches: a search's rows as a table (part 083's SQL templates), and the entities
    /// behind the rows a user picks.
    /// </summary>
    public static class SearchManagerBC
    {
        /// <summary>
        /// The rows of the dedicated search, its template filled with the criteria.
        /// </summary>
        public static DataTable ExecuteDedicatedSearch(DedicatedSearchType searchType, SearchCriteria criteria)
        {
            return new SearchDAC(DataContextBuilder.DefaultContext)
                .ExecuteDedicatedSearch(searchType, (criteria ?? new SearchCriteria()).ToSqlArguments());
        }

        /// <summary>
        /// The entities with the given ids, in their order; an id with no entity is left out.
        /// </summary>
        public static List<TEntity> RetrieveSelectedObjects<TEntity>(List<object> ids) where TEntity : BaseEntity
        {
            return ids.Select(id => TransactionManager.DefaultInstance.Get(typeof(TEntity), (Guid)id))
                .OfType<TEntity>().ToList();
        }
    }
}
