using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The query models' manager as the dashboard's container hands it on: a user's models by their
    /// use, one model by its id, and taking one of a model's uses away.
    /// </summary>
    public interface IQueryModelManagerBC
    {
        IEnumerable<QueryModel> GetModelsByUser(Guid userId, FilterType filterType);

        QueryModel Get(Guid id, long? databaseId, bool safe);

        List<BrokenRule> DeleteQueryModelUse(QueryModel queryModel, FilterType filterType);
    }
}
