using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The manager controller of transaction status block details.
    /// </summary>
    public partial class TransactionStatusBlockDetailManagerBC : RootEntityManagerBC<TransactionStatusBlockDetail, TransactionStatusBlockDetailManagerBC>, ITransactionStatusBlockDetailManagerBC
    {
        protected override bool Realize(TransactionStatusBlockDetail entity)
        {
            return true;
        }

        /// <summary>
        /// The block's transaction status details.
        /// </summary>
        public IEnumerable<TransactionStatusBlockDetail> GetTransactionStatusBlockDetails(IConfigurationBlock block)
        {
            return GetAllItems(typeof(ConfigurationBlock), block.Id).Cast<TransactionStatusBlockDetail>().ToList();
        }

        /// <summary>
        /// A new, active detail of the block for the status (a new status of that name where none
        /// is given), numbered by the numbering system given.
        /// </summary>
        public TransactionStatusBlockDetail CreateTransactionStatus(NumberingSystem numberingSystem, IConfigurationBlock block, TransactionStatus status, string statusName)
        {
            if (block == null)
            {
                throw new ArgumentNullException(nameof(block));
            }

            return new TransactionStatusBlockDetail(Guid.NewGuid())
            {
                TransactionStatus = status ?? new TransactionStatus { StatusName = statusName },
                ConfigurationBlockId = block.Id,
                ConfigurationBlock = block,
                NumberingSystem = numberingSystem,
                IsActive = true
            };
        }

        /// <summary>
        /// A new status of the block placed right after the selected one: an exception status
        /// beside an exception, else the next step of the main flow (the main statuses after it move
        /// down one place). It takes the selected status's expiry, access, production, version and
        /// price settings, and the numbering system given, else the selected one's, else the first.
        /// </summary>
        public TransactionStatusBlockDetail CreateNewTransactionStatusFromSelectedStatus(TransactionStatusBlockDetail selectedStatus, IEnumerable<NumberingSystem> numberingSystems,
            IConfigurationBlock block, NumberingSystem numberingSystem, IList<TransactionStatusBlockDetail> mainStatuses)
        {
            TransactionStatusBlockDetail detail = CreateTransactionStatus(numberingSystem ?? selectedStatus?.NumberingSystem ?? numberingSystems?.FirstOrDefault(), block, null, string.Empty);
            if (selectedStatus == null)
            {
                detail.StatusOrder = mainStatuses.Count == 0 ? 0 : mainStatuses.Max(status => status.StatusOrder) + 1;
                return detail;
            }

            detail.DaysToExpiry = selectedStatus.DaysToExpiry;
            detail.IsException = selectedStatus.IsException;
            detail.IsRestrictedAccess = selectedStatus.IsRestrictedAccess;
            detail.IsValidForProduction = selectedStatus.IsValidForProduction;
            detail.TransactionVersionType = selectedStatus.TransactionVersionType;
            detail.IsLockedPrice = selectedStatus.IsLockedPrice;
            detail.StatusOrder = selectedStatus.StatusOrder + 1;
            if (!selectedStatus.IsException)
            {
                foreach (TransactionStatusBlockDetail status in mainStatuses.Where(status => status.StatusOrder > selectedStatus.StatusOrder))
                {
                    status.StatusOrder++;
                }
            }

            return detail;
        }

        /// <summary>
        /// The facility's detail of the status: the one in the order transaction status block the
        /// facility has (its own, else the nearest of its parents'); null where there is none.
        /// </summary>
        public TransactionStatusBlockDetail GetTransactionStatusBlockDetail(Guid transactionStatusId, Guid facilityId)
        {
            IConfigurationBlock block = ConfigurationBlockManagerBC.Instance.GetBlock<OTStatusConfigurationBlockElement>(facilityId);
            return block == null ? null
                : GetTransactionStatusBlockDetails(block).FirstOrDefault(detail => detail.TransactionStatusId == transactionStatusId);
        }

        /// <summary>
        /// The facility's detail of the status (see the overload by the status's id).
        /// </summary>
        public TransactionStatusBlockDetail GetTransactionStatusBlockDetail(TransactionStatus transactionStatus, Guid facilityId)
        {
            return transactionStatus == null ? null : GetTransactionStatusBlockDetail(transactionStatus.Id, facilityId);
        }
    }
}
