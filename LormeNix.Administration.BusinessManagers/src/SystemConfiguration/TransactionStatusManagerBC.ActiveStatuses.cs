using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    public partial class TransactionStatusManagerBC : ITransactionStatusManagerBC
    {
        /// <summary>
        /// The id and name of each stored transaction status that a configuration block uses and
        /// keeps active, by name.
        /// </summary>
        public List<IdValuePair> GetAllActiveStatusIdsAndNames()
        {
            var activeIds = new HashSet<System.Guid>(ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>()
                .GetAllItems().Where(detail => detail.IsActive).Select(detail => detail.TransactionStatusId));
            return GetAllItems().Where(status => activeIds.Contains(status.Id))
                .OrderBy(status => status.StatusName)
                .Select(status => new IdValuePair(status.Id, status.StatusName))
                .ToList();
        }
    }
}
