using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Common.SyncService;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The manager controller of query models (filters and gadgets): a user's models by their use,
    /// saving a model and taking one of its uses away.
    /// </summary>
    public class QueryModelManagerBC : RootEntityManagerBC<QueryModel, QueryModelManagerBC>, IQueryModelManagerBC
    {
        protected override bool Realize(QueryModel entity)
        {
            return true;
        }

        /// <summary>
        /// The models a user may use (his own and the public ones) that serve as the given filter
        /// type.
        /// </summary>
        public IEnumerable<QueryModel> GetModelsByUser(Guid userId, FilterType filterType)
        {
            return GetIdsByParent(typeof(BaseEntity), userId)
                .Select(id => Get(id))
                .Where(model => model != null && model.FilterType.HasFlag(filterType))
                .ToList();
        }

        /// <summary>
        /// The user's models on one business object.
        /// </summary>
        public IEnumerable<QueryModel> GetQueryModelByBusinessObjectAndUser(Guid businessObjectMetadataId, Guid userId)
        {
            return ((QueryModelDAC)DAC).GetGadgetModelIdByBusinessObjectAndUser(businessObjectMetadataId, userId)
                .Select(id => Get(id))
                .Where(model => model != null)
                .ToList();
        }

        /// <summary>
        /// Inserts a model that is not stored yet, else updates it.
        /// </summary>
        public List<BrokenRule> AddOrUpdateQueryModel(QueryModel queryModel)
        {
            if (queryModel == null)
            {
                throw new ArgumentNullException(nameof(queryModel));
            }

            return queryModel.TimeStamp.IsNull ? Insert(queryModel) : Update(queryModel);
        }

        /// <summary>
        /// Takes a use away from a model; a model that has no use left is deleted.
        /// </summary>
        public List<BrokenRule> DeleteQueryModelUse(QueryModel queryModel, FilterType filterType)
        {
            if (queryModel == null)
            {
                throw new ArgumentNullException(nameof(queryModel));
            }

            var remaining = queryModel.FilterType & ~filterType;
            if (remaining == 0)
            {
                return Delete(queryModel);
            }

            queryModel.FilterType = remaining;
            return Update(queryModel);
        }

        /// <summary>
        /// Lets every user of the query follow its own refresh rate again.
        /// </summary>
        public void ClearUserRefreshRatesForQuery(Guid queryId)
        {
            ((QueryModelDAC)DAC).ClearUserRefreshRatesForQuery(queryId);
        }

        /// <summary>
        /// Reloads a cached model from the database through the sync manager; a null model is
        /// left alone.
        /// </summary>
        public void RefreshQueryModel(QueryModel queryModel, IAdminSyncManager syncManager)
        {
            if (queryModel == null)
            {
                return;
            }

            if (syncManager == null)
            {
                throw new ArgumentNullException(nameof(syncManager));
            }

            syncManager.AdminRefreshEntityEx(queryModel, null);
        }
    }
}
