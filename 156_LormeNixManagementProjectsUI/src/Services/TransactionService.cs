/*
 * Loads the available statuses and the current status of the order transaction in view, and audits
 * status changes on that transaction. ReloadService creates a new status unit of work. When an
 * order transaction database id can be worked out from the arguments or the selection, it fills
 * Statuses and picks SelectedStatus; otherwise both are emptied. Construction wires the audit
 * manager's resolvers: facility ids go through the audit service, and associate names are looked
 * up by Guid in the loaded statuses.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using LormeNix.Foundation.UI;
using LormeNix.Management.Projects.EntityFramework.Models.Transactions;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Statuses;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessEntities.ProductionLines;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

namespace LormeNix.Management.Projects.UI.Services
{
    /// <summary>
    /// Implementation of the service to manage status.
    /// </summary>
    public sealed class TransactionService : BaseProjectService, ITransactionService
    {
        private readonly INavigationSelectionService _selectionService;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        /// <summary>
        /// Initialization of the service with the following parameter:
        /// <param name="saveAndLoadService">Save and load service</param>
        /// </summary>
        public TransactionService(
            ISaveAndLoadService saveAndLoadService,
            INavigationSelectionService selectionService,
            IAuditService auditService,
            AuditManager auditManager,
            IUnitOfWorkFactory unitOfWorkFactory) : base(saveAndLoadService)
        {
            _selectionService = selectionService;
            _unitOfWorkFactory = unitOfWorkFactory;
            _auditManager = auditManager;
            _auditService = auditService;
            _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = _auditService.ResolveFacilityId;
            // Names resolve against the current Statuses, so they are found only after a reload
            // has filled the list.
            _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveAssociateName;
        }

        public StatusModel SelectedStatus
        {
            get => _selectedStatus;
            private set => Set(ref _selectedStatus, value);
        }
        StatusModel _selectedStatus;

        /// <summary>
        /// The list of status
        /// </summary>
        public IReadOnlyCollection<StatusModel> Statuses => _statuses;

        public void ChangeStatus(Guid newStatusId)
        {
        }

        public void ForceReload(Guid? id, long? databaseId, BusinessObjectType? businessObjectType)
        {
            ReloadService(id, databaseId, businessObjectType);
        }

        readonly EnhancedObservableCollection<StatusModel> _statuses = new EnhancedObservableCollection<StatusModel>();
        StatusUnitOfWork _unitOfWork;
        readonly AuditManager _auditManager;
        private readonly IAuditService _auditService;
        /// <summary>
        /// Steps run in this order: the audit context is created, then the new status id is written
        /// onto the selected order transaction, then the change is audited with that transaction's
        /// database id. The result is whatever AuditChange returns. A selected order transaction is
        /// required.
        /// </summary>
        public bool AuditTransactionStatusChanged(StatusModel status)
        {
            _auditManager.BusinessEntity = _selectionService.SelectedOrderTransaction;
            var auditContext = AuditContext.CreateContext(_selectionService.SelectedOrderTransaction, _auditManager.CurrentContext.Target).GetPropertyAuditContext(nameof(IOrderTransactionNavigationNode.StatusId));
            _selectionService.SelectedOrderTransaction.StatusId = status.Id;
            return _auditService.AuditChange(auditContext, this, _auditManager, null, _selectionService.SelectedOrderTransaction.DatabaseId);
        }

        /// <summary>
        /// Ignores its argument and reloads the statuses for the selected order transaction.
        /// </summary>
        public void RollbackIsCompleted(object rollbackTarget)
        {
            ForceReload(_selectionService.SelectedOrderTransaction.Id, _selectionService.SelectedOrderTransaction.DatabaseId, BusinessObjectType.OrderTransaction);
        }

        /// <summary>
        /// Wraps each status in a TransactionStatusIdValuePair built from its id and name, and
        /// returns the Value of the first pair whose id matches. Returns null when no status
        /// matches or the list is empty.
        /// </summary>
        string ResolveAssociateName(Guid associateId)
        {
            var status = Statuses.Select(s => new TransactionStatusIdValuePair(s.Id, Guid.Empty, s.Name, true, false, false)).FirstOrDefault(pair => pair.Id == associateId);

            return status?.Value;

        }

        /// <summary>
        /// Reload the service with the data of the new selection.
        /// </summary>
        protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            // Disposes the previous unit of work, if any, before replacing it.
            _unitOfWork?.Dispose();
            _unitOfWork = _unitOfWorkFactory.Create<StatusUnitOfWork>();

            // Retrieve db id to know which order transaction is selected
            var id_ = default(long?);
            if (databaseId.HasValue && type.HasValue)
            {
                // Example: type OrderTransaction with databaseId 42 gives 42; type Structure gives
                // the selected order transaction's database id, which is null when no order
                // transaction is selected.
                id_ = type.Value == BusinessObjectType.OrderTransaction
                ? databaseId
                : _selectionService.SelectedOrderTransaction?.DatabaseId;
            }

            if (id_.HasValue)
            {
                // Reset replaces the whole list with all statuses. SelectedStatus becomes null if
                // the transaction's status id is not among them.
                _statuses.Reset(_unitOfWork.StatusRepository.GetAllStatuses());

                var selectedStatusId = _unitOfWork.StatusRepository.GetStatusIdFromOrderTransactionDatabaseId(id_.Value);
                SelectedStatus = _statuses.FirstOrDefault(x => x.Id == selectedStatusId);
            }
            else
            {
                // With no order transaction to read, the list is emptied and nothing is selected.
                _statuses.Clear();
                SelectedStatus = null;
            }

            return Task.CompletedTask;
        }
    }
}
