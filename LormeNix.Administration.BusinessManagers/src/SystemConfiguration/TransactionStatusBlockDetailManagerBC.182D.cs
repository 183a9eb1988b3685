using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The status detail look-up the projects screens (part 182) call: how a facility configures a
    /// transaction status.
    /// </summary>
    public partial class TransactionStatusBlockDetailManagerBC
    {
        /// <summary>
        /// The detail of the status in the facility's transaction status block (the nearest one up
        /// its parents); null where the facility or its block has none.
        /// </summary>
        public TransactionStatusBlockDetail GetTransactionStatusBlockDetail(Guid transactionStatusId, Guid facilityId)
        {
            Facility facility = ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);
            IConfigurationBlock block = facility == null ? null : ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facility);
            return block == null
                ? null
                : GetTransactionStatusBlockDetails(block).FirstOrDefault(detail => detail.TransactionStatusId == transactionStatusId);
        }

        public TransactionStatusBlockDetail GetTransactionStatusBlockDetail(TransactionStatus transactionStatus, Guid facilityId)
        {
            return transactionStatus == null ? null : GetTransactionStatusBlockDetail(transactionStatus.Id, facilityId);
        }
    }
}
