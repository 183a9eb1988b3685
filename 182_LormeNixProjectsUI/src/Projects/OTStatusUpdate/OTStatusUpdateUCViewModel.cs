/*
 * Changes the transaction status of many project-level order transactions at once. The constructor
 * loads the statuses the current user may use at the project's facility. Picking a from-status
 * builds a checkable row for a clone of each matching transaction. ChangeOTStatuses asks for
 * confirmation, writes one audit entry per checked row, and hands the checked transactions to the
 * status change handler. It then rebuilds the rows from the same from-status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.ComponentManagement;
using LormeNix.Fusion.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Formatters;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Fusion.Model;
using Prism.Commands;
using LormeNix.Management.Settings;
using LormeNix.Management.Settings.LogicalModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.AccessPermissions;
using LormeNix.ProjectManagement.BusinessManagers.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Projects.UI.Services;
using LormeNix.Common.UI;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Projects.OTStatusUpdate
{
    public class OTStatusUpdateUCViewModel : EmptyViewModel
    {
        private readonly IProjectsController _controller;
        private readonly Project _project;
        private readonly ITransactionStatusChangeHandlerService _transactionStatusChangeHandlerService;
        private readonly AuditManager _auditManager;
        private IEnumerable<OTStatusWrapper> _otStatusWrappers;
        private TransactionStatusIdValuePair _selectedFromStatus;

        public OTStatusUpdateUCViewModel(Project project, IProjectsController controller, ITransactionStatusChangeHandlerService transactionStatusChangeHandlerService,
           AuditManager auditManager)
        {
            _controller = controller;
            // Toggling a row only requires the header's computed state to be read again.
            CellCheckedCommand = new DelegateCommand(() => OnPropertyChanged("HeaderIsChecked"));
            _otStatusWrappers = Enumerable.Empty<OTStatusWrapper>();
            _project = project;
            // GetStatuses reads _project, so the project has to be assigned first.
            Statuses = GetStatuses();
            OnPropertyChanged("Statuses");
            _transactionStatusChangeHandlerService = transactionStatusChangeHandlerService;
            _auditManager = auditManager;
        }

        public ICommand CellCheckedCommand { get; }

        public bool HeaderIsChecked
        {
            // An empty list reads as unchecked because Any fails; the header is checked only when
            // every row is.
            get { return (OTStatusWrappers.Any(x => x.IsChecked)) && OTStatusWrappers.All(x => x.IsChecked); }
            set
            {
                // Replaces the rows with new wrappers set to the header value. The wrapper
                // constructor keeps archived or purged rows unchecked, so checking the header on a
                // list that holds one archived row still reads back false.
                OTStatusWrappers = GetOTStatusWrappersFromHeaderChange(_otStatusWrappers, value);
            }
        }

        public IEnumerable<OTStatusWrapper> OTStatusWrappers
        {
            get { return _otStatusWrappers; }
            set { Set(ref _otStatusWrappers, value); }
        }

        public TransactionStatusIdValuePair SelectedFromStatus
        {
            get { return _selectedFromStatus; }
            set
            {
                _selectedFromStatus = value;
                // The assigned status must not be null, since its Id is read at once.
                OTStatusWrappers = GetOTStatusWrappersFromStatus(_selectedFromStatus.Id);
                OnPropertyChanged("HeaderIsChecked");
            }
        }

        public TransactionStatusIdValuePair SelectedToStatus { get; set; }

        public IEnumerable<TransactionStatusIdValuePair> Statuses { get; set; }

        public void ChangeOTStatuses()
        {
            // Proceeds only when both statuses are set, they differ, and the user answers Yes.
            if (SelectedFromStatus != null && SelectedToStatus != null && SelectedFromStatus != SelectedToStatus && MessageBoxEx.ShowWarningMessage(string.Format(Resource.BulkTransactionStatusChange_DialogMessage, SelectedFromStatus.Value, SelectedToStatus.Value), "", MessageBoxEx.MessageBoxExButton.YesNo) == MessageBoxEx.ResultValue.Yes)
            {
                // A lazy query over the current rows, enumerated again by Any, the loop and the
                // handler. The transactions are the clones held by the wrappers.
                IEnumerable<OrderTransaction> filteredOts = OTStatusWrappers.Where(x => x.IsChecked).Select(x => x.OrderTransaction);
                if (filteredOts.Any())
                {
                    // These let the auditor turn ids into the project's facility and into status
                    // names.
                    _auditManager.Auditor.FacilityIdResolver.ResolveFacilityIdDelegate = ResolveFacilityId;
                    _auditManager.Auditor.AssociateNameResolver.ResolveAssociateNameDelegate = ResolveTransactionStatusName;
                    var log = string.Empty;
                    var hasChange = true;
                    foreach (var orderTransaction in filteredOts)
                    {
                        // The new status id is set only long enough for the audit to record the
                        // change from the old value, and is then restored; the real change is left
                        // to the handler. The log string is threaded through every call. hasChange
                        // is true only for the first transaction, so with three checked rows only
                        // the first call gets true.
                        IPropertyAuditContext context = StaticAuditService.Instance.CreateAuditContext(orderTransaction, ("TransactionStatusesId"));
                        var originalId = orderTransaction.TransactionStatusesId;
                        orderTransaction.TransactionStatusesId = SelectedToStatus.Id;
                        log = StaticAuditService.Instance.BaseAuditProcedure(context, orderTransaction, _auditManager, true, false, log, hasChange);
                        orderTransaction.TransactionStatusesId = originalId;
                        hasChange = false;
                    }
                    _transactionStatusChangeHandlerService.HandleStatusChange(_project, filteredOts, SelectedToStatus.Id, _controller.ShellId);
                }
                // Rows whose transactions moved away drop out, because the list is rebuilt from
                // the from-status.
                OTStatusWrappers = GetOTStatusWrappersFromStatus(SelectedFromStatus.Id);
            }
        }

        private Guid ResolveFacilityId()
        {
            return _project.FacilityId;
        }

        private string ResolveTransactionStatusName(Guid associateId)
        {
            // An id not in Statuses gives a null name.
            return Statuses.FirstOrDefault(status => status.Id == associateId)?.Value;
        }

        private IEnumerable<OTStatusWrapper> GetOTStatusWrappersFromHeaderChange(IEnumerable<OTStatusWrapper> otStatusWrappers,bool value)
        {
            return otStatusWrappers.Select(x => new OTStatusWrapper(x.OrderTransaction,value)).ToList();
        }

        private IEnumerable<OTStatusWrapper> GetOTStatusWrappersFromStatus(Guid transactionStatusId)
        {
            // Keeps only project-level transactions in the given status. Each one is wrapped as a
            // clone and checked by default.
            return _project.OrderTransactions.Where(ot => ot.TransactionStatusesId == transactionStatusId && ot.ParentTransactionType == ParentTransactionType.Project).Select(ot => new OTStatusWrapper((OrderTransaction)ot.Clone(), true)).ToList();
        }

        private IEnumerable<TransactionStatusIdValuePair> GetStatuses()
        {
            var manager = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusManagerBC, TransactionStatus>();

            // Builds id-value pairs from the facility's status block details; the privilege filter
            // below then narrows them, and ToList evaluates the result once.
            var transactionStatuses = ManagerBCMapper.Instance.GetManagerBC<TransactionStatusBlockDetailManagerBC, TransactionStatusBlockDetail>().GetTransactionStatusBlockDetails(_project.FacilityId)
                                              .Select(x => new TransactionStatusIdValuePair(x.TransactionStatusId, x.Id, x.TransactionStatus.StatusName, x.IsActive, x.IsException, x.IsValidForProduction));

            return manager.GetSecureStatusPrivilegeForCurrentUser(transactionStatuses, _project.FacilityId).ToList();
        }
    }
}
