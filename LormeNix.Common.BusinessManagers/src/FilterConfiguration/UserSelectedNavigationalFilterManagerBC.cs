using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessLogic.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.FilterConfiguration
{
    /// <summary>
    /// The manager controller of the navigational filters a user chose, each with its query model.
    /// </summary>
    public class UserSelectedNavigationalFilterManagerBC : RootEntityManagerBC<UserSelectedNavigationalFilter, UserSelectedNavigationalFilterManagerBC>
    {
        protected override bool Realize(UserSelectedNavigationalFilter entity)
        {
            entity.QueryModel = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().Get(entity.QueryModelId);
            return entity.QueryModel != null;
        }

        /// <summary>
        /// The filters the user chose, in the user's order.
        /// </summary>
        public IEnumerable<UserSelectedNavigationalFilter> GetChosenFiltersForUser(BaseEntity user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            return GetIdsByParent(user.GetType(), user.Id)
                .Select(id => Get(id))
                .Where(filter => filter != null)
                .OrderBy(filter => filter.ItemOrder)
                .ToList();
        }

        /// <summary>
        /// Adds the default multi-family filter for the user.
        /// </summary>
        public void InsertMultiFamilyFilter(Guid userId)
        {
            TransactionManager.DefaultInstance.ExecuteCustomFunction<object, UserSelectedNavigationalFilter>(UserSelectedNavigationalFilterBC.CustomFunction.InsertMultiFamilyFilter, userId);
        }
    }
}
