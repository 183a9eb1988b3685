using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The status whose numbering a project quote's reference is built from (the tract screens,
    /// part 182).
    /// </summary>
    public partial class TransactionStatusBlockDetailManagerBC
    {
        /// <summary>
        /// The initial status of the detail's block that creates a new reference and comes last
        /// before the detail in the block's order (the first such status of the block where none
        /// comes before it); the detail itself where its block has no such status.
        /// </summary>
        public TransactionStatusBlockDetail GetPreviousCreateNewReferenceInitialStatus(TransactionStatusBlockDetail transactionStatusBlockDetail)
        {
            if (transactionStatusBlockDetail?.ConfigurationBlock == null)
            {
                return transactionStatusBlockDetail;
            }

            var createNewReferenceStatuses = GetTransactionStatusBlockDetails(transactionStatusBlockDetail.ConfigurationBlock)
                .Where(detail => detail.IsInitialStatus && detail.NumberingSystem != null && detail.NumberingSystem.SchemeType == NumberingScheme.CreateNewReference)
                .OrderBy(detail => detail.StatusOrder)
                .ToList();

            return createNewReferenceStatuses.LastOrDefault(detail => detail.StatusOrder < transactionStatusBlockDetail.StatusOrder)
                ?? createNewReferenceStatuses.FirstOrDefault()
                ?? transactionStatusBlockDetail;
        }
    }
}
