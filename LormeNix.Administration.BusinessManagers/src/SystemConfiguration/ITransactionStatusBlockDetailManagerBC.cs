using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The contract of <see cref="TransactionStatusBlockDetailManagerBC"/>, as the projects screens (part 182) are handed it.
    /// </summary>
    public interface ITransactionStatusBlockDetailManagerBC
    {
        TransactionStatusBlockDetail GetTransactionStatusBlockDetail(Guid transactionStatusId, Guid facilityId);

        TransactionStatusBlockDetail GetTransactionStatusBlockDetail(TransactionStatus transactionStatus, Guid facilityId);

        // The statuses a new transaction may start in (the tract screens, part 182).
        IEnumerable<TransactionStatusBlockDetail> GetInheritableInitialTransactionStatuses(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility);

        // The status a project quote's reference is numbered from (the tract screens, part 182).
        TransactionStatusBlockDetail GetPreviousCreateNewReferenceInitialStatus(TransactionStatusBlockDetail transactionStatusBlockDetail);

        // The facility's transaction status details (the management integration's job creation, part 153).
        IEnumerable<TransactionStatusBlockDetail> GetTransactionStatusBlockDetails(Guid facilityId);

        // The block's transaction status details (the management integration's job data, part 153).
        IEnumerable<TransactionStatusBlockDetail> GetTransactionStatusBlockDetails(IConfigurationBlock block);
    }
}
